/*
 * Step of the article editor for general data. It loads the active groups once when it starts, and
 * passes each change to Articulo to the parent through ArticuloChanged. The units of measure come
 * from the parent.
 */
using CoreDataAcces.DataAcces;
using CoreEntity.Inventario.Entity;
using SolvoTor.Helpers;
using Microsoft.AspNetCore.Components;

namespace SolvoTor.Components.Pages
{
    public partial class DatosGeneralesStep : ComponentBase
    {
        [Inject] private OptionsView _optView { get; set; }
        [Inject] private IGenericDataAcces _data { get; set; }

        /// <summary>
        /// Edited in place; every change is also raised through ArticuloChanged.
        /// </summary>
        [Parameter] public Articulos Articulo { get; set; } = new();
        [Parameter] public EventCallback<Articulos> ArticuloChanged { get; set; }
        [Parameter] public List<Umd> UnidadesMedidaLst { get; set; } = new();

        private List<Grupos> lstGrupos = new();

        protected override async Task OnInitializedAsync()
        {
            try
            {
                // If the load fails, the error is shown and lstGrupos stays as the empty list it
                // was created with, so the group choice offers nothing.
                lstGrupos = await _data.QueryAllExpr<Grupos>(x => x.Activo == true);
            }
            catch (Exception ex)
            {
                await _optView.MessajeErrorTryShow(ex.Message);
            }
        }

        private Task Notificar() => ArticuloChanged.InvokeAsync(Articulo);
    }
}
