/*
 * Checks that MauiProgram.CreateMauiApp builds a main page whose BlazorWebView hosts Routes at
 * #app, and that the registered data and view services resolve.
 */
using CoreDataAcces.DataAcces;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Extensions.DependencyInjection;
using SolvoTor;
using SolvoTor.Helpers;

namespace Tests;

[Collection("Erp")]
public class MauiProgramTests
{
    [Fact]
    public void CreateMauiApp_da_la_pagina_con_Routes_y_los_servicios()
    {
        var url = CoreDataAcces.Helpers.Settings.ErpWebApiUrl;
        var app = MauiProgram.CreateMauiApp();
        CoreDataAcces.Helpers.Settings.ErpWebApiUrl = url;

        var page = (MainPage)((App)app.Services.GetRequiredService<IApplication>()).MainPage;
        var view = Assert.IsType<BlazorWebView>(page.Content);
        Assert.Equal("wwwroot/index.html", view.HostPage);
        var root = Assert.Single(view.RootComponents);
        Assert.Equal(("#app", typeof(SolvoTor.Components.Routes)), (root.Selector, root.ComponentType));

        // The services are resolved inside a scope because they are registered as scoped.
        using var scope = app.Services.CreateScope();
        Assert.IsType<GenericDataAcces>(scope.ServiceProvider.GetRequiredService<IGenericDataAcces>());
        Assert.NotNull(scope.ServiceProvider.GetRequiredService<OptionsView>());
    }
}
