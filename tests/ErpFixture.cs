using CoreDataAcces.Helpers;
using Microsoft.AspNetCore.Builder;

namespace Tests;

/// <summary>
/// The ERP stand-in on a free loopback port with a fresh database, shared by the "Erp" tests.
/// </summary>
public sealed class ErpFixture : IAsyncLifetime
{
    private readonly string carpeta = Directory.CreateTempSubdirectory("erp").FullName;
    private WebApplication app;

    public async Task InitializeAsync()
    {
        app = ErpWebApi.ErpServidor.Crear(["--urls", "http://127.0.0.1:0", "--ErpDb", Path.Combine(carpeta, "erp.db"),
                                           "--Imagenes", Path.Combine(carpeta, "imagenes")]);
        await app.StartAsync();
        Settings.ErpWebApiUrl = app.Urls.First() + "/";
    }

    public async Task DisposeAsync()
    {
        await app.DisposeAsync();
        Directory.Delete(carpeta, true);
    }
}

[CollectionDefinition("Erp")]
public class ErpCollection : ICollectionFixture<ErpFixture> { }
