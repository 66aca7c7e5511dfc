// Stands in for java.text.DecimalFormat, and for the java.net and java.nio namespaces the app imports.
using System;
using System.Globalization;
using System.Linq;

namespace Java.Text
{
    public abstract class NumberFormat : Java.Lang.Object
    {
        public abstract string Format(double number);
        public string Format(long number) => Format((double)number);
    }

    /// <summary>Java's DecimalFormat patterns (0, #, ',' and '.') mapped to .NET's custom numeric format.</summary>
    public class DecimalFormat : NumberFormat
    {
        readonly string pattern;
        public DecimalFormat(string pattern) { this.pattern = pattern; }
        public override string Format(double number) => number.ToString(pattern.Split(';')[0], CultureInfo.InvariantCulture);
    }
}

namespace Java.Net { public class InetAddress : Java.Lang.Object { } }
namespace Java.Nio { public class ByteBuffer : Java.Lang.Object { } }
namespace Android.Bluetooth { public sealed class BluetoothAdapter : Java.Lang.Object { } }
namespace Android.Nfc { public sealed class NfcAdapter : Java.Lang.Object { } }
namespace Android.Annotation { [AttributeUsage(AttributeTargets.All)] public sealed class TargetApiAttribute : Attribute { public int Value { get; set; } } }
