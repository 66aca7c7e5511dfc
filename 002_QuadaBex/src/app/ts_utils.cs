/*
 * Static helpers that convert numbers with the invariant culture, so a dot is the decimal
 * separator whatever the device locale, plus one that splices GPS coordinates into a
 * pipe-delimited signature.
 */
using System;
using System.Globalization;

using TsPlatform;
using static TelveTix.TsDrawingEnums;

namespace TelveTix
{
    public class TsUtils
    {
        public static double toDouble(string val)
        {
            return Convert.ToDouble(val, System.Globalization.CultureInfo.InvariantCulture);
        }

        public static double toDouble(double val)
        {
            return Convert.ToDouble(val, System.Globalization.CultureInfo.InvariantCulture);
        }

        public static bool isDouble(string val)
        {
            try
            {
                toDouble(val);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static string toString(double val)
        {
            return val.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Inserts latitude and longitude after the first '|' and scales them down by 1,000,000.
        /// For example, "H|F" with lat 51500000 and lon -2000000 gives "H|51.5|-2.0|F", where ".0"
        /// is added because the division gave a whole number. Without a '|', Substring throws and
        /// the signature comes back unchanged.
        /// </summary>
        public static string insertGPSPositionsIntoSignature(string signature, double lat, double lon)
        {
            try
            {
                int lines = signature.IndexOf('|');

                string ctrHeader = signature.Substring(0, lines);
                string ctrFooter = signature.Substring(lines + 1);

                string latString = toString(lat / 1000000);

                if (!latString.Contains("."))
                {
                    latString += ".0";
                }

                string lonString = toString(lon / 1000000);

                if (!lonString.Contains("."))
                {
                    lonString += ".0";
                }

                signature = ctrHeader + "|" + latString + "|" + lonString + "|" + ctrFooter;
            }
            catch { }

            return signature;
        }

        public static long ToLong(string number)
        {
            long numericValue = 0;
            // A null or unparsable string yields 0, which cannot be told apart from a real zero.
            long.TryParse(number, out numericValue);
            return numericValue;
        }
    }
}
