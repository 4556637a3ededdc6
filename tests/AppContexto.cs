using Bunit;
using CoreDataAcces.DataAcces;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor.Services;
using SolvoTor.Helpers;

namespace Tests;

/// <summary>
/// bUnit with the services MauiProgram registers, against the ERP stand-in.
/// </summary>
public abstract class AppContexto : BunitContext, IAsyncLifetime
{
    protected AppContexto()
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        Services.AddScoped<IGenericDataAcces>(sp => new GenericDataAcces("InventDb"));
        Services.AddMudServices();
        Services.AddScoped<OptionsView>();
        AppServices.ServiceProvider = Services;
    }

    Task IAsyncLifetime.InitializeAsync() => Task.CompletedTask;

    // MudBlazor's services dispose only asynchronously.
    Task IAsyncLifetime.DisposeAsync() => base.DisposeAsync().AsTask();

    /// <summary>
    /// The messages shown through OptionsView.MessajeErrorTryShow.
    /// </summary>
    protected IEnumerable<string> Alertas => JSInterop.Invocations["alert"].Select(i => (string)i.Arguments[0]);
}
