/*
 * Extension methods that hide or show an activity's soft keyboard. Each posts its work to a new
 * Handler on the calling thread's looper, so the focused view is looked up when the posted action
 * runs, not when the method is called.
 */
namespace com.QuadaBex.Utils
{
    using Android.App;
    using Android.Content;
    using Android.OS;
    using Android.Views;
    using Android.Views.InputMethods;

    public static class ActivityExtensions
    {
        public static void HideSoftKeyboard(this Activity activity)
        {
            new Handler().Post(() =>
            {
                var view = activity.CurrentFocus;
                if (view != null)
                {
                    ((InputMethodManager)activity.GetSystemService(Context.InputMethodService)).HideSoftInputFromWindow(view.WindowToken, 0);
                }
            });
        }
        /// <summary>
        /// The view defaults to the current focus at run time. If it already has focus, it is
        /// cleared and requested again before ShowSoftInput, and the default delay is 200 ms.
        /// </summary>
        public static void ShowSoftKeyboard(this Activity activity, View view = null, int delay = 200)
        {
            new Handler().PostDelayed(() =>
            {
                view = view ?? activity.CurrentFocus;
                if (view != null)
                {
                    if (view.HasFocus)
                    {
                        view.ClearFocus();
                    }
                    view.RequestFocus();
                    ((InputMethodManager)activity.GetSystemService(Context.InputMethodService)).ShowSoftInput(view, 0);
                }
            }, delay);
        }
    }
}
