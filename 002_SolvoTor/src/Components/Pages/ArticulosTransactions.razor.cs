/*
 * Backs a stepped item editor: on start it loads the units of measure and one item, then keeps the
 * item, its presentations and its classifications in fields that the steps edit. CargarArticulo
 * refills those three fields from the data layer, CrearNuevo empties them, and a search toggled by
 * mostrarBusqueda picks another item to load. ActualizarDatos packs the item and both lists as
 * JSON into one transaction sent through Crud, then writes the returned id back so the shown item
 * counts as existing afterwards. Errors and the success note both go through MessajeErrorTryShow.
 */
using CoreDataAcces.DataAcces;
using CoreTools;
using CoreEntity.Inventario.Entity;
using CoreEntity.Inventario.SotoredProc;
using CoreEntity.Inventario.Views;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using MudBlazor;
using SolvoTor.Helpers;

namespace SolvoTor.Components.Pages
{
    public partial class ArticulosTransactions
    {
        
        [Inject]
        OptionsView _optView { get; set; }
        
        [Inject]
        IJSRuntime _js { get; set; }
        
        [Inject]
        IGenericDataAcces? _data { get; set; }

        /// <summary>
        /// Stays true until the first load ends, whether it succeeds or fails.
        /// </summary>
        bool cargando = true;
        private Articulos Articulo = new();
        private List<Umd> UnidadesMedidaLst = [];
        private List<ArticulosUmdView> Presentaciones = [];
        private List<ArticulosClasificacionDto> lstArticulosClasificaDto = [];

        protected override async Task OnInitializedAsync()
        {
            try
            {
                // Units are read before the item; if this query throws, the item load is skipped
                // and only the error is shown.
                UnidadesMedidaLst = await _data.QueryAll<Umd>("*");
                // The editor opens on the item with id 1014 rather than on an empty item.
                await CargarArticulo(1014);
            }
            catch (System.Exception e)
            {
                cargando = false;
                await _optView.MessajeErrorTryShow(e.Message);
            }
        }

        /// <summary>
        /// Loads the item, its presentations and its classifications into the three steps.
        /// </summary>
        private async Task CargarArticulo(int articuloId)
        {
            try
            {
                Articulo = await _data.QueryOneExpr<Articulos>(x => x.ArticuloId == articuloId);
                Presentaciones = await _data.QueryAllExpr<ArticulosUmdView>(x => x.ArticuloId == articuloId);
                // Classifications are queried by criteria: one list holding the item id as text,
                // read from the loaded item rather than from the argument.
                lstArticulosClasificaDto = await _data.QueryAllCrit<ArticulosClasificacionDto>(new object[] { new List<string>() { Articulo.ArticuloId.ToString() } });
                cargando = false;
            }
            catch (System.Exception e)
            {
                cargando = false;
                await _optView.MessajeErrorTryShow(e.Message);
            }
        }

        MudStepper stepper;
        private async Task OnStepChanged(int nuevoIndex)
        {
            // Espera a que el DOM pinte el nuevo step
            await Task.Delay(50);
            // Subir scroll al inicio
            await _js.InvokeVoidAsync("window.scrollTo", 0, 0);
        }
        void Regresar() { }

        /// <summary>
        /// Clears the three steps; the new item has id 0, so it is saved with TipoTrans 0.
        /// </summary>
        void CrearNuevo()
        {
            Articulo = new();
            Presentaciones = [];
            lstArticulosClasificaDto = [];
        }

        bool mostrarBusqueda;
        void EditarExistente() => BuscarArticulo();

        async Task Inactivar()
        {
            // The item is saved at once, so any unsaved edits to the item, presentations and
            // classifications go out with the inactive flag.
            Articulo.Activo = false;
            await ActualizarDatos();
        }

        void BuscarArticulo() => mostrarBusqueda = true;

        private async Task OnArticuloSeleccionado(ArticulosQuery articulo)
        {
            mostrarBusqueda = false;
            await CargarArticulo(articulo.ArticuloId);
        }

        /// <summary>
        /// Drops the unsaved changes: the item shown is loaded again, a new one is cleared.
        /// </summary>
        private async Task Cancelar()
        {
            if (Articulo.ArticuloId == 0)
                CrearNuevo();
            else
                await CargarArticulo(Articulo.ArticuloId);
        }

        private async Task ActualizarDatos()
        {
            try
            {
                if (Articulo == null)
                {
                    await _optView.MessajeErrorTryShow("Posible referencia a objeto Articulo nula");
                    return;
                }
                var tran = new ArticulosTransact(Articulo);

                if(tran is not null)
                {
                    tran.ArticulosUnidadesMedidaJson = Newtonsoft.Json.JsonConvert.SerializeObject(Presentaciones);
                    tran.ArticulosClaificacionJson = Newtonsoft.Json.JsonConvert.SerializeObject(lstArticulosClasificaDto);
                    // Id 0 marks a new item and gives TipoTrans 0, any other id gives 1; the
                    // Update option is passed in both cases.
                    tran.TipoTrans = Articulo.ArticuloId == 0 ? 0 : 1;
                    var res = await _data.Crud<ArticulosTransact>(tran, (int)OptionsQuery.Update, null);

                    if(res is not null)
                    {
                        // Writing back the returned id makes the next save an update: a new item
                        // with id 0 that comes back with 57 is sent next time with 57 and
                        // TipoTrans 1.
                        Articulo.ArticuloId = res.ArticuloId;
                        // The success note uses the same method as the error messages.
                        await _optView.MessajeErrorTryShow("Congratulations");
                    }
                 
                }
            }
            catch (System.Exception ex)
            {
                await _optView.MessajeErrorTryShow(ex.Message);
            }
            
        }
        
    }
}
