/*
 * Shows a search panel over the page where the user filters articles by name, group and active
 * status, and hands the chosen article back to the parent component. On initialization the active
 * groups are loaded to fill the select and to set the starting group. Filtrar turns the current
 * filter fields into a criteria list, runs the query and stores the rows that BuildRenderTree
 * lists, while buscando switches the list to a waiting message. The component reports back to its
 * parent only through its two callbacks and never hides itself, so closing it is up to the parent.
 */
using CoreDataAcces;
using CoreEntity.Inventario.Entity;
using CoreEntity.Inventario.SotoredProc;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using SolvoTor.Helpers;
using static CoreDataAcces.Helpers.ExprCrit;
using static CoreEntity.Inventario.SotoredProc.ArticulosOptionsQuery;


namespace SolvoTor.Components.Pages
{
    /// <summary>
    /// Renders its markup by hand in BuildRenderTree and keeps all filter and result state in
    /// private fields, so a new instance starts with empty results and the default filters.
    /// </summary>
    public class BusquedaArticulos : ComponentBase
    {
        /// <summary>
        /// Raised by Seleccionar with the row whose button was clicked. Nothing here closes the
        /// panel or clears the results afterwards.
        /// </summary>
        [Parameter] public EventCallback<ArticulosQuery> OnArticuloSeleccionado { get; set; }
        /// <summary>
        /// Raised by the close button in the header. The panel stays on screen until the parent
        /// stops rendering it.
        /// </summary>
        [Parameter] public EventCallback OnCancelar { get; set; }

        /// <summary>
        /// Used only to show the selected group's description with the browser's alert function.
        /// </summary>
        [Inject] private IJSRuntime _js { get; set; } = null!;
        /// <summary>
        /// Shows exception messages when loading groups or searching fails.
        /// </summary>
        [Inject] private OptionsView _optView { get; set; } = null!;
        /// <summary>
        /// Runs both the group query and the article search.
        /// </summary>
        [Inject] private CoreDataAcces.DataAcces.IGenericDataAcces _data { get; set; } = null!;

        /// <summary>
        /// Starts on the first group, the one the select shows, and follows its onchange.
        /// </summary>
        private int grupoSeleccionado;
        /// <summary>
        /// Updated on every keystroke by the input's binder and sent as the name text when Filtrar
        /// runs.
        /// </summary>
        private string textoNombre = string.Empty;
        /// <summary>
        /// Starts on, and the toggle flips it on each click; Filtrar sends it.
        /// </summary>
        private bool soloActivos = true;

        /// <summary>
        /// Set while Filtrar waits for the query. When it is true the list shows the waiting
        /// message and not the previous results.
        /// </summary>
        private bool buscando;
        /// <summary>
        /// Filled by Filtrar and never null, because a null query result is replaced with an empty
        /// list. An empty list shows the no-results message, which is also what appears before the
        /// first search.
        /// </summary>
        private List<ArticulosQuery> resultados = [];

        /// <summary>
        /// Filled once in CargarGrupos with the active groups. The select builds one option per
        /// entry, in the order the query returns them.
        /// </summary>
        private List<Grupos> grupos = [];

        /// <summary>
        /// Each element and attribute has a fixed sequence number tied to its position in this
        /// code, not to the run. Items inside the loops reuse the same numbers on every pass, which
        /// is how the renderer's diff pairs up elements between renders. Keep the numbers unique
        /// and constant when you edit this method.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The styles are one constant markup block, so the diff finds them unchanged on each
            // render. The class names are plain global names with no scoping.
            builder.AddMarkupContent(0, """
            <style>
                .busqueda-overlay {
                    position: fixed;
                    inset: 0;
                    background: rgba(15, 23, 32, 0.45);
                    z-index: 1000;
                    display: flex;
                    align-items: flex-end;
                    justify-content: center;
                }

                .busqueda-panel {
                    background: var(--canvas, #EEF1F5);
                    width: 100%;
                    max-width: 720px;
                    max-height: 92vh;
                    border-radius: 20px 20px 0 0;
                    display: flex;
                    flex-direction: column;
                    overflow: hidden;
                }

                .busqueda-header {
                    display: flex;
                    align-items: center;
                    justify-content: space-between;
                    gap: 12px;
                    padding: 18px 20px;
                    background: var(--surface, #FFFFFF);
                    border-bottom: 1px solid var(--line, #DFE3E9);
                }

                .busqueda-titulo {
                    font-weight: 700;
                    font-size: 18px;
                    color: var(--ink, #1E2733);
                    margin: 0;
                }

                .btn-cerrar {
                    border: none;
                    background: var(--canvas, #EEF1F5);
                    color: var(--ink-soft, #5B6472);
                    width: 40px;
                    height: 40px;
                    border-radius: 10px;
                    font-size: 18px;
                    display: flex;
                    align-items: center;
                    justify-content: center;
                    cursor: pointer;
                }

                    .btn-cerrar:active {
                        transform: scale(0.95);
                    }

                /* ---------- Panel de filtros ---------- */
                .filtros-panel {
                    background: var(--surface, #FFFFFF);
                    padding: 16px 20px;
                    border-bottom: 1px solid var(--line, #DFE3E9);
                    display: flex;
                    flex-direction: column;
                    gap: 12px;
                }

                .filtros-fila {
                    display: flex;
                    gap: 10px;
                }

                .filtro-input-wrapper {
                    position: relative;
                    display: flex;
                    align-items: center;
                    flex: 1;
                }

                .filtro-icon {
                    position: absolute;
                    left: 14px;
                    color: var(--ink-faint, #8A93A1);
                    font-size: 18px;
                    pointer-events: none;
                }

                .filtro-input,
                .filtro-select {
                    width: 100%;
                    padding: 13px 13px 13px 40px;
                    border-radius: 10px;
                    border: 1px solid var(--line, #DFE3E9);
                    font-size: 15px;
                    background-color: var(--canvas, #EEF1F5);
                    color: var(--ink, #1E2733);
                }

                .filtro-select {
                    padding-left: 13px;
                    appearance: none;
                    background-image: url("data:image/svg+xml,%3Csvg xmlns='http://www.w3.org/2000/svg' viewBox='0 0 20 20' fill='%235B6472'%3E%3Cpath fill-rule='evenodd' d='M5.23 7.21a.75.75 0 011.06.02L10 11.19l3.71-3.96a.75.75 0 111.08 1.04l-4.25 4.5a.75.75 0 01-1.08 0l-4.25-4.5a.75.75 0 01.02-1.06z' clip-rule='evenodd'/%3E%3C/svg%3E");
                    background-repeat: no-repeat;
                    background-position: right 12px center;
                    padding-right: 36px;
                }

                    .filtro-input:focus,
                    .filtro-select:focus {
                        outline: none;
                        border-color: var(--accent, #0E6E5F);
                        background-color: var(--surface, #FFFFFF);
                        box-shadow: 0 0 0 3px var(--accent-soft, #E4F2EF);
                    }

                .filtro-toggle-fila {
                    display: flex;
                    align-items: center;
                    justify-content: space-between;
                }

                .toggle-label {
                    font-size: 14px;
                    color: var(--ink-soft, #5B6472);
                    font-weight: 500;
                }

                .toggle-switch {
                    position: relative;
                    width: 46px;
                    height: 26px;
                    border-radius: 999px;
                    border: none;
                    background: var(--line, #DFE3E9);
                    cursor: pointer;
                    flex-shrink: 0;
                    transition: background 0.15s ease;
                }

                    .toggle-switch.on {
                        background: var(--accent, #0E6E5F);
                    }

                    .toggle-switch::after {
                        content: "";
                        position: absolute;
                        top: 3px;
                        left: 3px;
                        width: 20px;
                        height: 20px;
                        border-radius: 50%;
                        background: #ffffff;
                        transition: transform 0.15s ease;
                    }

                    .toggle-switch.on::after {
                        transform: translateX(20px);
                    }

                .btn-filtrar {
                    display: flex;
                    align-items: center;
                    justify-content: center;
                    gap: 8px;
                    padding: 13px;
                    border: none;
                    border-radius: 10px;
                    font-size: 15px;
                    font-weight: 600;
                    background-color: var(--accent, #0E6E5F);
                    color: #ffffff;
                    cursor: pointer;
                }

                    .btn-filtrar:active {
                        transform: scale(0.98);
                    }

                /* ---------- Lista de resultados ---------- */
                .resultados-lista {
                    flex: 1;
                    overflow-y: auto;
                    padding: 12px 20px 20px;
                }

                .resultado-item {
                    background: var(--surface, #FFFFFF);
                    border: 1px solid var(--line, #DFE3E9);
                    border-radius: 12px;
                    padding: 14px 16px;
                    display: flex;
                    align-items: center;
                    justify-content: space-between;
                    gap: 12px;
                    margin-bottom: 10px;
                }

                .resultado-info {
                    min-width: 0;
                }

                .resultado-nombre {
                    font-size: 15px;
                    font-weight: 600;
                    color: var(--ink, #1E2733);
                    white-space: nowrap;
                    overflow: hidden;
                    text-overflow: ellipsis;
                }

                .resultado-meta {
                    display: flex;
                    align-items: center;
                    gap: 8px;
                    margin-top: 3px;
                    font-size: 13px;
                    color: var(--ink-soft, #5B6472);
                }

                .resultado-precio {
                    font-weight: 700;
                    color: var(--ink, #1E2733);
                    font-variant-numeric: tabular-nums;
                }

                .btn-seleccionar {
                    flex-shrink: 0;
                    border: 1px solid var(--accent, #0E6E5F);
                    background: var(--accent-soft, #E4F2EF);
                    color: var(--accent, #0E6E5F);
                    font-weight: 600;
                    font-size: 14px;
                    padding: 10px 16px;
                    border-radius: 9px;
                    cursor: pointer;
                }

                    .btn-seleccionar:active {
                        transform: scale(0.96);
                    }

                .resultados-vacio {
                    text-align: center;
                    color: var(--ink-faint, #8A93A1);
                    font-size: 14px;
                    padding: 40px 20px;
                }
            </style>


            """);

            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "busqueda-overlay");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "busqueda-panel");

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "busqueda-header");
            builder.AddMarkupContent(7, "<h5 class=\"busqueda-titulo\">Buscar artículos</h5>\r\n            ");
            builder.OpenElement(8, "button");
            builder.AddAttribute(9, "class", "btn-cerrar");
            // Routes the close button to Cancelar. Creating the callback with this as receiver
            // makes the component re-render after the handler runs.
            builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancelar));
            builder.AddMarkupContent(11, "<i class=\"bi bi-x-lg\"></i>");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(12, "\r\n\r\n        \r\n        ");

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "filtros-panel");

            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "filtros-fila");
            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "filtro-input-wrapper");
            builder.AddMarkupContent(19, "<i class=\"bi bi-search filtro-icon\"></i>\r\n                    ");
            builder.OpenElement(20, "input");
            builder.AddAttribute(21, "type", "text");
            builder.AddAttribute(22, "class", "filtro-input");
            builder.AddAttribute(23, "placeholder", "Nombre del artículo");
            // The value is written from textoNombre, oninput writes the typed text back through
            // the binder, and SetUpdatesAttributeName marks value as changed by the browser.
            // Together these keep the field and the variable in step as the user types, without
            // waiting for a blur.
            builder.AddAttribute(24, "value", BindConverter.FormatValue(textoNombre));
            builder.AddAttribute(25, "oninput", EventCallback.Factory.CreateBinder(this, valor => { textoNombre = valor; }, textoNombre));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(26, "\r\n\r\n            ");

            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "filtros-fila");
            // The select has no bound value: the browser shows the first option, which is where
            // grupoSeleccionado starts, and onchange changes it.
            builder.OpenElement(29, "select");
            builder.AddAttribute(30, "class", "filtro-select");
            builder.AddAttribute(31, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, GruposSelectedItem));
            foreach (Grupos grupo in grupos)
            {
                builder.OpenElement(32, "option");
                // The group id becomes the option's value attribute, so onchange later receives it
                // as text, for example "7", which GruposSelectedItem turns back into 7.
                builder.AddAttribute(33, "value", grupo.GrupoId);
                builder.AddContent(34, $"{grupo.GrupoId} - {grupo.GrupoName}");
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(35, "\r\n\r\n            ");

            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", "filtro-toggle-fila");
            builder.AddMarkupContent(38, "<span class=\"toggle-label\">Solo artículos activos</span>\r\n                ");
            builder.OpenElement(39, "button");
            // The class becomes "toggle-switch on" when soloActivos is true and "toggle-switch "
            // when false. The CSS moves the knob and colours the switch from the on class.
            builder.AddAttribute(40, "class", "toggle-switch " + (soloActivos ? "on" : ""));
            // The flip alone is enough to redraw the switch, because an EventCallback created with
            // this as receiver makes the component re-render after the handler.
            builder.AddAttribute(41, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { soloActivos = !soloActivos; }));
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(42, "\r\n\r\n            ");

            builder.OpenElement(43, "button");
            builder.AddAttribute(44, "class", "btn-filtrar");
            // Filtrar runs only on this click. Typing, changing the group or flipping the toggle
            // leaves the shown results as they are.
            builder.AddAttribute(45, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Filtrar));
            builder.AddMarkupContent(46, "<i class=\"bi bi-funnel\"></i>\r\n                ");
            builder.AddMarkupContent(47, "<span>Filtrar</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(48, "\r\n\r\n        \r\n        ");

            builder.OpenElement(49, "div");
            builder.AddAttribute(50, "class", "resultados-lista");
            // buscando is checked first, so a search in progress shows the waiting text even when
            // earlier results are stored.
            if (buscando)
            {
                builder.AddMarkupContent(51, "<div class=\"resultados-vacio\">Buscando...</div>");
            }
            else if (resultados.Count == 0)
            {
                builder.AddMarkupContent(52, "<div class=\"resultados-vacio\">No se encontraron artículos con esos filtros.</div>");
            }
            else
            {
                foreach (ArticulosQuery articulo in resultados)
                {
                    builder.OpenElement(53, "div");
                    builder.AddAttribute(54, "class", "resultado-item");
                    builder.OpenElement(55, "div");
                    builder.AddAttribute(56, "class", "resultado-info");
                    builder.OpenElement(57, "div");
                    builder.AddAttribute(58, "class", "resultado-nombre");
                    builder.AddContent(59, articulo.NombreCorto);
                    builder.CloseElement();
                    builder.AddMarkupContent(60, "\r\n                            ");
                    builder.OpenElement(61, "div");
                    builder.AddAttribute(62, "class", "resultado-meta");
                    builder.OpenElement(63, "span");
                    builder.AddContent(64, articulo.CodProdt);
                    builder.CloseElement();
                    builder.AddMarkupContent(65, "\r\n                                ");
                    builder.AddMarkupContent(66, "<span>·</span>\r\n                                ");
                    builder.OpenElement(67, "span");
                    builder.AddAttribute(68, "class", "resultado-precio");
                    // Formats the sale price as currency with two decimals in the current culture.
                    // Under en-US, for example, 12.5 is shown as $12.50.
                    builder.AddContent(69, articulo.PrecioVenta.ToString("C2"));
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.AddMarkupContent(70, "\r\n                        ");
                    builder.OpenElement(71, "button");
                    builder.AddAttribute(72, "class", "btn-seleccionar");
                    // A C# foreach gives each pass its own articulo variable, so every button
                    // hands its own row to Seleccionar.
                    builder.AddAttribute(73, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Seleccionar(articulo)));
                    builder.AddMarkupContent(74, "\r\n                            Seleccionar\r\n                        ");
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The first render can run while this await is pending, so the select may briefly show no
        /// options until the groups arrive and the component renders again.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await CargarGrupos();
        }

        /// <summary>
        /// On failure the error message is shown, grupos stays empty and grupoSeleccionado keeps 0.
        /// </summary>
        private async Task CargarGrupos()
        {
            try
            {
                grupos = await _data.QueryAllExpr<Grupos>(x => x.Activo == true);
                // Picks the first returned group, which is the option the select shows first.
                // Groups with ids 3 and 7 give 3, and an empty result gives 0.
                grupoSeleccionado = grupos.FirstOrDefault()?.GrupoId ?? 0;
            }
            catch (Exception ex)
            {
                await _optView.MessajeErrorTryShow(ex.Message);
            }
        }

        /// <summary>
        /// Records the chosen group for the next Filtrar and then shows that group's description in
        /// a browser alert.
        /// </summary>
        private async void GruposSelectedItem(ChangeEventArgs e)
        {
            // The option value arrives as text, so "7" becomes 7 here. The lookup below finds the
            // group by that id in the loaded list.
            int _grupoId = Convert.ToInt32(e.Value);
            grupoSeleccionado = _grupoId;

            Grupos _grupo = grupos.FirstOrDefault(x => x.GrupoId == _grupoId);

            await _js.InvokeVoidAsync("alert", _grupo.GrupoDesc);
        }

        /// <summary>
        /// Reads the current filter fields, replaces resultados with the query result and clears
        /// buscando on both success and failure.
        /// </summary>
        private async Task Filtrar()
        {
            // Requests a render so the list shows the waiting text while the query is pending.
            buscando = true;
            StateHasChanged();


            // The single filter combines the selected group with a text match of textoNombre
            // against NombreCorto, using the Icontains filter type, and the active-only toggle. An
            // empty textoNombre is passed as it is.
            List<string> _filtros =
                ObtenerValoresComoStrings(new ArticulosOptionsQuery
                {
                    GrupoId = grupoSeleccionado,
                    CampoDescName = nameof(ArticulosQuery.NombreCorto),
                    NombreOrDesc = textoNombre,
                    TipoFiltroStr = (int)TipoFiltroST.Icontains,
                    SoloActivos = soloActivos
                });

            try
            {
                // The collection expression wraps the single filter list in an outer list, which
                // is the shape QueryAllCrit takes.
                List<ArticulosQuery>? _resultados = await _data.QueryAllCrit<ArticulosQuery>([_filtros]);

                // A null result becomes an empty list, so the no-results message appears and not
                // an error.
                resultados = _resultados ?? [];
            }
            catch (Exception ex)
            {
                // On failure resultados keeps whatever the previous search stored, and those rows
                // appear again once buscando is cleared.
                await _optView.MessajeErrorTryShow(ex.Message);
            }
            // Runs after both the try and the catch, so the waiting message is removed in either
            // case before the final render.
            buscando = false;
            StateHasChanged();
        }

        /// <summary>
        /// Passes the row object that was rendered in the list straight to the parent's callback.
        /// </summary>
        private async Task Seleccionar(ArticulosQuery articulo)
            => await OnArticuloSeleccionado.InvokeAsync(articulo);

        /// <summary>
        /// Only notifies the parent. The filters and results are left as they are.
        /// </summary>
        private async Task Cancelar()
            => await OnCancelar.InvokeAsync();
    }
}
