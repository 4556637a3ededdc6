/*
 * Android launcher activity. It starts with the MAUI splash theme and applies
 * KeyboardResizeWorkaround after base setup.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using SolvoTor.Platforms.Android;

namespace SolvoTor
{
    /// <summary>
    /// Handling these configuration changes keeps Android from recreating the activity on rotation,
    /// resize or UI-mode switches. AdjustResize shrinks the window when the soft keyboard opens.
    /// </summary>
    [Activity(Theme = "@style/Maui.SplashTheme",
              MainLauncher = true,
              ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode
                                   | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density,
              WindowSoftInputMode = SoftInput.AdjustResize)]
    public class MainActivity : MauiAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            KeyboardResizeWorkaround.Apply(this);
        }
    }
}
