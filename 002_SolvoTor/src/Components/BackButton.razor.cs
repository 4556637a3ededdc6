/*
 * Renders a small error-colored MudFab showing the CloseIcon SVG, and a click on it navigates the
 * app to the "/menu" route. The render tree is built by hand in BuildRenderTree, so the component
 * has no markup of its own.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using CoreDataAcces.DataAcces;
using Microsoft.JSInterop;
using MudBlazor;
using SolvoTor.Helpers;

namespace SolvoTor.Components;

public class BackButton : ComponentBase
{
    /// <summary>
    /// Inner SVG elements for MudFab.StartIcon. MudBlazor takes icon strings as SVG content, not as
    /// a complete svg tag.
    /// </summary>
    private const string CloseIcon =
        "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>";

    [Inject] private NavigationManager Navigation { get; set; } = default!;
    [Inject] private OptionsView _optView { get; set; } = default!;
    [Inject] private IJSRuntime _js { get; set; } = default!;
    [Inject] private IGenericDataAcces _data { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Binding Volver to this component through EventCallback makes the component re-render
        // after each click is handled.
        var onClick = EventCallback.Factory.Create<MouseEventArgs>(this, Volver);

        // Sequence numbers 0–4 are constant so that the renderer can diff this tree between
        // renders.
        builder.OpenComponent<MudFab>(0);
        builder.AddComponentParameter(1, nameof(MudFab.Color), MudBlazor.Color.Error);
        builder.AddComponentParameter(2, nameof(MudFab.Size), MudBlazor.Size.Small);
        builder.AddComponentParameter(3, nameof(MudFab.StartIcon), CloseIcon);
        builder.AddComponentParameter(4, nameof(MudFab.OnClick), onClick);
        builder.CloseComponent();
    }

    // Navega a la ruta de menú.
    private void Volver()
    {
        Navigation.NavigateTo ( "/menu" );
    }
}
