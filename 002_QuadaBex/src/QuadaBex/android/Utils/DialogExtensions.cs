/*
 * The same keyboard helpers as the Activity extensions, written for a Dialog. The focused view
 * comes from dialog.CurrentFocus and the InputMethodManager from dialog.Context, and both are
 * resolved when the posted action runs.
 */
namespace com.QuadaBex.Utils
{
    using Android.App;
    using Android.Content;
    using Android.OS;
    using Android.Runtime;
    using Android.Views;
    using Android.Views.InputMethods;

    public static class DialogExtensions
    {
        /// <summary>
        /// Does nothing if no view in the dialog has focus when the action runs.
        /// </summary>
        public static void HideSoftKeyboard(this Dialog dialog)
        {
            new Handler().Post(() =>
            {
                var view = dialog.CurrentFocus;
                if (view != null)
                {
                    ((InputMethodManager)dialog.Context.GetSystemService(Context.InputMethodService)).HideSoftInputFromWindow(view.WindowToken, 0);
                }
            });
        }

        /// <summary>
        /// Without an explicit view, the dialog's focused view is used after the delay, which is
        /// 200 ms by default. A view that already has focus is cleared and refocused before the
        /// keyboard is shown.
        /// </summary>
        public static void ShowSoftKeyboard(this Dialog dialog, View view = null, int delay = 200)
        {
            new Handler().PostDelayed(() =>
            {
                view = view ?? dialog.CurrentFocus;
                if (view != null)
                {
                    if (view.HasFocus)
                    {
                        view.ClearFocus();
                    }
                    view.RequestFocus();
                    ((InputMethodManager)(dialog.Context.GetSystemService(Context.InputMethodService))).ShowSoftInput(view, 0);
                }
            }, delay);
        }

    }

}
