/*
 * Wraps UI feedback for callers outside components. It shows a browser alert through JS interop, a
 * MudBlazor message box, or a calculator dialog whose result replaces the value passed in. The
 * dialog service and JS runtime are supplied through the constructor.
 */
using MudBlazor;
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using SolvoTor.Components.Shared;
using System.Threading.Tasks;
using Tools;


namespace SolvoTor.Helpers
{
    public class OptionsView
    {
        [Inject] private IDialogService _dialogService { get; set; }
        [Inject] private IJSRuntime _js { get; set; }
        /// <summary>
        /// The constructor sets both services, so the class also works when created directly rather
        /// than injected.
        /// </summary>
        public OptionsView(IDialogService dialogService, IJSRuntime js)
        {
            _dialogService = dialogService;
            _js = js;
        }

        public async Task MessajeErrorTryShow(string msj)
        {
            // Calls the browser's alert function through JS interop.
            await _js.InvokeVoidAsync("alert", msj);
        }

        public async Task MessajeDlgShow(string caption, string msj)
        {
               await _dialogService.ShowMessageBoxAsync(caption, msj, "OK");
        }

        public async Task<CalculatorResponse> CalculatorShow(CalculatorResponse e)
        {
            try
            {
                DialogParameters _parametros = new DialogParameters();
                _parametros.Add("Item", e);

                DialogOptions options = new DialogOptions
                {
                    CloseOnEscapeKey = false,
                    CloseButton = false,
                    FullScreen = false,
                    NoHeader = true,
                    FullWidth = false,
                    MaxWidth = MaxWidth.False
                };

                // Escape and the close button are disabled, so the dialog can only be closed from
                // inside CalculatorView.
                var dialog = await _dialogService.ShowAsync<CalculatorView>("Calculadora", _parametros, options);
                var result = await dialog.Result;

                // A cancelled or null result returns the same CalculatorResponse that was passed
                // in.
                if (result != null && !result.Canceled)
                { 
                    e = (CalculatorResponse)result.Data;
                }
            }
            catch (Exception)
            {
                e = null;
                throw;
            }
            return e;
        }




    }
}
