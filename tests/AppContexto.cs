using Bunit;
using Microsoft.AspNetCore.Components;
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
        DefaultWaitTimeout = TimeSpan.FromSeconds(10);
        Services.AddScoped<IGenericDataAcces>(sp => new GenericDataAcces("InventDb"));
        Services.AddMudServices();
        Services.AddScoped<OptionsView>();
        AppServices.ServiceProvider = Services;
    }

    Task IAsyncLifetime.InitializeAsync() => Task.CompletedTask;

    // MudBlazor's services dispose only asynchronously.
    Task IAsyncLifetime.DisposeAsync() => base.DisposeAsync().AsTask();

    /// <summary>
    /// Finds and triggers in one dispatch, so no render comes between the two.
    /// </summary>
    protected static void En<T>(IRenderedComponent<T> cut, Action accion) where T : IComponent
        => cut.InvokeAsync(accion).GetAwaiter().GetResult();

    protected static void Boton<T>(IRenderedComponent<T> cut, string texto) where T : IComponent
        => En(cut, () => cut.FindAll("button").First(b => b.TextContent.Contains(texto)).Click());

    /// <summary>
    /// MudBlazor's inputs take a change asynchronously: waits until the field shows it.
    /// </summary>
    protected static void Escribir<T>(IRenderedComponent<T> cut, string selector, string texto) where T : IComponent
    {
        En(cut, () => cut.Find(selector).Change(texto));
        cut.WaitForAssertion(() => Assert.Equal(texto, cut.Find(selector).GetAttribute("value")));
    }

    /// <summary>
    /// The messages shown through OptionsView.MessajeErrorTryShow.
    /// </summary>
    protected IEnumerable<string> Alertas => JSInterop.Invocations["alert"].Select(i => (string)i.Arguments[0]);
}
