/*
 * Builds the app's root layout in code. It first renders MudBlazor's theme, dialog, snackbar and
 * popover providers, which those MudBlazor features need on the page. It then nests the routed
 * page Body inside MudLayout and MudMainContent. CustomTheme is a default MudTheme, created once
 * for each layout instance and passed to the theme provider.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using CoreDataAcces.DataAcces;
using Microsoft.JSInterop;
using MudBlazor;
using SolvoTor.Helpers;

namespace SolvoTor.Components.Layout;

public class MainLayout : LayoutComponentBase
{
    [Inject] private OptionsView _optView { get; set; } = default!;
    [Inject] private IJSRuntime _js { get; set; } = default!;
    [Inject] private IGenericDataAcces _data { get; set; } = default!;
    MudTheme CustomTheme = new();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudThemeProvider>(0);
        builder.AddComponentParameter(1, nameof(MudThemeProvider.Theme), CustomTheme);
        builder.CloseComponent();
        builder.AddMarkupContent(2, "\r\n");

        builder.OpenComponent<MudDialogProvider>(3);
        builder.CloseComponent();
        builder.AddMarkupContent(4, "\r\n");

        builder.OpenComponent<MudSnackbarProvider>(5);
        builder.CloseComponent();
        builder.AddMarkupContent(6, "\r\n");

        builder.OpenComponent<MudPopoverProvider>(7);
        builder.CloseComponent();
        builder.AddMarkupContent(8, "\r\n\r\n\r\n");

        // Body, the page picked by the router, goes innermost. MudLayout (sequence 9) holds
        // MudMainContent (11), which holds Body (13). The nested fragments run later with their
        // own builders.
        RenderFragment mainContent = content => content.AddContent(13, Body);
        RenderFragment layoutContent = layout =>
        {
            layout.OpenComponent<MudMainContent>(11);
            layout.AddAttribute(12, nameof(MudMainContent.ChildContent), mainContent);
            layout.CloseComponent();
        };

        builder.OpenComponent<MudLayout>(9);
        builder.AddAttribute(10, nameof(MudLayout.ChildContent), layoutContent);
        builder.CloseComponent();
    }
}
