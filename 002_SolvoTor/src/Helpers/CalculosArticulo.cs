/*
 * Converts between cost, profit margin and tax-inclusive sale price, and checks a margin or price
 * against business rules. The margin is a share of the pre-tax price, not a markup on cost, so the
 * two calculation methods are inverses up to two-decimal rounding.
 */
using System;

namespace SolvoTor.Helpers
{
    public static class CalculosArticulo
    {
        /// <summary>
        /// Example: cost 60, margin 40, tax 16 gives subtotal 60 / 0.6 = 100 and tax 16, so the
        /// result is 116.00.
        /// </summary>
        public static decimal CalcularPrecioVentaDesdeMargen(decimal costo, decimal margenPct, decimal impuestoPct)
        {
            // margenPct must stay below 100: at exactly 100 the decimal division throws
            // DivideByZeroException, and above 100 the subtotal turns negative.
            decimal subtotal = costo / (1 - (margenPct / 100m));

            decimal impuesto = subtotal * (impuestoPct / 100m);

            return Math.Round(
                subtotal + impuesto,
                2,
                MidpointRounding.AwayFromZero
            );
        }

        public static decimal CalcularMargenDesdePrecioVenta(
            decimal costo,
            decimal precioVenta,
            decimal impuestoPct)
        {
            // Removes tax from the sale price. Example: 116 at 16% gives 100, then 100 - (60 / 100
            // * 100) = 40 for cost 60.
            decimal subtotal = precioVenta / (1 + (impuestoPct / 100m));

            // Reached when the sale price is zero or negative, or when a tax below -100% makes the
            // divisor negative.
            if (subtotal <= 0)
                throw new InvalidOperationException("No se pudo calcular el subtotal (verifique el impuesto)");

            return Math.Round(
                100m - ((costo / subtotal) * 100m),
                2,
                MidpointRounding.AwayFromZero
            );
        }

        /// <summary>
        /// Valida que el margen cumpla reglas de negocio
        /// </summary>
        public static (bool Valido, string MensajeError) ValidarMargen(
            decimal margen,
            decimal margenMinimo)
        {
            // Checks run in order, so a non-positive margin reports that message even when it is
            // also below the minimum.
            if (margen <= 0)
                return (false, "El margen debe ser mayor a 0");

            if (margen < margenMinimo)
                return (false, $"Margen inválido: no debe ser menor al mínimo permitido ({margenMinimo}%)");

            if (margen >= 100)
                return (false, "El margen no puede ser mayor o igual a 100");

            return (true, null);
        }

        public static (bool Valido, string MensajeError) ValidarPrecioContraCosto(
            decimal precioVenta,
            decimal costo)
        {
            // A price equal to the cost passes.
            if (precioVenta < costo)
                return (
                    false,
                    $"El precio de venta calculado ({precioVenta:N2}) no puede ser menor al costo unitario ({costo:N2})"
                );

            return (true, null);
        }
    }
}
