/*
 * Sets up routing. Router scans the assembly containing MauiProgram for routable components. Each
 * matched route renders through RouteView, with MainLayout as the default layout. FocusOnNavigate
 * then moves focus to an h1 after each navigation.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using CoreDataAcces.DataAcces;
using Microsoft.JSInterop;
using SolvoTor.Components.Layout;
using SolvoTor.Helpers;

namespace SolvoTor.Components;

public class Routes : ComponentBase
{
    [Inject] private OptionsView  _optView { get; set; } = default!;
    [Inject] private IJSRuntime          _js  { get; set; } = default!;
    [Inject] private IGenericDataAcces _data { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // A RenderFragment<RouteData> takes the matched route and returns a fragment, so the
        // router can pass routeData in when a URL matches.
        RenderFragment<RouteData> found = routeData => page =>
        {
            page.OpenComponent<RouteView>(3);
            page.AddComponentParameter(4, nameof(RouteView.RouteData), routeData);
            // A page that declares its own layout overrides this default.
            page.AddComponentParameter(5, nameof(RouteView.DefaultLayout), typeof(MainLayout));
            page.CloseComponent();
            page.AddMarkupContent(6, "\r\n        ");

            page.OpenComponent<FocusOnNavigate>(7);
            page.AddComponentParameter(8, nameof(FocusOnNavigate.RouteData), routeData);
            page.AddComponentParameter(9, nameof(FocusOnNavigate.Selector), "h1");
            page.CloseComponent();
        };

        builder.OpenComponent<Router>(0);
        builder.AddComponentParameter(1, nameof(Router.AppAssembly), typeof(MauiProgram).Assembly);
        builder.AddAttribute(2, nameof(Router.Found), found);
        builder.CloseComponent();
    }
}
