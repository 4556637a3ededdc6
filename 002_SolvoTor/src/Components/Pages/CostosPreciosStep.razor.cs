/*
 * Step of the article editor that edits cost, tax, margin and sale price through the calculator
 * dialog, and adds unit presentations. Each edit asks for one value with Pedir. Aplicar then
 * derives and checks the remaining values through CalculosArticulo, and writes all four into
 * Articulo only when the checks pass, raising ArticuloChanged afterwards. Editing the price
 * derives the margin, while editing cost, tax or margin derives the price from the margin. New
 * presentations are appended directly to the Presentaciones list shared with the parent, priced
 * from the article's current cost and price.
 */
using CoreEntity.Inventario.Entity;
using CoreEntity.Inventario.Views;
using SolvoTor.Helpers;
using Microsoft.AspNetCore.Components;
using Tools;

namespace SolvoTor.Components.Pages
{
    public partial class CostosPreciosStep : ComponentBase
    {
        [Inject] private OptionsView _optView { get; set; }

        [Parameter] public Articulos Articulo { get; set; } = new();
        [Parameter] public EventCallback<Articulos> ArticuloChanged { get; set; }
        [Parameter] public List<Umd> UnidadesMedidaLst { get; set; } = new();
        /// <summary>
        /// Changed in place, so the parent saves the same list.
        /// </summary>
        [Parameter] public List<ArticulosUmdView> Presentaciones { get; set; } = new();

        /// <summary>
        /// UmdId chosen for the next presentation. A value of 0, or an id that is not in
        /// UnidadesMedidaLst, makes AgregarPresentacion do nothing.
        /// </summary>
        private int umdNueva;
        /// <summary>
        /// Factor for the next presentation. It starts at 1 and must stay above 0 to be accepted.
        /// </summary>
        private decimal factorNuevo = 1;

        /// <summary>
        /// Opens the calculator; null when it is cancelled or the value stays the same.
        /// </summary>
        private async Task<decimal?> Pedir(string titulo, decimal valor)
        {
            var result = await _optView.CalculatorShow(new CalculatorResponse { Titulo = titulo, Valor = valor });
            // Because the result is compared with the starting value, any dialog result equal to
            // it leads to no recalculation and no save.
            return result.Valor != valor ? result.Valor : null;
        }

        private async Task EditarCosto()
        {
            // The pattern match skips the null case. The price is passed as null, so Aplicar
            // derives it from the current margin.
            if (await Pedir("Costo", Articulo.CostoUltimo) is decimal costo)
                await Aplicar(costo, Articulo.Impuesto, Articulo.Margen, null);
        }

        private async Task EditarImpuesto()
        {
            if (await Pedir("Impuesto %", Articulo.Impuesto) is decimal impuesto)
                await Aplicar(Articulo.CostoUltimo, impuesto, Articulo.Margen, null);
        }

        /// <summary>
        /// A new margin gives the price.
        /// </summary>
        private async Task EditarMargen()
        {
            if (await Pedir("Margen %", Articulo.Margen) is decimal margen)
                await Aplicar(Articulo.CostoUltimo, Articulo.Impuesto, margen, null);
        }

        /// <summary>
        /// A new price gives the margin.
        /// </summary>
        private async Task EditarPrecio()
        {
            // A null result returns at once and leaves the article untouched.
            if (await Pedir("Precio de venta", Articulo.PrecioVenta) is not decimal precio)
                return;
            try
            {
                // If this throws InvalidOperationException, the catch below shows its message and
                // nothing is stored.
                var margen = CalculosArticulo.CalcularMargenDesdePrecioVenta(Articulo.CostoUltimo, precio, Articulo.Impuesto);
                // The entered price is passed on, so Aplicar keeps it instead of recomputing it
                // from the derived margin.
                await Aplicar(Articulo.CostoUltimo, Articulo.Impuesto, margen, precio);
            }
            catch (InvalidOperationException ex)
            {
                await _optView.MessajeErrorTryShow(ex.Message);
            }
        }

        /// <summary>
        /// Stores the four values only when the margin and the price pass their rules; with no
        /// price, the price comes from the margin.
        /// </summary>
        private async Task Aplicar(decimal costo, decimal impuesto, decimal margen, decimal? precio)
        {
            // The margin is checked first against Articulo.MargenMinimo. Only when it passes is
            // the price derived and then checked against the cost, so a bad margin reports the
            // margin message alone.
            var (valido, mensaje) = CalculosArticulo.ValidarMargen(margen, Articulo.MargenMinimo);
            if (valido)
            {
                // ??= keeps a price already supplied by EditarPrecio and computes one only for
                // cost, tax or margin edits.
                precio ??= CalculosArticulo.CalcularPrecioVentaDesdeMargen(costo, margen, impuesto);
                (valido, mensaje) = CalculosArticulo.ValidarPrecioContraCosto(precio.Value, costo);
            }
            // Failing either rule leaves every field of Articulo as it was.
            if (!valido)
            {
                await _optView.MessajeErrorTryShow(mensaje);
                return;
            }
            // All four fields are assigned only after both checks pass, so the article never holds
            // a partly updated set of values.
            Articulo.CostoUltimo = costo;
            Articulo.Impuesto = impuesto;
            Articulo.Margen = margen;
            Articulo.PrecioVenta = precio.Value;
            // The callback passes back the same object that was just changed.
            await ArticuloChanged.InvokeAsync(Articulo);
        }

        private void AgregarPresentacion()
        {
            var umd = UnidadesMedidaLst.FirstOrDefault(u => u.UmdId == umdNueva);
            // A factor of 0 or less, or an unknown unit, adds nothing and shows no message.
            if (umd == null || factorNuevo <= 0)
                return;
            // The prices are copied when the row is added, and later edits to cost or price do not
            // update rows already added. For example, factor 6 with cost 8 and price 10 gives
            // CostoTotal 48 and PrecioVenta 60.
            Presentaciones.Add(new ArticulosUmdView
            {
                ArticuloId = Articulo.ArticuloId,
                UmdId = umd.UmdId,
                UmdConv = umd.UmdName,
                Factor = factorNuevo,
                CostoTotal = Articulo.CostoUltimo * factorNuevo,
                PrecioVenta = Articulo.PrecioVenta * factorNuevo
            });
        }
    }
}
