using Bunit;
using CoreDataAcces.DataAcces;
using CoreDataAcces.Helpers;
using CoreEntity.Inventario.Entity;
using CoreEntity.Inventario.SotoredProc;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using SkiaSharp;
using SolvoTor.Components.Pages;
using SolvoTor.Helpers;

namespace Tests;

[Collection("Erp")]
public class PagesTests : AppContexto
{
    /// <summary>
    /// Direct data access is used only to check what the pages saved, or to restore seed data.
    /// </summary>
    private readonly GenericDataAcces data = new("InventDb");

    /// <summary>
    /// This is bUnit's NavigationManager, whose Uri reflects the page's latest navigation.
    /// </summary>
    private string Uri => Services.GetRequiredService<NavigationManager>().Uri;

    [Fact]
    public void Login_abre_el_menu_o_muestra_el_error()
    {
        var cut = Render<Login>();
        // Each failure case expects a different error code. Because the alert list only grows, the
        // distinct texts are what tie each assertion to its own attempt. The same rendered form is
        // reused, so each round overwrites both fields.
        foreach (var (usuario, clave, error) in new[] { ("admin", "mala", "ERR-402 ACCES DENIED"), ("invitado", "1234", "ERR-401 NOT REGISTRED"), ("nadie", "1234", "ERR-404 NOT FOUND") })
        {
            Escribir(cut, ".login-codigo input", usuario);
            Escribir(cut, ".login-clave input", clave);
            En(cut, () => cut.Find(".login-ingresar").Click());
            cut.WaitForAssertion(() => Assert.Contains(error, Alertas));
        }
        // None of the three failed logins may have navigated.
        Assert.DoesNotContain("/menu", Uri);

        Escribir(cut, ".login-codigo input", "admin");
        Escribir(cut, ".login-clave input", "1234");
        En(cut, () => cut.Find(".login-ingresar").Click());
        cut.WaitForAssertion(() => Assert.EndsWith("/menu", Uri));
        // A successful login must leave the logged-in user in ExecDb.UserInit.
        Assert.Equal("A001", ExecDb.UserInit.CodigoUser);
    }

    [Fact]
    public void Menu_navega_a_cada_pagina()
    {
        var cut = Render<Menu>();
        var rutas = new List<string>();
        // The cards are clicked in markup order, and the expected list fixes both the routes and
        // that order.
        foreach (var tarjeta in cut.FindAll(".menu-card"))
        {
            En(cut, () => tarjeta.Click());
            rutas.Add(new System.Uri(Uri).AbsolutePath);
        }
        Assert.Equal(["/consulta-articulos", "/articulos-transactions", "/consulta-ventas", "/cuentas-clientes"], rutas);
    }

    /// <summary>
    /// The three children of the second list, the classifications, are used as the signal that the
    /// article has fully loaded. Callers rely on this wait before they inspect the page.
    /// </summary>
    private IRenderedComponent<ConsultaArticulos> Consultar(string codigo)
    {
        var cut = Render<ConsultaArticulos>();
        En(cut, () => cut.Find(".search-input").Input(codigo));
        En(cut, () => cut.Find(".btn-consultar").Click());
        cut.WaitForAssertion(() => Assert.Equal(3, cut.FindAll(".presentaciones-lista")[1].Children.Length));
        return cut;
    }

    [Fact]
    public void ConsultaArticulos_por_codigo_muestra_tarjeta_presentaciones_y_clasificaciones()
    {
        var cut = Consultar("BEB-001");
        Assert.Equal("Refresco de naranja", cut.Find(".producto-info h5").TextContent);
        Assert.Equal("Bebidas", cut.Find(".categoria-badge").TextContent);
        // The first list holds the presentations, in the order the page shows them.
        Assert.Equal(["Unidad", "Caja 12", "Fardo 24"], cut.FindAll(".presentaciones-lista")[0].QuerySelectorAll(".presentacion-nombre").Select(e => e.TextContent));
        Assert.Contains("Sabor", cut.FindAll(".presentaciones-lista")[1].TextContent);

        // A blank code keeps the item shown; unfiltered, the stand-in's first row would be BEB-001.
        En(cut, () => cut.Find(".search-input").Input("LIM-001"));
        // Searching for LIM-001 first makes a different article the one on screen, so the blank
        // search below can be told apart from a reload of BEB-001.
        En(cut, () => cut.Find(".btn-consultar").Click());
        cut.WaitForAssertion(() => Assert.Equal("Jabón líquido", cut.Find(".producto-info h5").TextContent));
        En(cut, () => cut.Find(".search-input").Input("  "));
        En(cut, () => cut.Find(".btn-consultar").Click());
        // This inverts WaitForAssertion. The test passes only if, for the whole 2-second window,
        // the shown name never stops being "Jabón líquido".
        Assert.Throws<Bunit.Extensions.WaitForHelpers.WaitForFailedException>(() =>
            cut.WaitForAssertion(() => Assert.NotEqual("Jabón líquido", cut.Find(".producto-info h5").TextContent), TimeSpan.FromSeconds(2)));

        // A failed query shows its error: by code, the search's groups, the row picked from it.
        var erp = Settings.ErpWebApiUrl;
        // No render follows the message, so this waits on the alert itself.
        void Falla(int n) => Assert.True(SpinWait.SpinUntil(() => Alertas.Count(a => a.Contains("Connection refused")) == n, 10000), string.Join("|", Alertas));
        // Nothing listens on port 1 of loopback, so each request fails with "Connection refused".
        // Falla checks that the count of such alerts reaches 1, then 2, then 3.
        Settings.ErpWebApiUrl = "http://127.0.0.1:1/";
        try
        {
            En(cut, () => cut.Find(".search-input").Input("BEB-001"));
            En(cut, () => cut.Find(".btn-consultar").Click());
            Falla(1);
            En(cut, () => cut.Find(".btn-buscar").Click());
            Falla(2);
            // The real URL is restored long enough for the filter to return rows that can be
            // selected. It is then broken again, so that only the selection's load fails.
            Settings.ErpWebApiUrl = erp;
            En(cut, () => cut.Find(".btn-filtrar").Click());
            cut.WaitForAssertion(() => Assert.NotEmpty(cut.FindAll(".btn-seleccionar")));
            Settings.ErpWebApiUrl = "http://127.0.0.1:1/";
            En(cut, () => cut.Find(".btn-seleccionar").Click());
            Falla(3);
        }
        finally
        {
            // The finally block makes sure later tests in the collection never inherit the dead
            // address.
            Settings.ErpWebApiUrl = erp;
        }
    }

    [Fact]
    public void ConsultaArticulos_sube_la_imagen_y_la_vuelve_a_cargar()
    {
        // The upload is driven by invoking the modal's callback directly, with generated JPEG
        // bytes, instead of going through a file picker.
        var cut = Consultar("BEB-001");
        using var bitmap = new SKBitmap(8, 8);
        var jpeg = SKImage.FromBitmap(bitmap).Encode(SKEncodedImageFormat.Jpeg, 80).ToArray();
        var modal = cut.FindComponent<ModalActualizarImagen>();

        cut.InvokeAsync(() => modal.Instance.OnImagenSeleccionada.InvokeAsync(new ModalActualizarImagen.ImagenSeleccionadaArgs
        {
            Articulo = modal.Instance.Articulo, ImagenBytes = jpeg, ContentType = "image/jpeg"
        }));

        // The image is expected to show those same bytes, base64-encoded, in its src once the
        // article is loaded again.
        cut.WaitForAssertion(() => Assert.Equal("data:image/png;base64," + Convert.ToBase64String(jpeg), cut.Find(".producto-imagen img").GetAttribute("src")));
    }

    [Fact]
    public void BusquedaArticulos_filtra_por_nombre_grupo_y_activos_y_selecciona()
    {
        ArticulosQuery elegido = null;
        // The selection callback stores the chosen row in a local, for the last assertion.
        var cut = Render<BusquedaArticulos>(p => p.Add(x => x.OnArticuloSeleccionado, a => elegido = a));
        // The options only appear once the groups have loaded, and filtering before that would
        // have no group to send.
        cut.WaitForAssertion(() => Assert.NotEmpty(cut.FindAll("option")));
        // The select shows the first group, and that is the one filtered.
        En(cut, () => cut.Find(".btn-filtrar").Click());
        cut.WaitForAssertion(() => Assert.Equal(["Refresco de naranja", "Refresco de limón"], cut.FindAll(".resultado-nombre").Select(e => e.TextContent)));
        En(cut, () => cut.Find(".filtro-input").Input("refresco"));
        En(cut, () => cut.Find(".filtro-select").Change("1"));
        En(cut, () => cut.Find(".btn-filtrar").Click());
        // Lowercase "refresco" with group 1 must give the same two drinks as the unfiltered first
        // group.
        cut.WaitForAssertion(() => Assert.Equal(["Refresco de naranja", "Refresco de limón"], cut.FindAll(".resultado-nombre").Select(e => e.TextContent)));

        // The switch turns off the active-only filter, which adds the inactive "Refresco de uva".
        // The switch stays off for the rest of the test.
        En(cut, () => cut.Find(".toggle-switch").Click());
        En(cut, () => cut.Find(".btn-filtrar").Click());
        cut.WaitForAssertion(() => Assert.Contains("Refresco de uva", cut.FindAll(".resultado-nombre").Select(e => e.TextContent)));

        En(cut, () => cut.Find(".filtro-select").Change("2"));
        En(cut, () => cut.Find(".btn-filtrar").Click());
        // Group 2 has no article matching "refresco".
        cut.WaitForAssertion(() => Assert.Empty(cut.FindAll(".resultado-item")));

        En(cut, () => cut.Find(".filtro-input").Input(""));
        En(cut, () => cut.Find(".btn-filtrar").Click());
        // With the text cleared, group 2 alone yields one article, LIM-001, and selecting it must
        // reach the callback.
        cut.WaitForAssertion(() => Assert.Single(cut.FindAll(".btn-seleccionar")));
        En(cut, () => cut.Find(".btn-seleccionar").Click());
        cut.WaitForAssertion(() => Assert.Equal("LIM-001", elegido?.CodProdt));
    }

    [Fact]
    public void Especificaciones_marcar_un_valor_reemplaza_el_anterior_del_tipo()
    {
        // The list starts with one Marca value, Solvo, for article 1014, and two checkboxes are
        // expected for that type.
        var lista = new List<ArticulosClasificacionDto> { new() { ArticuloId = 1014, TipoClasificacionId = 1, ClasificacionId = 1, TipoCalsificacion = "Marca", Clasificacion = "Solvo" } };
        var cut = Render<EspecificacionesStep>(p => p.Add(x => x.lstArticulosClasificaDto, lista).Add(x => x.Articulo, new Articulos { ArticuloId = 1014 }));
        cut.WaitForAssertion(() => Assert.Equal(2, cut.FindAll("input[type=checkbox]").Count));

        // Checking the second box must replace the existing entry of the same type. The list
        // passed in is changed in place, which is why the test reads it directly.
        En(cut, () => cut.FindAll("input[type=checkbox]")[1].Change(true));

        cut.WaitForAssertion(() => Assert.Equal((2, "Genérica", 1014), (Assert.Single(lista).ClasificacionId, lista[0].Clasificacion, lista[0].ArticuloId)));
    }

    private IRenderedComponent<ArticulosTransactions> Editor(out Action<string> menu)
    {
        // MudBlazor draws menu items inside MudPopoverProvider, so the provider is rendered on its
        // own and the menu items are searched there.
        var popovers = Render<MudPopoverProvider>();
        var cut = Render<ArticulosTransactions>();
        // The editor opens on BEB-001, and the test waits for that before it touches the form.
        cut.WaitForAssertion(() => Assert.Equal("BEB-001", cut.Find(".dg-codigo input").GetAttribute("value")));
        // The helper opens the app bar menu, waits for the item to exist in the provider, and then
        // clicks it.
        menu = texto =>
        {
            En(cut, () => cut.Find(".mud-appbar button").Click());
            popovers.WaitForAssertion(() => Assert.Contains(popovers.FindAll(".mud-menu-item"), i => i.TextContent.Contains(texto)));
            En(popovers, () => popovers.FindAll(".mud-menu-item").First(i => i.TextContent.Contains(texto)).Click());
        };
        return cut;
    }

    [Fact]
    public async Task ArticulosTransactions_carga_guarda_y_cancela()
    {
        var cut = Editor(out _);
        Escribir(cut, ".dg-nombre input", "Refresco de naranja 355");
        Boton(cut, "Actualizar");
        // "Congratulations" is the success alert. The following lines check that the name was
        // stored and that article 1014 still has exactly its three presentations.
        cut.WaitForAssertion(() => Assert.Contains("Congratulations", Alertas));
        Assert.Equal("Refresco de naranja 355", (await data.QueryOne<Articulos>(1014)).NombreCorto);
        Assert.Equal(3, (await data.QueryAllExpr<CoreEntity.Inventario.Views.ArticulosUmdView>(x => x.ArticuloId == 1014)).Count);

        Escribir(cut, ".dg-nombre input", "Sin guardar");
        Boton(cut, "Cancelar");
        // Cancel must bring back the last saved name, not the seed name.
        cut.WaitForAssertion(() => Assert.Equal("Refresco de naranja 355", cut.Find(".dg-nombre input").GetAttribute("value")));
        // This restores the seed name through a one-column Crud call, because other tests in the
        // collection look for "Refresco de naranja".
        await data.Crud(new Articulos { ArticuloId = 1014, CodProdt = "BEB-001", NombreCorto = "Refresco de naranja" }, 2, "NombreCorto");
    }

    [Fact]
    public async Task ArticulosTransactions_nuevo_valida_y_se_inserta()
    {
        var cut = Editor(out var menu);
        menu("Crear Nuevo");
        // A missing value attribute counts as an empty code.
        cut.WaitForAssertion(() => Assert.Equal("", cut.Find(".dg-codigo input").GetAttribute("value") ?? ""));
        Boton(cut, "Actualizar");
        // Saving the empty form must surface the same required-name error that the data layer
        // raises in CoreDataAccesTests.
        cut.WaitForAssertion(() => Assert.Contains(Alertas, a => a.Contains("El nombre corto es requerido")));

        // The group and unit are set directly on the step's model, instead of through the page's
        // pickers.
        var articulo = cut.FindComponent<DatosGeneralesStep>().Instance.Articulo;
        (articulo.GrupoId, articulo.UmdId) = (3, 1);
        Escribir(cut, ".dg-codigo input", "NUE-001");
        Escribir(cut, ".dg-nombre input", "Nuevo de prueba");
        Boton(cut, "Actualizar");
        cut.WaitForAssertion(() => Assert.Contains("Congratulations", Alertas));
        var nuevo = Assert.Single(await data.QueryAllExpr<Articulos>(x => x.CodProdt == "NUE-001"));
        // The insert must stamp the creation date with today's date.
        Assert.Equal(DateTime.Today, nuevo.FechaCreacion);

        // Saved once, the article keeps its new id: a second save updates it.
        Escribir(cut, ".dg-nombre input", "Nuevo de prueba 2");
        Boton(cut, "Actualizar");
        // The check waits for a second success alert, because the first one is still in the list.
        cut.WaitForAssertion(() => Assert.Equal(2, Alertas.Count(a => a == "Congratulations")));
        var guardado = Assert.Single(await data.QueryAllExpr<Articulos>(x => x.CodProdt == "NUE-001"));
        Assert.Equal((nuevo.ArticuloId, "Nuevo de prueba 2"), (guardado.ArticuloId, guardado.NombreCorto));
    }

    [Fact]
    public async Task ArticulosTransactions_busca_otro_e_inactiva()
    {
        var cut = Editor(out var menu);
        // The editor embeds the article search, and the test waits until its filter input has
        // rendered.
        menu("Buscar Artículo");
        cut.WaitForAssertion(() => cut.Find(".filtro-input"));
        En(cut, () => cut.Find(".filtro-input").Input("Arroz"));
        En(cut, () => cut.Find(".filtro-select").Change("3"));
        En(cut, () => cut.Find(".btn-filtrar").Click());
        cut.WaitForAssertion(() => Assert.Single(cut.FindAll(".btn-seleccionar")));
        En(cut, () => cut.Find(".btn-seleccionar").Click());
        // Selecting the single rice result in group 3 must load ABA-001 into the form.
        cut.WaitForAssertion(() => Assert.Equal("ABA-001", cut.Find(".dg-codigo input").GetAttribute("value")));

        menu("Inactivar");
        cut.WaitForAssertion(() => Assert.Contains("Congratulations", Alertas));
        // Inactivar must clear Activo for article 1017, the article just loaded. The change stays
        // in the shared database.
        Assert.False((await data.QueryOne<Articulos>(1017)).Activo);
    }
}
