// Ejemplo corto de CoreDataAcces contra el Web API del ERP (aqui, el stand-in stubs/ErpWebApi).
using CoreDataAcces.DataAcces;
using CoreDataAcces.Helpers;
using CoreEntity.Inventario.Entity;
using CoreTools;

// The first command-line argument, when given, replaces the address. Every call below goes to
// whichever address is set here, so it has to be assigned before the first query.
Settings.ErpWebApiUrl = args.FirstOrDefault() ?? "http://127.0.0.1:5080/";
// This one instance serves every query and write that follows.
var data = new GenericDataAcces("InventDb");

foreach (var g in await data.QueryAll<Grupos>())
    Console.WriteLine($"QueryAll Grupos: {g.GrupoId} {g.GrupoName} activo={g.Activo}");

var articulo = await data.QueryOne<Articulos>(1014);
Console.WriteLine($"QueryOne 1014: {articulo.CodProdt} {articulo.NombreCorto} {articulo.PrecioVenta}");

// Both conditions must hold. The lambda is handed over as an expression tree, not run locally.
foreach (var a in await data.QueryAllExpr<Articulos>(x => x.GrupoId == 1 && x.Activo == true))
    Console.WriteLine($"QueryAllExpr grupo 1 activos: {a.CodProdt} {a.NombreCorto}");

// The column is named by string, so a misspelled name is only caught when the query runs. The two
// dates cover 1 March to 31 March 2026.
foreach (var a in await data.QueryAllCrit<Articulos>(ExprCrit.ToDateRange("FechaCreacion", new DateTime(2026, 3, 1), new DateTime(2026, 3, 31))))
    Console.WriteLine($"QueryAllCrit creados en marzo 2026: {a.CodProdt} {a.FechaCreacion:yyyy-MM-dd}");

// The code is built from the current time, so runs in different seconds insert different codes.
// ArticuloId is left at 0.
var nuevo = await data.Crud(new Articulos
{
    CodProdt = $"EJ-{DateTime.Now:HHmmss}",
    NombreCorto = "Artículo de ejemplo",
    GrupoId = 3,
    UmdId = 1,
    CostoUltimo = 8,
    PrecioVenta = 10,
    Activo = true,
    FechaCreacion = DateTime.Today
}, (int)OptionsQuery.Insert);
// From here on the object returned by Crud is used, not the one that was sent, so the update
// carries whatever key came back.
Console.WriteLine($"Crud Insert: {nuevo.ArticuloId} {nuevo.CodProdt} {nuevo.PrecioVenta}");

nuevo.PrecioVenta = 12.5m;
// The same object is sent again with only PrecioVenta changed, for example from 10 to 12.5.
var actualizado = await data.InsertOrUpdate(nuevo, (int)OptionsQuery.Update);
Console.WriteLine($"InsertOrUpdate Update: {actualizado.ArticuloId} {actualizado.CodProdt} {actualizado.PrecioVenta}");

// The inserted article has GrupoId 3, so it falls within this filter.
foreach (var a in await data.GetAll(new Articulos(), (int)OptionsQuery.GetAll, new Dictionary<string, string> { ["GrupoId"] = "3" }))
    Console.WriteLine($"Traansactions GetAll grupo 3: {a.ArticuloId} {a.CodProdt} {a.PrecioVenta}");
