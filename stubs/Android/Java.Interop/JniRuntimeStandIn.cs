// Stands in for the Java VM behind Mono.Android's JNI layer: a handle table of the Java objects, classes, strings and arrays
// that cross into Java, and Dispatch, the one place every call into Java code goes through.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.Runtime;

namespace Java.Interop
{
    public enum JniCallKind { Call, CallNonvirtual, New, GetField, SetField }

    public static unsafe partial class JniRuntimeStandIn
    {
        internal static readonly object Gate = new object();
        static readonly Dictionary<IntPtr, object> objects = new Dictionary<IntPtr, object>();      // the Java object behind each handle
        static readonly Dictionary<object, IntPtr> handles = new Dictionary<object, IntPtr>(ReferenceEqualityComparer.Instance);
        static readonly Dictionary<IntPtr, IJavaObject> peers = new Dictionary<IntPtr, IJavaObject>(); // its managed peer
        static readonly Dictionary<string, IntPtr> classes = new Dictionary<string, IntPtr>();
        static readonly List<(string cls, string name, string sig)> methods = new List<(string, string, string)>();
        static long lastHandle;

        /// <summary>The handle of a Java object: the one it has, else a new one.</summary>
        public static IntPtr NewHandle(object value)
        {
            if (value == null) return IntPtr.Zero;
            lock (Gate)
            {
                if (handles.TryGetValue(value, out var known)) return known;
                var handle = new IntPtr(Interlocked.Increment(ref lastHandle));
                objects[handle] = value;
                handles[value] = handle;
                return handle;
            }
        }

        public static object GetValue(IntPtr handle) { lock (Gate) return objects.TryGetValue(handle, out var value) ? value : null; }

        internal static void SetPeer(IntPtr handle, IJavaObject peer) { lock (Gate) peers[handle] = peer; }

        internal static void RemovePeer(IntPtr handle, IJavaObject peer)
        {
            lock (Gate)
            {
                if (peers.TryGetValue(handle, out var p) && p == peer) peers.Remove(handle);
                if (objects.TryGetValue(handle, out var o) && o == peer) { objects.Remove(handle); handles.Remove(o); }
            }
        }

        /// <summary>The peer of a handle: the registered one if it is a T, else a new T (or its Invoker) bound to the handle.</summary>
        public static T GetObject<T>(IntPtr handle) where T : class, IJavaObject => (T) GetObject(handle, typeof(T));

        public static object GetObject(IntPtr handle, Type type)
        {
            if (handle == IntPtr.Zero) return null;
            lock (Gate)
            {
                if (peers.TryGetValue(handle, out var p) && type.IsInstanceOfType(p)) return p;
                if (objects.TryGetValue(handle, out var o) && type.IsInstanceOfType(o)) return o;
            }
            Type wanted = type;
            if (type.IsInterface || type.IsAbstract)
            {
                string name = type.GetCustomAttribute<RegisterAttribute>(false)?.Connector;
                name = string.IsNullOrEmpty(name) ? type.FullName + "Invoker" : name.Split(',')[0].Trim();
                type = type.Assembly.GetType(name) ?? throw new InvalidCastException($"No invoker type {name} for {wanted.FullName}.");
            }
            try { return Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { handle, JniHandleOwnership.DoNotTransfer }, null); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        public static IntPtr ClassRef(string jniName)
        {
            if (jniName == null) return IntPtr.Zero;
            lock (Gate)
            {
                if (!classes.TryGetValue(jniName, out var handle)) classes[jniName] = handle = new Java.Lang.Class(jniName).Handle;
                return handle;
            }
        }

        /// <summary>The JNI names a managed type answers to: [Register] or [JavaSide] names of its classes, then of its interfaces.</summary>
        static IEnumerable<string> RegisteredNames(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
                if (JniName(t) is string name) yield return name;
            foreach (var i in type.GetInterfaces())
                if (JniName(i) is string name) yield return name;
        }

        static string JniName(Type t) => t.GetCustomAttribute<RegisterAttribute>(false)?.Name ?? t.GetCustomAttribute<JavaSideAttribute>(false)?.Name;

        public static string ClassNameOf(object value) => value switch
        {
            null => null,
            string => "java/lang/String",
            _ => RegisteredNames(value.GetType()).FirstOrDefault() ?? "java/lang/Object",
        };

        public static bool IsInstanceOf(IntPtr obj, IntPtr clazz)
        {
            object value = GetValue(obj);
            string name = (GetValue(clazz) as Java.Lang.Class)?.JniName;
            return value != null && name != null && (name == "java/lang/Object" || name == ClassNameOf(value) || RegisteredNames(value.GetType()).Contains(name));
        }

        public static IntPtr MethodId(IntPtr clazz, string name, string signature)
        {
            lock (Gate) { methods.Add(((GetValue(clazz) as Java.Lang.Class)?.JniName, name, signature)); return new IntPtr(methods.Count); }
        }

        public static object CallMethod(IntPtr self, IntPtr methodId, JValue* args, JniCallKind kind = JniCallKind.Call)
        {
            (string cls, string name, string sig) m;
            lock (Gate) m = methods[(int) methodId - 1];
            return Dispatch(kind, m.cls, m.name, m.sig, self, (JniArgumentValue*) args);
        }
    }
}
