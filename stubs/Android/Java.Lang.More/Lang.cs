// Stands in for java.lang beyond the JNI layer: Object's conversions and Class, CharSequence, Thread, Runtime, System, Math, OutOfMemoryError.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;

namespace Java.Lang
{
    public partial class Object
    {
        /// <summary>The object's Java class: its [Register] name, else the name Xamarin gives a managed subclass.</summary>
        public Class Class => Class.Of(GetType());

        public static implicit operator Object(string value) => value == null ? null : new String(value);
        public static implicit operator Object(int value) => new Boxed(value);
        public static implicit operator Object(long value) => new Boxed(value);
        public static implicit operator Object(bool value) => new Boxed(value);
        public static implicit operator Object(double value) => new Boxed(value);
        public static implicit operator Object(float value) => new Boxed(value);
        public static explicit operator string(Object value) => value?.ToString();
        public static explicit operator int(Object value) => Convert.ToInt32(Boxed.Unbox(value));
        public static explicit operator long(Object value) => Convert.ToInt64(Boxed.Unbox(value));
        public static explicit operator bool(Object value) => Convert.ToBoolean(Boxed.Unbox(value));
        public static explicit operator double(Object value) => Convert.ToDouble(Boxed.Unbox(value));
        public static explicit operator float(Object value) => Convert.ToSingle(Boxed.Unbox(value));
    }

    /// <summary>A boxed Java primitive (Integer, Long, Boolean, Double, Float).</summary>
    internal sealed class Boxed : Object
    {
        internal readonly object Value;
        public Boxed(object value) { Value = value; }
        public override string ToString() => Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture);
        public override bool Equals(object obj) => obj is Boxed b && Equals(Value, b.Value);
        public override int GetHashCode() => Value.GetHashCode();
        internal static object Unbox(Object o) => o is Boxed b ? b.Value : (object)o?.ToString();
        internal static Object Box(object o) => o == null ? null : o as Object ?? (o is string s ? new String(s) : new Boxed(o));
    }

    public partial interface ICharSequence : IJavaObject, IEnumerable<char>
    {
        string ToString();
    }

    public partial class String : ICharSequence
    {
        public IEnumerator<char> GetEnumerator() => value.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public override bool Equals(object obj) => obj is String s && s.value == value;
        public override int GetHashCode() => value.GetHashCode();
    }

    public sealed partial class Class
    {
        public string Name => JniName.Replace('/', '.');
        public string SimpleName => Name.Substring(Name.LastIndexOf('.') + 1);

        internal static Class Of(Type type)
        {
            var reg = (RegisterAttribute)Attribute.GetCustomAttribute(type, typeof(RegisterAttribute), false);
            var name = reg != null && reg.DoNotGenerateAcw ? reg.Name : Android.Content.ComponentName.JavaName(type).Replace('.', '/');
            return (Class)Java.Interop.JniRuntimeStandIn.GetValue(Java.Interop.JniRuntimeStandIn.ClassRef(name));
        }

        /// <summary>The managed type of the class: a platform type by its [Register] name, else an app type by its Java name.</summary>
        Type ManagedType => typeof(Object).Assembly.GetTypes().Concat(Android.App.DeviceHost.AppTypes())
            .FirstOrDefault(t => (Attribute.GetCustomAttribute(t, typeof(RegisterAttribute), false) as RegisterAttribute)?.Name == JniName || Android.Content.ComponentName.JavaName(t) == Name);

        public static Class ForName(string className)
        {
            var c = (Class)Java.Interop.JniRuntimeStandIn.GetValue(Java.Interop.JniRuntimeStandIn.ClassRef(className.Replace('.', '/')));
            return c.ManagedType != null ? c : throw new ClassNotFoundException(className);
        }

        public Reflect.Method[] GetDeclaredMethods() =>
            ManagedType.GetMembers(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.DeclaredOnly)
                .SelectMany(Reflect.Method.JavaNames).ToArray();

        public Reflect.Method[] GetMethods() =>
            ManagedType.GetMembers(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static).SelectMany(Reflect.Method.JavaNames).ToArray();

        public Reflect.Method GetDeclaredMethod(string name, params Class[] parameterTypes) =>
            GetDeclaredMethods().FirstOrDefault(m => m.Name == name) ?? throw new NoSuchMethodException(name);
    }

    public partial class Throwable
    {
        public void PrintStackTrace() => Console.Error.WriteLine(GetType().FullName + ": " + Message + System.Environment.NewLine + StackTrace);
    }

    public class SecurityException : RuntimeException { public SecurityException(string message) : base(message) { } }
    public class ClassNotFoundException : Exception { public ClassNotFoundException(string message) : base(message) { } }
    public class NoSuchMethodException : Exception { public NoSuchMethodException(string message) : base(message) { } }

    public class OutOfMemoryError : Throwable
    {
        public OutOfMemoryError() { }
        public OutOfMemoryError(string message) : base(message) { }
    }

    /// <summary>A Java thread run on a managed thread.</summary>
    public class Thread : Object, IRunnable
    {
        readonly IRunnable target;
        readonly Action action;
        System.Threading.Thread thread;
        public Thread() { }
        public Thread(IRunnable runnable) { target = runnable; }
        public Thread(Action runHandler) { action = runHandler; }
        public virtual void Run() { if (target != null) target.Run(); else action?.Invoke(); }
        public virtual void Start()
        {
            if (thread != null) throw new IllegalThreadStateException();
            thread = new System.Threading.Thread(Run) { IsBackground = true };
            thread.Start();
        }
        public bool IsAlive => thread != null && thread.IsAlive;
        public void Join() => thread?.Join();
        public static void Sleep(long millis) => System.Threading.Thread.Sleep((int)millis);
    }

    public class IllegalThreadStateException : IllegalArgumentException { }

    public class Runtime : Object
    {
        static readonly Runtime runtime = new Runtime();
        Runtime() { }
        public static Runtime GetRuntime() => runtime;
        public long FreeMemory() => Math.Max(0, TotalMemory() - GC.GetTotalMemory(false));
        public long TotalMemory() => GC.GetGCMemoryInfo().TotalCommittedBytes is long c && c > 0 ? c : GC.GetTotalMemory(false);
        public long MaxMemory() => GC.GetGCMemoryInfo().TotalAvailableMemoryBytes;
    }

    public static class JavaSystem
    {
        public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        /// <summary>The VM properties an app may read; a property this VM lacks is null.</summary>
        public static string GetProperty(string name) => name switch
        {
            "java.vm.version" => Android.App.DeviceHost.VmVersion,
            "java.vm.name" => "Dalvik",
            "line.separator" => "\n",
            "file.separator" => "/",
            _ => null,
        };
    }

    public static class Math
    {
        public static int Max(int a, int b) => System.Math.Max(a, b);
        public static long Max(long a, long b) => System.Math.Max(a, b);
        public static float Max(float a, float b) => System.Math.Max(a, b);
        public static double Max(double a, double b) => System.Math.Max(a, b);
    }
}

namespace Java.Lang.Reflect
{
    /// <summary>A Java method of a stand-in class: its C# member under the Java name (getX/isX/setX for a property X).</summary>
    public sealed class Method : Java.Lang.Object
    {
        readonly System.Reflection.MemberInfo member;
        readonly bool setter;
        Method(string name, System.Reflection.MemberInfo member, bool setter) { Name = name; this.member = member; this.setter = setter; }
        public string Name { get; }
        public bool Accessible { get; set; }
        public Java.Lang.Class[] GetParameterTypes() =>
            (member is System.Reflection.MethodInfo mi ? mi.GetParameters().Select(p => p.ParameterType) : setter ? new[] { ((System.Reflection.PropertyInfo)member).PropertyType } : new System.Type[0])
                .Select(Java.Lang.Class.Of).ToArray();

        internal static IEnumerable<Method> JavaNames(System.Reflection.MemberInfo m)
        {
            string Lower(string s) => char.ToLowerInvariant(s[0]) + s.Substring(1);
            if (m is System.Reflection.PropertyInfo p)
            {
                if (p.CanRead) yield return new Method(p.Name.StartsWith("Is") ? Lower(p.Name) : "get" + p.Name, p, false);
                if (p.CanWrite) yield return new Method("set" + p.Name, p, true);
            }
            else if (m is System.Reflection.MethodInfo mi && !mi.IsSpecialName) yield return new Method(Lower(mi.Name), mi, false);
        }

        public Java.Lang.Object Invoke(Java.Lang.Object receiver, params Java.Lang.Object[] args)
        {
            object[] values = args.Select(Boxed.Unbox).ToArray();
            object result;
            if (member is System.Reflection.PropertyInfo p)
            {
                if (setter) { p.SetValue(receiver, Convert.ChangeType(values[0], p.PropertyType)); return null; }
                result = p.GetValue(receiver);
            }
            else
            {
                var mi = (System.Reflection.MethodInfo)member;
                result = mi.Invoke(receiver, mi.GetParameters().Select((pi, i) => Convert.ChangeType(values[i], pi.ParameterType)).ToArray());
            }
            return Boxed.Box(result);
        }
    }
}
