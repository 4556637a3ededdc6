/*
 * Renders the /menu page as a centered grid of four clickable cards, each of which navigates to a
 * different page when clicked. The render tree is built by hand in C#: a style block comes first,
 * then a container div with a heading and a grid div. AddMenuCard emits each card and binds its
 * click to one of four parameterless navigation methods. Those methods do nothing but call
 * NavigationManager.NavigateTo with a fixed path, so the menu holds no state between renders.
 */
using System;
using CoreDataAcces.DataAcces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using SolvoTor.Helpers;

namespace SolvoTor.Components.Pages
{
    [Route("/menu")]
    public class Menu : ComponentBase
    {
        #region Inject(s)
        [Inject]
        private NavigationManager Navigation { get; set; } = default!;

        [Inject]
        private OptionsView _optView { get; set; } = default!;

        [Inject]
        private IJSRuntime _js { get; set; } = default!;

        [Inject]
        private IGenericDataAcces _data { get; set; } = default!;
        #endregion

        #region Layout
        /// <summary>
        /// Emitted as raw markup at the start of every render. The grid's auto-fit columns have a
        /// 160px minimum inside a 420px maximum width with 20px gaps. Two columns need 2*160+20 =
        /// 340px, which fits, while three would need 3*160+2*20 = 520px, so the four cards wrap
        /// into at most two columns.
        /// </summary>
        private const string MenuStyles = """
            <style>
                .menu-container {
                    padding: 24px;
                    height: 100vh;
                    display: flex;
                    flex-direction: column;
                    align-items: center;
                    justify-content: center;
                    background-color: #f4f5f7;
                }

                .menu-title {
                    text-align: center;
                    margin-bottom: 32px;
                    font-weight: 600;
                    font-size: 22px;
                    color: #2b2f38;
                    letter-spacing: 0.3px;
                }

                .menu-grid {
                    display: grid;
                    grid-template-columns: repeat(auto-fit, minmax(160px, 1fr));
                    gap: 20px;
                    width: 100%;
                    max-width: 420px;
                    justify-content: center;
                }

                .menu-card {
                    background: linear-gradient(160deg, #1f2937, #111827);
                    border-radius: 20px;
                    box-shadow: 0 6px 16px rgba(17, 24, 39, 0.25);
                    display: flex;
                    flex-direction: column;
                    align-items: center;
                    justify-content: center;
                    padding: 36px 20px;
                    min-height: 160px;
                    cursor: pointer;
                    transition: transform 0.12s ease, box-shadow 0.12s ease;
                    user-select: none;
                }

                    .menu-card:active {
                        transform: scale(0.95);
                        box-shadow: 0 3px 8px rgba(17, 24, 39, 0.3);
                    }

                .menu-icon {
                    font-size: 56px;
                    margin-bottom: 14px;
                    filter: drop-shadow(0 2px 4px rgba(0, 0, 0, 0.3));
                }

                .menu-label {
                    font-size: 18px;
                    font-weight: 600;
                    text-align: center;
                    color: #f4f5f7;
                    letter-spacing: 0.2px;
                }
            </style>

            """;

        /// <summary>
        /// Sequence numbers are fixed literals rather than computed values, so the renderer's diff
        /// can match the same frames on each render. Each CloseElement closes the most recently
        /// opened element: the first closes the grid, the last closes the container.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, MenuStyles);
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "menu-container");
            builder.AddMarkupContent(3, "<h4 class=\"menu-title\">Menú Principal</h4>");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "menu-grid");
            // Each card takes its own outer sequence number, 6 through 9, and AddMenuCard wraps it
            // in a region. This lets the card's inner numbers, 0 to 4, repeat across cards without
            // clashing.
            AddMenuCard(builder, 6, "📦", "Consultar Artículos", IrAConsultaArticulos);
            AddMenuCard(builder, 7, "📦", "Administracion Articulos", IrArticulosAdmin);
            AddMenuCard(builder, 8, "🛒", "Consulta de Ventas", IrAConsultaVentas);
            AddMenuCard(builder, 9, "👤", "Cuentas de Clientes", IrACuentasClientes);
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// OpenRegion starts a new sequence space for the card's frames, so every call can reuse
        /// the same inner numbers. The plain Action is wrapped into an EventCallback with this
        /// component as receiver, so the receiver handles the click. The icon and label are
        /// interpolated directly into markup strings.
        /// </summary>
        private void AddMenuCard(RenderTreeBuilder builder, int sequence, string icon, string label, Action onClick)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "menu-card");
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
            builder.AddMarkupContent(3, $"<div class=\"menu-icon\">{icon}</div>");
            builder.AddMarkupContent(4, $"<span class=\"menu-label\">{label}</span>");
            builder.CloseElement();
            builder.CloseRegion();
        }
        #endregion

        #region Declaration(s)

        /// <summary>
        /// Each navigation handler passes a fixed relative path, which has to match the route of
        /// the target page for the click to land there.
        /// </summary>
        private void IrAConsultaArticulos()
        {
            Navigation.NavigateTo("/consulta-articulos");
        }

        private void IrArticulosAdmin()
        {
            Navigation.NavigateTo("/articulos-transactions");
        }

        private void IrAConsultaVentas()
        {
            Navigation.NavigateTo("/consulta-ventas");
        }

        private void IrACuentasClientes()
        {
            Navigation.NavigateTo("/cuentas-clientes");
        }


        #endregion
    }
}
