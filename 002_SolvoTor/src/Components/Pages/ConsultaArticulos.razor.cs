/*
 * Shows an article's details, either from a typed code or from an article picked in the search
 * view. Both paths go through CargarDetalleArticulo. It replaces the current article and code,
 * then loads that article's presentations by ArticuloId, its classifications by criteria, and its
 * product image. The image is downloaded from Settings.ErpWebApiUrl and kept as a base64 PNG data
 * URL. If the download fails, the image is left null. After a successful upload, the image is
 * fetched again.
 */
namespace SolvoTor.Components.Pages;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using CoreDataAcces.DataAcces;
using CoreDataAcces.Helpers;
using CoreEntity.Inventario.Entity;
using CoreEntity.Inventario.SotoredProc;
using CoreEntity.Inventario.Views;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using SolvoTor.Helpers;

public partial class ConsultaArticulos : ComponentBase
{
    /// <summary>
    /// Set true by AbrirBusqueda and back to false as soon as an article is chosen in the search.
    /// </summary>
    private bool mostrarBusqueda = false;
    [Inject]
    private OptionsView _optView { get; set; }
    [Inject] private IJSRuntime _js { get; set; }
    [Inject] private IGenericDataAcces _data { get; set; }

    private string codigoArticulo = string.Empty;
    private ArticulosQuery articuloEncontrado = new();
    private List<ArticulosUmdView> presentaciones = new();
    private List<ArticulosClasificacionDto> clasificaciones = new();

    private string? urlImagenProducto;


    /// <summary>
    /// async void because it is bound directly to the button click, so a failed query is shown here
    /// as an error message.
    /// </summary>
    private async void ConsultarArticulo()
    {
        // A blank or whitespace code returns quietly, with no query and no message.
        if (string.IsNullOrWhiteSpace(codigoArticulo))
        {
            return;
        }

        try
        {
            var expresiones = ExprCrit.ObtenerValoresComoStrings(new ArticulosOptionsQuery
            {
                CodProdtName = "CodProdt",
                CodigosProdt = codigoArticulo
            });

            var resultado = await _data.QueryAllCrit<ArticulosQuery>(expresiones);

            // When nothing matches, a blank ArticulosQuery is loaded, so details from a previous
            // search are replaced instead of left on screen.
            var Item = resultado?.FirstOrDefault() ?? new ArticulosQuery();

            await CargarDetalleArticulo(Item);
        }
        catch (Exception ex)
        {
            await _optView.MessajeErrorTryShow(ex.Message);
        }
    }

    private async Task OnArticuloSeleccionadoDesdeBusqueda(ArticulosQuery articulo)
    {
        // The search is hidden before loading, so it closes even if loading the detail fails.
        mostrarBusqueda = false;

        if (string.IsNullOrWhiteSpace(articulo.ImageName))
        {
            // Sin imagen: usar el nombre de la imagen por defecto.
            articulo.ImageName = "0.png";
        }

        try
        {
            await CargarDetalleArticulo(articulo);
        }
        catch (Exception ex)
        {
            await _optView.MessajeErrorTryShow(ex.Message);
        }
    }

    private async Task CargarDetalleArticulo(ArticulosQuery articulo)
    {
        articuloEncontrado = articulo;
        codigoArticulo = articulo.CodProdt;

        // The lambda reads articuloEncontrado, so the assignment above must come first.
        presentaciones = await _data.QueryAllExpr<ArticulosUmdView>(x => x.ArticuloId == articuloEncontrado.ArticuloId);

        clasificaciones = await _data.QueryAllCrit<ArticulosClasificacionDto>(
            CoreDataAcces.Helpers.ExprCrit.ToList(articuloEncontrado.ArticuloId));

        // Si ImageName llega vacío, CargarImagenProducto limpia la URL.
        await CargarImagenProducto(articulo.ImageName);
        StateHasChanged();
    }

    private void AbrirBusqueda()
    {
        mostrarBusqueda = true;
    }

    private async Task CargarImagenProducto(string? nombreArchivo)
    {
        if (string.IsNullOrWhiteSpace(nombreArchivo))
        {
            urlImagenProducto = null;
            return;
        }

        // A new client is created for each image request and disposed when the method ends.
        using var client = new HttpClient();
        var url = $"{Settings.ErpWebApiUrl}imagenes/productos/{nombreArchivo}";

        try
        {
            using var response = await client.GetAsync(url);
            if (!response.IsSuccessStatusCode)
            {
                urlImagenProducto = null;
                return;
            }

            var bytes = await response.Content.ReadAsByteArrayAsync();
            // The data URL is always labelled PNG, whatever type the response carries.
            urlImagenProducto = $"data:image/png;base64,{Convert.ToBase64String(bytes)}";
        }
        catch (HttpRequestException)
        {
            urlImagenProducto = null;
        }
        catch (TaskCanceledException)
        {
            urlImagenProducto = null;
        }
    }
    private async Task ManejarImagenSeleccionada(ModalActualizarImagen.ImagenSeleccionadaArgs args)
    {
        try
        {
            // The upload uses the article's existing ImageName, so the reload below requests the
            // same file name.
            var exito = await SolvoTor.Helpers.ImagesOptions.SubirImagenProducto(args.ImagenBytes, args.ContentType, args.Articulo.ImageName);

            if (exito)
            {
                // Vuelve a cargar la imagen del producto
                await CargarImagenProducto(args.Articulo.ImageName);
            }
        }
        catch (Exception ex)
        {
            await _optView.MessajeErrorTryShow(ex.Message);
        }

        // This runs after both success and failure, so either the new image or the error state is
        // rendered.
        StateHasChanged(); // Forzar actualización de UI
    }
}
