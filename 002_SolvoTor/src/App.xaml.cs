/*
 * Creates the application and makes a new MainPage its root page.
 */
namespace SolvoTor
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            this.MainPage = new MainPage();
        }
    }
}
