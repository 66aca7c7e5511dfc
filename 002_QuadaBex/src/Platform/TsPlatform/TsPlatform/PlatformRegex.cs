using System.Text.RegularExpressions;

namespace TsPlatform
{
    /* Filters for typed text: each removes the characters its keyboard option does not allow */
    public static class PlatformRegex
    {
        public static string alphaNumericOnly(string Text) { return Regex.Replace(Text, "[^a-zA-Z0-9 ]", ""); }
        public static string digitsAndDecimalOnly(string Text) { return Regex.Replace(Text, "[^0-9.]", ""); }
        public static string digitsOnly(string Text) { return Regex.Replace(Text, "[^0-9]", ""); }
        public static string emailOnly(string Text) { return Regex.Replace(Text, "[^a-zA-Z0-9@._+-]", ""); }
    }
}
