/*
 * Shrinks the activity's first content child to the visible window height while the keyboard
 * covers much of the screen, and restores full height otherwise. Apply registers a listener on
 * that child, and each global layout compares the visible frame with the root height and resizes
 * through FrameLayout parameters.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace SolvoTor.Platforms.Android;

public static class KeyboardResizeWorkaround
{
    public static void Apply(Activity activity)
    {
        var content = activity.FindViewById(global::Android.Resource.Id.Content) as ViewGroup;
        // Without a content frame or child nothing is registered.
        if (content is null) return;

        var rootView = content.GetChildAt(0);
        if (rootView is null) return;

        rootView.ViewTreeObserver?.AddOnGlobalLayoutListener(
            new GlobalLayoutListener(rootView));
    }

    private class GlobalLayoutListener : Java.Lang.Object, ViewTreeObserver.IOnGlobalLayoutListener
    {
        private readonly View _rootView;
        /// <summary>
        /// Starts at zero, so the first layout pass is always handled.
        /// </summary>
        private int _usableHeightPrevious;

        public GlobalLayoutListener(View rootView) => _rootView = rootView;

        public void OnGlobalLayout()
        {
            var r = new global::Android.Graphics.Rect();
            _rootView.GetWindowVisibleDisplayFrame(r);

            var usableHeight = r.Height();
            // RequestLayout fires another global layout, and this early return stops the repeat.
            if (usableHeight == _usableHeightPrevious) return;

            var layoutParams = _rootView.LayoutParameters as FrameLayout.LayoutParams;
            if (layoutParams is null) return;

            var rootViewHeight = _rootView.RootView!.Height;
            var heightDifference = rootViewHeight - usableHeight;

            // Root 2000, visible 1200: difference 800 exceeds 300, so height becomes 1200.
            if (heightDifference > rootViewHeight * 0.15)
            {
                // Teclado abierto — reducir el alto al área visible
                layoutParams.Height = usableHeight;
            }
            else
            {
                // Teclado cerrado — restaurar altura completa
                layoutParams.Height = rootViewHeight;
            }

            _rootView.RequestLayout();
            _usableHeightPrevious = usableHeight;
        }
    }
}
