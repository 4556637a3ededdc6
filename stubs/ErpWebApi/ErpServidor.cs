// Stand-in for the ERP's Web API: its routes. Settings: ErpDb (SQLite file), Imagenes (folder).
using CoreTools;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ErpWebApi;

public static class ErpServidor
{
    public static WebApplication Crear(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        var app = builder.Build();
        string rutaDb = Path.GetFullPath(app.Configuration["ErpDb"] ?? "erp.db", AppContext.BaseDirectory);
        string imagenes = Path.GetFullPath(app.Configuration["Imagenes"] ?? "imagenes", AppContext.BaseDirectory);
        CrearBaseDatos(rutaDb);
        Directory.CreateDirectory(imagenes);

        // A failed call answers 500 with the message as its body.
        app.Use(async (ctx, next) =>
        {
            try { await next(); }
            catch (Exception ex)
            {
                ctx.Response.StatusCode = 500;
                await ctx.Response.WriteAsync(ex.Message);
            }
        });

        app.MapPost("/api/{controller}/{action}", async (string action, HttpRequest req) =>
        {
            var param = JsonConvert.DeserializeObject<ParamEspecificatios<JObject>>(await new StreamReader(req.Body).ReadToEndAsync());
            return Ejecutar(rutaDb, db => action switch
            {
                "Transact" => db.Transact(param),
                "QueryAllCrit" or "QueryOneCrit" => db.Criterios(param),
                "Crud" => db.Crud(param),
                _ => throw new InvalidOperationException($"Accion desconocida: {action}")
            });
        });
        app.MapGet("/api/{controller}/QueryAll/{table}/{ns}/{columns}/{include}",
            (string table, string columns) => Ejecutar(rutaDb, db => db.QueryAll(table, columns)));
        app.MapGet("/api/{controller}/QueryOne/{table}/{ns}/{key}/{include}",
            (string table, string key) => Ejecutar(rutaDb, db => db.QueryOne(table, key)));

        app.MapPost("/api/imagenes/productos", async (HttpRequest req) =>
        {
            var form = await req.ReadFormAsync();
            var archivo = form.Files["archivo"] ?? throw new InvalidOperationException("Falta el archivo");
            using var destino = File.Create(Path.Combine(imagenes, Path.GetFileName(form["nombreArchivo"].ToString())));
            await archivo.CopyToAsync(destino);
            return Results.Ok();
        }).DisableAntiforgery();
        app.MapGet("/imagenes/productos/{nombre}", (string nombre) =>
        {
            var ruta = Path.Combine(imagenes, Path.GetFileName(nombre));
            return File.Exists(ruta) ? Results.File(ruta, "image/" + Path.GetExtension(ruta).TrimStart('.')) : Results.NotFound();
        });
        return app;
    }

    private static IResult Ejecutar(string rutaDb, Func<ErpDb, List<JObject>> accion)
    {
        using var db = new ErpDb(rutaDb);
        var filas = accion(db);
        db.Confirmar();
        var result = new ResultApi<JObject> { IsSuccess = true, Data = filas.FirstOrDefault(), DataList = filas };
        return Results.Content(JsonConvert.SerializeObject(result), "application/json");
    }

    private static void CrearBaseDatos(string rutaDb)
    {
        if (File.Exists(rutaDb)) return;
        using var cn = new SqliteConnection($"Data Source={rutaDb}");
        cn.Open();
        using var cmd = cn.CreateCommand();
        cmd.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "schema.sql"))
                        + File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.sql"));
        cmd.ExecuteNonQuery();
    }
}
