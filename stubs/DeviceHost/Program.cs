// Stand-in for the Android device's part (MainApplication calls MauiProgram.CreateMauiApp()): it
// does the same here, takes the App's MainPage and its BlazorWebView, and serves that view (its
// HostPage and RootComponents, with the MauiApp's services) to a browser on 127.0.0.1. The page's
// messages travel over a WebSocket; one page is attached at a time.
using System.Net.WebSockets;
using CoreDataAcces.Helpers;
using DeviceHost;
using Microsoft.AspNetCore.Components.WebView.Maui;
using SolvoTor;

var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
var mauiApp = MauiProgram.CreateMauiApp();
Settings.ErpWebApiUrl = builder.Configuration["ErpWebApiUrl"] ?? "http://127.0.0.1:5080/";

var page = (ContentPage)((Application)mauiApp.Services.GetRequiredService<IApplication>()).MainPage;
var blazorWebView = (BlazorWebView)page.Content;

var app = builder.Build();
app.UseWebSockets();
// The manager needs the address the server gets, so the routes reach it once it is made.
BrowserWebViewManager manager = null;
app.Map("/_webview", async ctx =>
{
    if (!ctx.WebSockets.IsWebSocketRequest)
    {
        ctx.Response.StatusCode = 400;
        return;
    }
    using var socket = await ctx.WebSockets.AcceptWebSocketAsync();
    await manager.AttachAsync(socket, ctx.RequestAborted);
});
app.MapGet("{**ruta}", ctx => manager.ServeAsync(ctx));
await app.StartAsync();

var baseUri = new Uri(app.Urls.First().TrimEnd('/') + "/");
manager = new BrowserWebViewManager(mauiApp.Services, baseUri, blazorWebView.HostPage);
foreach (var root in blazorWebView.RootComponents)
    await manager.Dispatcher.InvokeAsync(() => manager.AddRootComponentAsync(root.ComponentType, root.Selector,
        Microsoft.AspNetCore.Components.ParameterView.FromDictionary(root.Parameters ?? new Dictionary<string, object>())));

Console.WriteLine($"SolvoTor: abrir {baseUri} en el navegador (ERP: {Settings.ErpWebApiUrl})");
await app.WaitForShutdownAsync();
