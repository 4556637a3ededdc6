/*
 * Code-behind for the main content page. It only loads the page's XAML-defined content.
 */
using Microsoft.AspNetCore.Components.WebView;

namespace SolvoTor
{
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();
        }
    }
}
