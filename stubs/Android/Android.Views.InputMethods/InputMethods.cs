// Stands in for android.view.inputmethod: the soft keyboard's shown/hidden state and the editor actions.
using Android.OS;

namespace Android.Views.InputMethods
{
    public enum ImeAction { Unspecified = 0, None = 1, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6, Previous = 7 }
    [System.Flags] public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }
    [System.Flags] public enum ShowFlags { Implicit = 1, Forced = 2 }

    public class InputMethodManager : Java.Lang.Object
    {
        /// <summary>The view the soft keyboard is typing into, while it is shown.</summary>
        public View ServedView { get; private set; }
        public bool ShowSoftInput(View view, ShowFlags flags) { view.RequestFocus(); ServedView = view; return true; }
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
        {
            bool shown = ServedView != null && ServedView.WindowToken == windowToken;
            if (shown) ServedView = null;
            return shown;
        }
    }
}
