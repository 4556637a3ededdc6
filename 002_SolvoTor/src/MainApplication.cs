/*
 * Android application class. Its handle constructor lets the runtime create it, and CreateMauiApp
 * passes setup to MauiProgram.
 */
using Android.App;
using Android.Runtime;

namespace SolvoTor
{
    [Application]
    public class MainApplication : MauiApplication
    {
        public MainApplication(IntPtr handle, JniHandleOwnership ownership)
            : base(handle, ownership)
        {
        }

        protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
    }
}
