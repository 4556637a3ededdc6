/*
 * A component whose BuildRenderTree adds nothing. It only declares injected services and produces
 * no output wherever it is rendered.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using CoreDataAcces.DataAcces;
using Microsoft.JSInterop;
using SolvoTor.Helpers;

namespace SolvoTor.Components;

public class _Imports : ComponentBase
{
    [Inject] private OptionsView  _optView { get; set; } = default!;
    [Inject] private IJSRuntime          _js  { get; set; } = default!;
    [Inject] private IGenericDataAcces _data { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
    }
}
