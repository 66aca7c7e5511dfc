using System.Globalization;

namespace TsPlatform
{
    public static class PlatformString
    {
        public static string Format(double Value, string FormatString)
        {
            return Value.ToString(FormatString, CultureInfo.InvariantCulture);
        }

        public static string Convert(object Value)
        {
            return System.Convert.ToString(Value, CultureInfo.InvariantCulture);
        }

        public static string ConvertChar(char Value)
        {
            return Value.ToString();
        }

        public static int ConvertToInt(string Value)
        {
            return System.Convert.ToInt32(Value, CultureInfo.InvariantCulture);
        }

        public static bool IsNumeric(string Value)
        {
            double result;
            return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result);
        }

        public static int Length(string Value)
        {
            return Value == null ? 0 : Value.Length;
        }

        public static string Replace(string Value, string OldValue, string NewValue)
        {
            return Value.Replace(OldValue, NewValue);
        }
    }
}
