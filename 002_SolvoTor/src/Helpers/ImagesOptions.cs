/*
 * Uploads product images to the web API and prepares them as square JPEGs.
 * RedimensionarImagenAsync takes a stream, crops its centre square, scales it to the requested
 * side and encodes it. It returns the bytes, which SubirImagenProducto can then post as a
 * multipart form.
 */
using MudBlazor;
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using SkiaSharp;

namespace SolvoTor.Helpers
{
    public class ImagesOptions
    {
        public static async Task<bool> SubirImagenProducto(byte[] imagenBytes, string contentType, string nombreArchivo)
        {
             // The client, form content and stream are all disposed when the method returns.
             using var ms = new MemoryStream(imagenBytes);
                using var client = new HttpClient();
                using var content = new MultipartFormDataContent();

                using var imageContent = new StreamContent(ms);
                // Falls back to image/jpeg when no content type is given, which matches what the
                // resize step produces.
                imageContent.Headers.ContentType =
                new MediaTypeHeaderValue(contentType ?? "image/jpeg");

                // The file name is sent twice: once as the file part's name and once as its own
                // text field.
                content.Add(imageContent, "archivo", nombreArchivo);
                content.Add(new StringContent(nombreArchivo), "nombreArchivo");

                // The API base URL is expected to end with a slash, since the path is joined
                // without one.
                string endpoint = CoreDataAcces.Helpers.Settings.ErpWebApiUrl + "api/imagenes/productos/";

                HttpResponseMessage response = await client.PostAsync(endpoint, content);
                string respuesta = await response.Content.ReadAsStringAsync();

                // On a failed status the code and response body go into the exception; success
                // always returns true.
                if (!response.IsSuccessStatusCode)
                    throw new Exception("Código: " + ((int)response.StatusCode).ToString() + "\r\nRespuesta: " + respuesta);

                return true;
        }

        public static async Task<byte[]> RedimensionarImagenAsync(System.IO.Stream stream, int tamañoDeseado, int calidad = 85)
        {
            // Decoding and drawing run on the thread pool, and the stream is read from its current
            // position.
            return await Task.Run(() =>
            {
                using SKBitmap bitmapOriginal =
                    SKBitmap.Decode(stream);

                // Decode returns null for data it cannot read as an image.
                if (bitmapOriginal == null)
                    throw new Exception("No se pudo decodificar la imagen");

                // -----------------------------
                // 1) Calcular recorte cuadrado
                // -----------------------------
                int size = Math.Min(bitmapOriginal.Width, bitmapOriginal.Height);
                // Example: an 800x600 image gives size 600, x 100, y 0, so the crop covers columns
                // 100 to 700.
                int x = (bitmapOriginal.Width - size) / 2;
                int y = (bitmapOriginal.Height - size) / 2;

                SKRectI subsetRect = new SkiaSharp.SKRectI(
                    x,
                    y,
                    x + size,
                    y + size
                );

                using SKBitmap croppedBitmap =
                    new SKBitmap(size, size);

                // ExtractSubset fills croppedBitmap from the original; false means the rectangle
                // could not be taken.
                if (!bitmapOriginal.ExtractSubset(croppedBitmap, subsetRect))
                    throw new Exception("No se pudo extraer el recorte");

                // -----------------------------
                // 2) Redimensionar cuadrado
                // -----------------------------
                using SKBitmap resizedBitmap =
                new SKBitmap(new SKImageInfo(tamañoDeseado, tamañoDeseado));

                using var canvas = new SKCanvas(resizedBitmap);
                // A white background shows through any transparent pixels, because the JPEG output
                // has no alpha channel.
                canvas.Clear(SKColors.White);

                var destRect = new SkiaSharp.SKRect(
                    0,
                    0,
                    tamañoDeseado,
                    tamañoDeseado);

                using SKPaint paint =
                    new SKPaint
                    {
                        IsAntialias = true,
                        IsDither = true
                    };

                // Scales the square crop to tamañoDeseado on each side; since both are square, the
                // image is not distorted.
                canvas.DrawBitmap(croppedBitmap, destRect, paint);



                // -----------------------------
                // 3) Encoding
                // -----------------------------
                using SKImage image =
                    SKImage.FromBitmap(resizedBitmap);

                // JPEG mucho más eficiente para productos
                using SKData data =
                    image.Encode(SKEncodedImageFormat.Jpeg, calidad);

                // calidad (default 85) is the JPEG quality passed to Encode.
                return data.ToArray();

            });
        }


    }
}
