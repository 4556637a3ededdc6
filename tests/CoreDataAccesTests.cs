using CoreDataAcces.Api;
using CoreDataAcces.DataAcces;
using CoreDataAcces.Helpers;
using CoreEntity.Administracion.Entity;
using CoreEntity.Inventario.Entity;
using CoreEntity.Inventario.SotoredProc;
using CoreEntity.Inventario.Views;
using CoreTools;
using System.Net.NetworkInformation;

namespace Tests;

public class ExprCritTests
{
    [Fact]
    public void ToDictStr_lee_igualdades_unidas_por_AndAlso()
    {
        int grupo = 3;
        // The value 3 is read from the captured local variable, true is sent as "1", and a null
        // comparison becomes the text "null".
        var dict = ExprCrit.ToDictStr<Articulos>(x => x.GrupoId == grupo && x.Activo == true && x.CodProdt == null);
        Assert.Equal(new Dictionary<string, string> { ["GrupoId"] = "3", ["Activo"] = "1", ["CodProdt"] = "null" }, dict);
        // An OR is not turned into criteria and gives an empty dictionary, without throwing.
        Assert.Empty(ExprCrit.ToDictStr<Articulos>(x => x.GrupoId == 1 || x.GrupoId == 2));
        // A bare boolean member with no comparison is rejected with NotSupportedException.
        Assert.Throws<NotSupportedException>(() => ExprCrit.ToDictStr<Articulos>(x => x.Activo));
    }

    [Fact]
    public void Helpers_empacan_valores_como_texto()
    {
        // The text is split on commas, each entry is trimmed, and blank entries are dropped.
        Assert.Equal(["a", "b"], ExprCrit.ToListStr("a, ,b"));
        Assert.Empty(ExprCrit.ToListStr(",,"));
        // A null value becomes an empty string, not "null" as in ToDictStr.
        Assert.Equal(["1", ""], ExprCrit.ToList(1, null));
        var valores = ExprCrit.ObtenerValoresComoStrings(new DateRange { Item1 = "F", Item2 = new DateTime(2024, 3, 5) });
        // The date comes back as day/month/year, and the third, unset value becomes an empty
        // string.
        Assert.Equal(["F", "05/03/2024", ""], valores);
    }
}

[Collection("Erp")]
public class GenericDataAccesTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own GenericDataAcces for
    /// "InventDb".
    /// </summary>
    private readonly GenericDataAcces data = new("InventDb");

    [Fact]
    public async Task ApiService_lee_objetos_y_devuelve_el_error_del_servidor()
    {
        var api = new ApiService();
        var ok = await api.GetOneObject<ResultApi<Grupos>>(Settings.ErpWebApiUrl, "api/", "InventDb/QueryOne/Grupos/x/2/false", null);
        Assert.True(ok.IsSuccess);
        Assert.Equal("Limpieza", ((ResultApi<Grupos>)ok.Result).Data.GrupoName);

        var error = await api.GetList<Grupos>(Settings.ErpWebApiUrl, "api/", "InventDb/QueryOne/NoExiste/x/1/false", null);
        Assert.False(error.IsSuccess);
        Assert.Equal("No existe la tabla NoExiste", error.Message);

        // Each call closes its connection: none stays open to the stand-in.
        await api.GetAllObject<Grupos>(Settings.ErpWebApiUrl, "api/", "InventDb/QueryAll/Grupos/x/*/false", null);
        // Each HTTP verb of ApiService is called once before the connection count.
        await api.Post(Settings.ErpWebApiUrl, "api/", "InventDb/QueryAllCrit", new ParamEspecificatios<Grupos> { TableName = "Grupos" }, null);
        await api.Put(Settings.ErpWebApiUrl, "api/", "InventDb/Crud", new ParamEspecificatios<Grupos>(), null);
        var puerto = new Uri(Settings.ErpWebApiUrl).Port;
        int Abiertas() => IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections()
            .Count(c => c.RemoteEndPoint.Port == puerto && c.State == TcpState.Established);
        // The loop polls for up to 20 × 100 ms, which is 2 seconds, for connections to finish
        // closing before the final check.
        for (int i = 0; i < 20 && Abiertas() > 0; i++)
            await Task.Delay(100);
        Assert.Equal(0, Abiertas());
    }

    [Fact]
    public async Task QueryAll_y_QueryOne_leen_la_tabla_y_la_clave()
    {
        var grupos = await data.QueryAll<Grupos>();
        // Seed data: the group "Descontinuados" is inactive, and article 1014 is BEB-001 at 14.38.
        Assert.Contains(grupos, g => g.GrupoName == "Descontinuados" && !g.Activo);
        var articulo = await data.QueryOne<Articulos>(1014);
        Assert.Equal("BEB-001", articulo.CodProdt);
        Assert.Equal(14.38m, articulo.PrecioVenta);
    }

    [Fact]
    public async Task Traansactions_filtra_por_diccionario_lista_y_rango_de_fechas()
    {
        var marzo = await data.GetAll(new Articulos(), (int)OptionsQuery.GetAll,
            ExprCrit.ToDateRange("FechaCreacion", new DateTime(2026, 3, 1), new DateTime(2026, 3, 31)));
        // Order() sorts the ids, so the order of the server's rows does not matter. The March 2026
        // range must match exactly articles 1016 and 1017.
        Assert.Equal([1016, 1017], marzo.Select(a => a.ArticuloId).Order());

        var unDia = await data.GetAll(new Articulos(), (int)OptionsQuery.GetAll,
            ExprCrit.ToDateRange("FechaCreacion", new DateTime(2026, 3, 5), null), new Dictionary<string, string> { ["GrupoId"] = "2" });
        // With no end date and GrupoId 2, one article is expected: LIM-001.
        Assert.Equal("LIM-001", Assert.Single(unDia).CodProdt);
        // The same two criteria are passed in the opposite order, and the same single row is
        // expected, so GetAll must not depend on the order of its criteria arguments.
        var diccionarioPrimero = await data.GetAll(new Articulos(), (int)OptionsQuery.GetAll,
            new Dictionary<string, string> { ["GrupoId"] = "2" }, ExprCrit.ToDateRange("FechaCreacion", new DateTime(2026, 3, 5), null));
        Assert.Equal("LIM-001", Assert.Single(diccionarioPrimero).CodProdt);

        // A list of id strings selects those articles by key.
        var porCodigos = await data.GetAll(new Articulos(), (int)OptionsQuery.GetAll, new List<string> { "1015", "1018" });
        Assert.Equal([1015, 1018], porCodigos.Select(a => a.ArticuloId).Order());

        // GetOne takes its key from the entity passed in.
        var uno = await data.GetOne(new Grupos { GrupoId = 3 }, (int)OptionsQuery.GetOne);
        Assert.Equal("Abarrotes", uno.GrupoName);
    }

    [Fact]
    public async Task InsertOrUpdate_inserta_y_actualiza_por_la_clave()
    {
        // The insert must return the entity with a generated id greater than 0. The new row stays
        // in the shared database.
        var nuevo = await data.InsertOrUpdate(new Umd { UmdName = "Galón", Activo = true }, (int)OptionsQuery.Insert);
        Assert.True(nuevo.UmdId > 0);
        nuevo.UmdName = "Galón 3.78 l";
        // The update must keep the same id. The following read from the database proves that the
        // new name was stored.
        var cambiado = await data.InsertOrUpdate(nuevo, (int)OptionsQuery.Update);
        Assert.Equal("Galón 3.78 l", (await data.QueryOne<Umd>(nuevo.UmdId)).UmdName);
        Assert.Equal(nuevo.UmdId, cambiado.UmdId);
    }

    [Fact]
    public async Task Consultas_por_criterios_y_expresiones()
    {
        var activos = await data.QueryAllExpr<Grupos>(x => x.Activo == true);
        // Seed group 4 is inactive, and group 1 is active.
        Assert.DoesNotContain(activos, g => g.GrupoId == 4);
        Assert.Contains(activos, g => g.GrupoId == 1);

        var user = await data.QueryOneExpr<Users>(x => x.Usuario == "admin");
        Assert.Equal("A001", user.CodigoUser);
        // No matching user gives null, not an exception.
        Assert.Null(await data.QueryOneExpr<Users>(x => x.Usuario == "nadie"));

        var presentaciones = await data.QueryAllExpr<ArticulosUmdView>(x => x.ArticuloId == 1014);
        // The view holds one row per unit of an article, and unit 2 of article 1014 has a total
        // cost of 120.
        Assert.Equal(120m, presentaciones.Single(p => p.UmdId == 2).CostoTotal);

        // The tuple is passed as it stands, and the test expects exactly classification 6 for
        // "lim".
        var limon = await data.QueryAllCrit<Clasificaciones>(Tuple.Create("Clasificacion", "lim", 1));
        Assert.Equal(6, Assert.Single(limon).ClasificacionId);
        Assert.Equal("Tamaño", (await data.QueryOneCrit<ClasificacionTipo>("2")).TipoCalsificacion);

        // The options object is flattened into strings and sent as criteria. The uppercase
        // "REFRESCO" must still match the two group-1 drinks. PagesTests shows a third one,
        // "Refresco de uva", that appears only once the active-only filter is switched off, so
        // SoloActivos = true is what keeps the result to two.
        var bebidas = await data.QueryAllCrit<ArticulosQuery>(ExprCrit.ObtenerValoresComoStrings(new ArticulosOptionsQuery
        {
            GrupoId = 1, CampoDescName = "NombreCorto", NombreOrDesc = "REFRESCO", SoloActivos = true
        }));
        Assert.Equal(["BEB-001", "BEB-002"], bebidas.Select(a => a.CodProdt).Order());
        Assert.All(bebidas, a => Assert.Equal("Bebidas", a.GrupoName));
    }

    [Fact]
    public async Task Crud_guarda_y_devuelve_el_registro()
    {
        var grupo = await data.Crud(new Grupos { GrupoName = "Lácteos", GrupoDesc = "Leche", Activo = true }, (int)OptionsQuery.Insert);
        grupo.GrupoName = "No cambia";
        grupo.GrupoDesc = "Leche y quesos";
        // Only the listed column GrupoDesc is written. The GrupoName change is expected not to
        // reach the database, and the returned record is the stored one.
        var cambiado = await data.Crud(grupo, (int)OptionsQuery.Update, "GrupoDesc");
        Assert.Equal(("Lácteos", "Leche y quesos"), (cambiado.GrupoName, cambiado.GrupoDesc));
    }

    [Fact]
    public async Task Errores_llegan_al_llamador()
    {
        // The missing name must stop the insert with this message, and the next line checks that
        // no X-1 row was stored.
        var sinNombre = await Assert.ThrowsAsync<Exception>(() => data.Crud(new Articulos { CodProdt = "X-1" }, (int)OptionsQuery.Insert));
        Assert.Equal("El nombre corto es requerido", sinNombre.Message);
        Assert.Empty(await data.QueryAllExpr<Articulos>(x => x.CodProdt == "X-1"));

        // An unknown column is rejected by the server, and its message must arrive unchanged as
        // the Exception message.
        var servidor = await Assert.ThrowsAsync<Exception>(() => data.QueryAllCrit<Grupos>(new Dictionary<string, string> { ["ArticuloNoExiste"] = "1" }));
        Assert.Equal("Columna desconocida en Grupos: ArticuloNoExiste", servidor.Message);
    }
}
