/*
 * Holds only the injected services for the sales query page; this part of the class adds no fields
 * or methods of its own.
 */
namespace SolvoTor.Components.Pages;

using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using SolvoTor.Helpers;
using CoreDataAcces.DataAcces;
using System.Security.Claims;
using System.Net.Http.Json;
using System.Text.Json;

public partial class ConsultaVentas: ComponentBase
{
        // Inyección de dependencias.
    [Inject] private OptionsView _optView { get; set; }
    [Inject] private IJSRuntime _js { get; set; }
    [Inject] private IGenericDataAcces _data { get; set; }
}
