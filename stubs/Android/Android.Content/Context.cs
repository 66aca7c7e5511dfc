// Stands in for android.content.Context as a Java peer; its app-facing members are in Context.App.cs.
using Android.Runtime;

namespace Android.Content
{
    [Register("android/content/Context", DoNotGenerateAcw = true)]
    public partial class Context : Java.Lang.Object
    {
    }
}
