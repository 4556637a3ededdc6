/*
 * Blazor step that loads the active classification types and values, lets the user pick a type and
 * narrow types and values by search text, and records the chosen values in the article's
 * classification list. OnInitializedAsync loads both lists once and selects the first type.
 * SeleccionarTipo narrows the values to that type, and EstaSeleccionado and ToggleClasificacion
 * then read and change the shared parameter list. At most one value per type is kept.
 */
using System.Linq;
using System.Linq.Expressions;
using CoreDataAcces.DataAcces;
using CoreEntity.Inventario.Entity;
using CoreEntity.Inventario.SotoredProc;
using SolvoTor.Helpers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace SolvoTor.Components.Pages
{
    public partial class EspecificacionesStep : ComponentBase
    {
        [Inject] private OptionsView _optView { get; set; }
        [Inject] private IJSRuntime _js { get; set; }
        [Inject] private IGenericDataAcces _data { get; set; }

        [Parameter] public Articulos Articulo { get; set; } = new();
        /// <summary>
        /// The list is changed in place, so a parent holding the same instance sees every added or
        /// removed entry.
        /// </summary>
        [Parameter] public List<ArticulosClasificacionDto> lstArticulosClasificaDto { get; set; } = new();
        [Parameter] public EventCallback<Articulos> ArticuloChanged { get; set; }

        private List<ClasificacionTipo> lstTipoClasificaciones = new();
        private List<Clasificaciones> lstClasificaciones = new();
        private List<Clasificaciones> lstClasificacionesView = new();
        /// <summary>
        /// Null until a type is selected; EstaSeleccionado and ToggleClasificacion dereference it
        /// without a check.
        /// </summary>
        private ClasificacionTipo? TClasifI;

        private string TextoBusquedaTipo = string.Empty;
        private string TextoBusquedaValor = string.Empty;

        // Vistas filtradas (búsqueda)
        private List<ClasificacionTipo> lstTipoClasificacionesView =>
            string.IsNullOrWhiteSpace(TextoBusquedaTipo)
                ? lstTipoClasificaciones
                : lstTipoClasificaciones.Where(x => x.TipoCalsificacion.Contains(TextoBusquedaTipo, StringComparison.OrdinalIgnoreCase)).ToList();

        /// <summary>
        /// Filters the type-narrowed values by case-insensitive substring, so "roj" matches "Rojo".
        /// </summary>
        private List<Clasificaciones> lstClasificacionesFiltradas =>
            string.IsNullOrWhiteSpace(TextoBusquedaValor)
                ? lstClasificacionesView
                : lstClasificacionesView.Where(x => x.Clasificacion.Contains(TextoBusquedaValor, StringComparison.OrdinalIgnoreCase)).ToList();

        protected override async Task OnInitializedAsync()
        {
            try
            {
                lstTipoClasificaciones = await _data.QueryAllExpr<ClasificacionTipo>(x => x.Activo == true);

                // All active values are loaded once and split by type in memory on each selection.
                lstClasificaciones = await _data.QueryAllExpr<Clasificaciones>(x => x.Activo == true);

                // With no active types nothing is selected and TClasifI stays null.
                if (lstTipoClasificaciones.Any())
                {
                    await SeleccionarTipo(lstTipoClasificaciones.First());
                }
            }
            catch (Exception ex)
            {
                await _optView.MessajeErrorTryShow(ex.Message);
            }
        }

        private Task SeleccionarTipo(ClasificacionTipo tipo)
        {
            TClasifI = tipo;
            // For a type with id 3, only values whose TipoClasificacionId is 3 are shown.
            lstClasificacionesView = lstClasificaciones
                .Where(x => x.TipoClasificacionId == tipo.TipoClasificacionId)
                .ToList();

            StateHasChanged();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Matches on type and value names rather than ids.
        /// </summary>
        private bool EstaSeleccionado(Clasificaciones clasificacion) =>
            lstArticulosClasificaDto.Any(x =>
                x.TipoCalsificacion == TClasifI!.TipoCalsificacion &&
                x.Clasificacion == clasificacion.Clasificacion);

        private void ToggleClasificacion(Clasificaciones clasificacion, bool marcado)
        {
            if (marcado)
            {
                // Evitar duplicados por tipo: mantener solo la más reciente de este tipo
                lstArticulosClasificaDto.RemoveAll(x => x.TipoClasificacionId == clasificacion.TipoClasificacionId);

                lstArticulosClasificaDto.Add(new ArticulosClasificacionDto
                {
                    ArticuloId = Articulo.ArticuloId,
                    TipoClasificacionId = clasificacion.TipoClasificacionId,
                    ClasificacionId = clasificacion.ClasificacionId,
                    TipoCalsificacion = TClasifI!.TipoCalsificacion,
                    Clasificacion = clasificacion.Clasificacion,
                    ReferenciaNum = clasificacion.ReferenciaNum,
                    Activo = true
                });
            }
            else
            {
                // Unchecking removes only this exact value and leaves other types untouched.
                lstArticulosClasificaDto.RemoveAll(x =>
                    x.TipoClasificacionId == clasificacion.TipoClasificacionId &&
                    x.ClasificacionId == clasificacion.ClasificacionId);
            }
        }

        private void EliminarSeleccionada(ArticulosClasificacionDto item)
        {
            // Removes only the first entry equal to the given item.
            lstArticulosClasificaDto.Remove(item);
        }
    }
}
