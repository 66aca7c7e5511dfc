// Stands in for System.Windows.Forms.DialogResult (desktop .NET, not on Android), whose values the app's forms store as int dialog results
namespace System.Windows.Forms
{
    public enum DialogResult
    {
        OK = 1,
        Abort = 3
    }
}
