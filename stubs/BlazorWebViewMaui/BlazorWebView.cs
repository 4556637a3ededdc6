// Stand-in for the unserved package Microsoft.AspNetCore.Components.WebView.Maui: the MAUI view that
// MainPage.xaml declares, holding its host page and root components. It shows nothing by itself:
// on these machines stubs/DeviceHost serves it to a browser through the served package
// Microsoft.AspNetCore.Components.WebView.
using System.Collections.ObjectModel;
using Microsoft.Extensions.DependencyInjection;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2021/maui", "Microsoft.AspNetCore.Components.WebView.Maui")]

namespace Microsoft.AspNetCore.Components.WebView.Maui;

public class BlazorWebView : View
{
    /// <summary>
    /// Path of the host page, relative to the app's static files (e.g. wwwroot/index.html).
    /// </summary>
    public string HostPage { get; set; }

    public ObservableCollection<RootComponent> RootComponents { get; } = new();
}

public class RootComponent
{
    public string Selector { get; set; }

    public Type ComponentType { get; set; }

    public IDictionary<string, object> Parameters { get; set; }
}

public static class BlazorWebViewServiceCollectionExtensions
{
    /// <summary>
    /// Registers the Blazor WebView services of the served package.
    /// </summary>
    public static IServiceCollection AddMauiBlazorWebView(this IServiceCollection services)
        => services.AddBlazorWebView();
}
