/*
 * Tests two helpers that need no server: the CalculosArticulo price, margin and validation rules,
 * and the resizing in ImagesOptions. The expected values are fixed numbers, so a change to a
 * formula or a message shows up here first.
 */
using SkiaSharp;
using SolvoTor.Helpers;

namespace Tests;

public class CalculosArticuloTests
{
    [Fact]
    public void Precio_y_margen_se_calculan_uno_del_otro()
    {
        // A cost of 80 with a 20 margin and 16 tax gives 116. 116 is 100 plus 16% tax, and 100 is
        // the price at which a cost of 80 leaves 20% of that price as margin. The next line
        // expects the reverse function to go from 116 back to 20.
        Assert.Equal(116.00m, CalculosArticulo.CalcularPrecioVentaDesdeMargen(80, 20, 16));
        Assert.Equal(20.00m, CalculosArticulo.CalcularMargenDesdePrecioVenta(80, 116, 16));
        // A sale price of 0 must throw, not return a margin, and the test pins the exact message.
        var error = Assert.Throws<InvalidOperationException>(() => CalculosArticulo.CalcularMargenDesdePrecioVenta(80, 0, 16));
        Assert.Equal("No se pudo calcular el subtotal (verifique el impuesto)", error.Message);
    }

    [Fact]
    public void Reglas_de_margen_y_precio()
    {
        Assert.Equal((false, "El margen debe ser mayor a 0"), CalculosArticulo.ValidarMargen(0, 10));
        // A margin of 5 against a second argument of 10 fails, while 10 against 10 passes a few
        // lines below, so a margin equal to the second argument is accepted.
        Assert.False(CalculosArticulo.ValidarMargen(5, 10).Valido);
        Assert.StartsWith("Margen inválido", CalculosArticulo.ValidarMargen(5, 10).MensajeError);
        Assert.Equal((false, "El margen no puede ser mayor o igual a 100"), CalculosArticulo.ValidarMargen(100, 10));
        Assert.Equal((true, null), CalculosArticulo.ValidarMargen(10, 10));
        // A price equal to the cost is valid, and one cent below it is not.
        Assert.True(CalculosArticulo.ValidarPrecioContraCosto(50, 50).Valido);
        Assert.False(CalculosArticulo.ValidarPrecioContraCosto(49.99m, 50).Valido);
    }
}

public class ImagesOptionsTests
{
    [Fact]
    public async Task Redimensionar_recorta_el_centro_en_un_cuadrado_JPEG()
    {
        // The bitmap is 400x300: red, with a lime band from x 50 to 350. That band is exactly the
        // centred 300x300 square, so a centre crop has no red at all.
        using var original = new SKBitmap(400, 300);
        using (var canvas = new SKCanvas(original))
        {
            canvas.Clear(SKColors.Red);
            canvas.DrawRect(new SKRect(50, 0, 350, 300), new SKPaint { Color = SKColors.Lime });
        }
        using var png = SKImage.FromBitmap(original).Encode(SKEncodedImageFormat.Png, 100);

        var bytes = await ImagesOptions.RedimensionarImagenAsync(new MemoryStream(png.ToArray()), 200);

        using var codec = SKCodec.Create(new MemoryStream(bytes));
        // The output is JPEG even though the input was PNG.
        Assert.Equal(SKEncodedImageFormat.Jpeg, codec.EncodedFormat);
        using var resultado = SKBitmap.Decode(bytes);
        Assert.Equal((200, 200), (resultado.Width, resultado.Height));
        // These are a corner and two edge midpoints of the 200x200 result. Red from the sides
        // would fail them. The thresholds leave room for JPEG artefacts.
        foreach (var (x, y) in new[] { (1, 1), (198, 100), (100, 198) })
            Assert.True(resultado.GetPixel(x, y).Green > 200 && resultado.GetPixel(x, y).Red < 60);
    }

    [Fact]
    public async Task Redimensionar_rechaza_lo_que_no_es_imagen()
    {
        // xUnit's ThrowsAsync matches the exact type, so the helper must throw a plain Exception
        // for three bytes that are not an image.
        var error = await Assert.ThrowsAsync<Exception>(() => ImagesOptions.RedimensionarImagenAsync(new MemoryStream([1, 2, 3]), 200));
        Assert.Equal("No se pudo decodificar la imagen", error.Message);
    }
}
