// Stands in for System.Windows.Forms.DialogResult (desktop .NET), whose values these forms store as int dialog results
namespace System.Windows.Forms
{
    public enum DialogResult
    {
        OK = 1,
        Abort = 3
    }
}
