using System;
using TelveTix;
using TsPlatform;

internal static class CtmFmt
{
    /// <summary>
    /// Frames the text as ".|S." + item + ".|F.", so "ab" appends ".|S.ab.|F." to output.
    /// </summary>
    public static void WriteItem(ref string output, string item)
    {
        output += ".|S." + item + ".|F.";
    }
    /// <summary>
    /// Dates and time spans are written as tick counts and settings as their Value. A null item
    /// fails in ToString; the diagnostic reports the failing index before the exception is
    /// rethrown.
    /// </summary>
    public static void WriteItem(ref string output, params object[] items)
    {
        int i = 0;
        foreach (object obj in items)
        {
            try
            {
				if (obj is TsPersistentSetting)
				{
					output += ".|S." + ((TsPersistentSetting)obj).Value + ".|F.";
				}
				else if (obj is DateTime)
				{
					output += ".|S." + ((DateTime)obj).Ticks + ".|F.";
				}
				else if (obj is PlatformDateTime)
				{
					output += ".|S." + ((PlatformDateTime)obj).Ticks() + ".|F.";
				}
				else if (obj is PlatformTimeSpan)
				{
					output += ".|S." + ((PlatformTimeSpan)obj).Ticks() + ".|F.";
				}
				else
				{
					output += ".|S." + obj.ToString() + ".|F.";
				}
            }
            catch (Exception ex)
            {
                TelveTix.TsCommunications.QueueDiagnosticEmail(ex, string.Format("Item Count is {0}", i));
                throw;
            }
            ++i;
        }
    }
    public static string WriteItem(params object[] items)
    {
        string s = "";
        WriteItem(ref s, items);
        return s;
    }
}
