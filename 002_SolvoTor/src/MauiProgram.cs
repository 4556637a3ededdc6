/*
 * Builds the MAUI app. It sets a process-wide es-NI culture that uses a dot as the decimal
 * separator, and stores the ERP API base address in Settings. It registers the data access, Blazor
 * WebView, MudBlazor and OptionsView services. It then builds the app and saves its service
 * provider in the static AppServices.ServiceProvider.
 */
using CoreDataAcces.DataAcces;
using CoreDataAcces.Helpers;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Extensions.Logging;
using MudBlazor.Services;
using SolvoTor.Helpers;
using System.Globalization;

namespace SolvoTor
{
    public static class MauiProgram
    {
        public static MauiApp CreateMauiApp()
        {
            // ── Cultura es-NI con decimal = punto (.), miles = coma (,) ──
            // Esto afecta double.TryParse, decimal.TryParse y ToString() en
            // Debug.WriteLine sin necesidad de tocar cada llamada individual.
            var culturaEsNi = new CultureInfo("es-NI")
            {
                NumberFormat =
                {
                    NumberDecimalSeparator = ".",
                    NumberGroupSeparator   = ","
                }
            };
            // Applies to threads whose culture is not set explicitly. For example, "1,234.5" then
            // parses as 1234.5 with double.Parse defaults.
            CultureInfo.DefaultThreadCurrentUICulture = culturaEsNi;
            CultureInfo.DefaultThreadCurrentCulture = culturaEsNi;
            // ─────────────────────────────────────────────────────────────────

            var builder = MauiApp.CreateBuilder();
            Settings.ErpWebApiUrl = "https://api.erp-backend.example/";

            // A scoped registration, so each DI scope, such as a Blazor WebView, gets its own
            // GenericDataAcces instance.
            builder.Services.AddScoped<IGenericDataAcces>(sp => new GenericDataAcces("InventDb"));
            builder
                .UseMauiApp<App>()
                .ConfigureFonts(fonts =>
                {
                    fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
                });

            builder.Services.AddMauiBlazorWebView();
            builder.Services.AddMudServices();
            builder.Services.AddScoped<OptionsView>();

            var app = builder.Build();
            // Assigned only after Build, because the service provider exists only from then on.
            AppServices.ServiceProvider = app.Services;
            return app;
        }
    }
}
