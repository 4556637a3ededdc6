using Microsoft.AspNetCore.Components;
using SolvoTor.Helpers;

namespace SolvoTor.Components.Pages
{
    public partial class Login : ComponentBase
    {
        [Inject] private NavigationManager Navigation { get; set; } = default!;
        [Inject] private OptionsView _optView { get; set; } = default!;

        private string codigoAcceso = string.Empty;
        private string clave = string.Empty;

        /// <summary>
        /// On success the user is kept in ExecDb.UserInit and the menu opens; ERR-404, ERR-401 and
        /// ERR-402 are shown as they come.
        /// </summary>
        private async Task Ingresar()
        {
            try
            {
                ExecDb.UserInit = await VerifycateAccesCodePassKeyServices.UserLogIn(codigoAcceso, clave);
                Navigation.NavigateTo("/menu");
            }
            catch (Exception ex)
            {
                await _optView.MessajeErrorTryShow(ex.Message);
            }
        }
    }
}
