/*
 * Shows an article's image and lets the user tap it to open a bottom-sheet modal where they can
 * take a photo with the camera or pick one from the gallery. The picked photo is resized and
 * re-encoded through MediaPicker and a helper, then kept as JPEG bytes with a data-URI preview.
 * "Usar esta imagen" hands the article, bytes and content type to the parent through
 * OnImagenSeleccionada. The component never stores the image itself. Private fields hold the modal
 * state between renders, and AbrirModalImagen clears them each time the modal opens.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SolvoTor.Components.Pages
{
    public class  ModalActualizarImagen : ComponentBase
    {
        /// <summary>
        /// Article whose image is being replaced. It is only read for its short name and passed
        /// back unchanged in the callback arguments.
        /// </summary>
        [Parameter] public CoreEntity.Inventario.SotoredProc.ArticulosQuery Articulo { get; set; }
        [Parameter] public string ImagenUrl { get; set; }
        /// <summary>
        /// Parent handler that receives the confirmed image. Saving or uploading it is left to the
        /// parent.
        /// </summary>
        [Parameter] public EventCallback<ImagenSeleccionadaArgs> OnImagenSeleccionada { get; set; }
        private bool mostrarModalImagen = false;
        private string previewBase64 = null;
        private string mensajeError = null;
        /// <summary>
        /// Set only by CargarPreview and cleared only when the modal opens. A non-null value is
        /// what shows the confirm button.
        /// </summary>
        private byte[] imagenBytesSeleccionada = null;
        private string contentTypeSeleccionado = null;

        /// <summary>
        /// Emitted at sequence 0 on every render, whether or not the modal is open, so the modal
        /// classes are defined before the overlay first appears.
        /// </summary>
        private const string EstilosModal = "<style>\r\n    .modal-overlay {\r\n        position: fixed;\r\n        inset: 0;\r\n        background: rgba(0,0,0,0.5);\r\n        display: flex;\r\n        align-items: flex-end;\r\n        justify-content: center;\r\n        z-index: 1000;\r\n    }\r\n\r\n    .modal-imagen {\r\n        background: var(--surface);\r\n        width: 100%;\r\n        max-width: 480px;\r\n        border-radius: 18px 18px 0 0;\r\n        padding: 20px;\r\n        display: flex;\r\n        flex-direction: column;\r\n        gap: 10px;\r\n    }\r\n\r\n    .modal-imagen-titulo {\r\n        font-weight: 700;\r\n        font-size: 17px;\r\n        color: var(--ink);\r\n        margin: 0 0 6px;\r\n    }\r\n\r\n    .btn-modal-opcion {\r\n        display: flex;\r\n        align-items: center;\r\n        gap: 10px;\r\n        padding: 14px 16px;\r\n        border: 1px solid var(--line);\r\n        border-radius: 10px;\r\n        background: var(--surface);\r\n        font-size: 15px;\r\n        color: var(--ink);\r\n        cursor: pointer;\r\n    }\r\n\r\n    .btn-modal-cancelar {\r\n        padding: 14px;\r\n        border: none;\r\n        border-radius: 10px;\r\n        background: var(--canvas);\r\n        color: var(--ink-soft);\r\n        font-weight: 600;\r\n        cursor: pointer;\r\n        margin-top: 6px;\r\n    }\r\n    .modal-imagen-preview {\r\n        width: 100%;\r\n        aspect-ratio: 1 / 1;\r\n        border-radius: 12px;\r\n        overflow: hidden;\r\n        background-color: var(--canvas);\r\n        border: 1px solid var(--line);\r\n    }\r\n\r\n        .modal-imagen-preview img {\r\n            width: 100%;\r\n            height: 100%;\r\n            object-fit: cover;\r\n        }\r\n\r\n    .btn-modal-confirmar {\r\n        padding: 14px;\r\n        border: none;\r\n        border-radius: 10px;\r\n        background-color: var(--accent);\r\n        color: #ffffff;\r\n        font-weight: 600;\r\n        cursor: pointer;\r\n    }\r\n\r\n    .modal-imagen-error {\r\n        color: var(--danger);\r\n        font-size: 13px;\r\n        text-align: center;\r\n        margin: 4px 0;\r\n    }\r\n</style>\r\n\r\n";

        /// <summary>
        /// Payload for OnImagenSeleccionada. ContentType is always "image/jpeg" when raised from
        /// ConfirmarImagen, because CargarPreview sets no other value.
        /// </summary>
        public class ImagenSeleccionadaArgs
        {
            public CoreEntity.Inventario.SotoredProc.ArticulosQuery Articulo { get; set; }
            public byte[]? ImagenBytes { get; set; }
            public string? ContentType { get; set; }
        }
        [Inject] private SolvoTor.Helpers.OptionsView _optView { get; set; }
        [Inject] private Microsoft.JSInterop.IJSRuntime _js { get; set; }
        [Inject] private CoreDataAcces.DataAcces.IGenericDataAcces _data { get; set; } = default!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed per call site so Blazor can diff renders. DibujarModal
            // continues the numbering from 6 to keep them unique and increasing across both
            // methods.
            builder.AddMarkupContent(0, EstilosModal);

            builder.OpenElement(1, "img");
            builder.AddAttribute(2, "src", ImagenUrl);
            builder.AddAttribute(3, "alt", Articulo?.NombreCorto);
            builder.AddAttribute(4, "style", "cursor:pointer;");
            builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AbrirModalImagen));
            builder.CloseElement();

            if (mostrarModalImagen)
                DibujarModal(builder);
        }

        private void DibujarModal(RenderTreeBuilder builder)
        {
            // Clicking the dark backdrop closes the modal through the same handler as the Cancel
            // button.
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "modal-overlay");
            builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CerrarModalImagen));

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "modal-imagen");
            // Stops clicks inside the panel from bubbling to the overlay. Without it, any tap on a
            // button or the preview would also close the modal.
            builder.AddEventStopPropagationAttribute(11, "onclick", true);

            builder.OpenElement(12, "h6");
            builder.AddAttribute(13, "class", "modal-imagen-titulo");
            builder.AddMarkupContent(14, "Actualizar imagen — ");
            builder.AddContent(15, Articulo?.NombreCorto);
            builder.CloseElement();

            // Renders the preview only after a successful load. previewBase64 and
            // imagenBytesSeleccionada are assigned together in CargarPreview.
            if (!string.IsNullOrWhiteSpace(previewBase64))
            {
                builder.OpenElement(16, "div");
                builder.AddAttribute(17, "class", "modal-imagen-preview");
                builder.OpenElement(18, "img");
                builder.AddAttribute(19, "src", previewBase64);
                builder.AddAttribute(20, "alt", "Vista previa");
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(21, "button");
            builder.AddAttribute(22, "class", "btn-modal-opcion");
            builder.AddAttribute(23, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, TomarFoto));
            builder.AddMarkupContent(24, "<i class=\"bi bi-camera\"></i> Tomar foto\r\n            ");
            builder.CloseElement();

            builder.AddMarkupContent(25, "\r\n\r\n            ");

            builder.OpenElement(26, "button");
            builder.AddAttribute(27, "class", "btn-modal-opcion");
            builder.AddAttribute(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SeleccionarDeGaleria));
            builder.AddMarkupContent(29, "<i class=\"bi bi-images\"></i> Seleccionar de galería\r\n            ");
            builder.CloseElement();

            // Errors from the camera check, capture, pick or resize are shown here. The error does
            // not hide the preview or confirm button of an earlier successful pick.
            if (!string.IsNullOrWhiteSpace(mensajeError))
            {
                builder.OpenElement(30, "p");
                builder.AddAttribute(31, "class", "modal-imagen-error");
                builder.AddContent(32, mensajeError);
                builder.CloseElement();
            }

            if (imagenBytesSeleccionada != null)
            {
                builder.OpenElement(33, "button");
                builder.AddAttribute(34, "class", "btn-modal-confirmar");
                builder.AddAttribute(35, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ConfirmarImagen));
                builder.AddMarkupContent(36, "<i class=\"bi bi-check-circle\"></i> Usar esta imagen\r\n                ");
                builder.CloseElement();
            }

            builder.OpenElement(37, "button");
            builder.AddAttribute(38, "class", "btn-modal-cancelar");
            builder.AddAttribute(39, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CerrarModalImagen));
            builder.AddContent(40, "Cancelar");
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Resets preview, error and bytes so a reopened modal never offers a photo chosen in an
        /// earlier session. contentTypeSeleccionado is left as is, since only CargarPreview writes
        /// it.
        /// </summary>
        private void AbrirModalImagen()
        {
            previewBase64 = null;
            mensajeError = null;
            imagenBytesSeleccionada = null;
            mostrarModalImagen = true;
        }
        /// <summary>
        /// Only hides the modal. The selection stays in memory until the next open clears it.
        /// </summary>
        private void CerrarModalImagen()
        {
            mostrarModalImagen = false;
        }

        /// <summary>
        /// Clears the old error first, so a successful capture does not keep showing an earlier
        /// failure message.
        /// </summary>
        private async Task TomarFoto()
        {
            mensajeError = null;
            try
            {
                // Only the camera path checks for support. Gallery picking calls PickPhotoAsync
                // directly.
                if (!MediaPicker.Default.IsCaptureSupported)
                {
                    mensajeError = "Este dispositivo no soporta captura de cámara.";
                    return;
                }
                var foto = await MediaPicker.Default.CapturePhotoAsync();
                // A null result means the user backed out of the camera, so the current preview
                // stays and no error is shown.
                if (foto != null)
                    await CargarPreview(foto);
            }
            catch (Exception ex)
            {
                mensajeError = $"Error al tomar foto: {ex.Message}";
            }
            // Requests a re-render so the new preview or error message appears once the awaited
            // picker work is done.
            StateHasChanged();
        }

        private async Task SeleccionarDeGaleria()
        {
            mensajeError = null;
            try
            {
                // A failure anywhere in picking or resizing lands in the catch, and the fields
                // from any earlier successful pick are kept.
                var foto = await MediaPicker.Default.PickPhotoAsync();
                if (foto != null)
                    await CargarPreview(foto);
            }
            catch (Exception ex)
            {
                mensajeError = $"Error al seleccionar imagen: {ex.Message}";
            }
            StateHasChanged();
        }

        /// <summary>
        /// The stream is disposed at the end of the method. The fields are assigned only after the
        /// resize completes, so a throwing resize leaves the previous selection untouched.
        /// </summary>
        private async Task CargarPreview(FileResult foto)
        {
            using var stream = await foto.OpenReadAsync();
            // Every picked or captured photo is re-encoded here at quality 85 as a 200x200 square,
            // so the bytes kept are no longer the original file.
            imagenBytesSeleccionada = await SolvoTor.Helpers.ImagesOptions
                .RedimensionarImagenAsync(stream, tamañoDeseado: 200, calidad: 85);
            contentTypeSeleccionado = "image/jpeg";
            // Builds a data URI the img tag can show without a server round trip. Base64 grows the
            // size by a third, so 30,000 bytes become 40,000 characters.
            previewBase64 = $"data:{contentTypeSeleccionado};base64,{Convert.ToBase64String(imagenBytesSeleccionada)}";
        }

        private async Task ConfirmarImagen()
        {
            // Guard for a click that arrives when no image has been loaded, since the button is
            // only rendered when bytes exist.
            if (imagenBytesSeleccionada == null) return;
            await OnImagenSeleccionada.InvokeAsync(new ImagenSeleccionadaArgs
            {
                Articulo = Articulo,
                ImagenBytes = imagenBytesSeleccionada,
                ContentType = contentTypeSeleccionado,
            });
            // The modal closes only after the parent's handler finishes. If the handler throws,
            // this line is not reached and the modal stays open with the selection intact.
            mostrarModalImagen = false;
        }
    }
}
