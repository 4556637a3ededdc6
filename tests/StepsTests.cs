/*
 * Renders two article-editing steps with bUnit and checks that edits reach the ArticuloChanged
 * callback: a margin typed into the cost step's dialog calculator recomputes the price or is
 * rejected below the minimum, and a name typed in the general-data step is passed on.
 */
using Bunit;
using CoreEntity.Inventario.Entity;
using MudBlazor;
using SolvoTor.Components.Pages;

namespace Tests;

[Collection("Erp")]
public class StepsTests : AppContexto
{
    private IRenderedComponent<MudDialogProvider> dialogos;

    private void Calculadora(IRenderedComponent<CostosPreciosStep> step, string campo, string valor)
    {
        // One dialog provider is rendered lazily and reused, so calling this helper twice in a
        // test does not create a second provider.
        dialogos ??= Render<MudDialogProvider>();
        En(step, () => step.Find(campo).Click());
        // The dialog opens asynchronously, so the input is awaited before it is changed.
        dialogos.WaitForAssertion(() => dialogos.Find(".mud-dialog input"));
        En(dialogos, () => dialogos.Find(".mud-dialog input").Change(valor));
        Boton(dialogos, "Aceptar");
    }

    [Fact]
    public void CostosPrecios_un_margen_nuevo_da_el_precio_y_uno_bajo_el_minimo_se_rechaza()
    {
        // The expected prices fit 80 / (1 − margin) × 1.16: 80 / 0.85 × 1.16 ≈ 109.18, and 80 /
        // 0.80 × 1.16 = 116.00.
        var articulo = new Articulos { CostoUltimo = 80, Impuesto = 16, Margen = 15, MargenMinimo = 10, PrecioVenta = 109.18m };
        Articulos cambiado = null;
        var step = Render<CostosPreciosStep>(p => p.Add(x => x.Articulo, articulo).Add(x => x.ArticuloChanged, a => cambiado = a));

        Calculadora(step, "#margen", "20");
        step.WaitForAssertion(() => Assert.Equal(116.00m, articulo.PrecioVenta));
        Assert.Equal((20m, articulo), (articulo.Margen, cambiado));

        Calculadora(step, "#margen", "5");
        step.WaitForAssertion(() => Assert.Contains("Margen inválido: no debe ser menor al mínimo permitido (10%)", Alertas));
        // The rejected margin of 5 leaves the margin and price from the accepted edit unchanged.
        Assert.Equal((20m, 116.00m), (articulo.Margen, articulo.PrecioVenta));
    }

    [Fact]
    public void DatosGenerales_una_edicion_llega_a_ArticuloChanged()
    {
        var articulo = new Articulos { CodProdt = "A-1", NombreCorto = "Viejo" };
        Articulos cambiado = null;
        var step = Render<DatosGeneralesStep>(p => p.Add(x => x.Articulo, articulo).Add(x => x.ArticuloChanged, a => cambiado = a));

        Escribir(step, ".dg-nombre input", "Nuevo nombre");

        Assert.Equal("Nuevo nombre", cambiado?.NombreCorto);
    }
}
