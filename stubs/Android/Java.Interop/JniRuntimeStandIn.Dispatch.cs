// Stands in for the Java VM's method dispatch. The Java side of a bound library is plain C#, reached by this convention:
// - A Java-side class is a C# class (or interface) marked [JavaSide("pkg/Name")], found by JNI name among the loaded assemblies,
//   on a miss after loading the assemblies in AppContext.BaseDirectory.
// - A call goes to the public member named like the Java member ("<init>": a constructor; fields: a field or property), static or
//   instance as in Java; overloads by the signature's parameter types (I int, J long, D double, F float, Z bool, S short, B sbyte,
//   C char, L..; a reference type, [X an array) or pinned by [JavaSide("(sig)R")]; trailing optional parameters take their defaults.
// - Instance calls go to the object behind the handle; super-class members through C# inheritance.
// - Arguments arrive as Java objects (a handle as its object, a C# peer itself when C# made it; arrays as C# arrays of the parameter's
//   element type; a java.util.List as an IList of Java objects); objects return as handles, which GetObject wraps. A Java-side call
//   back into a C# peer (a listener) calls its C# interface method directly; ToManaged turns Java objects into peers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Runtime;

namespace Java.Interop
{
    /// <summary>Marks a Java-side class with its JNI name, or a Java-side method with its exact JNI signature.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor)]
    public sealed class JavaSideAttribute : Attribute
    {
        public JavaSideAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    public static unsafe partial class JniRuntimeStandIn
    {
        static readonly Dictionary<string, Type> javaSideTypes = new Dictionary<string, Type>();
        static readonly Dictionary<(Type, JniCallKind, bool, string, string), MemberInfo> members = new Dictionary<(Type, JniCallKind, bool, string, string), MemberInfo>();
        static bool baseDirectoryLoaded;

        /// <summary>The Java-side class of a JNI name, or null.</summary>
        public static Type JavaSideType(string jniName)
        {
            lock (javaSideTypes)
            {
                if (javaSideTypes.TryGetValue(jniName, out var type)) return type;
                type = FindJavaSide(jniName);
                if (type == null && !baseDirectoryLoaded)
                {
                    baseDirectoryLoaded = true;
                    foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                        try { Assembly.Load(AssemblyName.GetAssemblyName(file)); } catch (Exception) { }
                    type = FindJavaSide(jniName);
                }
                return javaSideTypes[jniName] = type;
            }
        }

        static Type FindJavaSide(string jniName)
        {
            var me = typeof(JniRuntimeStandIn).Assembly;
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                if (a == me || a.GetReferencedAssemblies().Any(n => n.Name == me.GetName().Name))
                    foreach (var t in a.GetTypes())
                        if (t.GetCustomAttribute<JavaSideAttribute>(false)?.Name == jniName) return t;
            return null;
        }

        /// <summary>Calls into Java: a method, constructor (member "&lt;init&gt;") or field of class cls by name and JNI signature,
        /// on the object with handle self (zero for static members). Returns the result boxed, an object as its handle.</summary>
        public static object Dispatch(JniCallKind kind, string cls, string member, string signature, IntPtr self, JniArgumentValue* args)
        {
            object target = self == IntPtr.Zero ? null : GetValue(self);
            Type type = target?.GetType() ?? JavaSideType(cls) ?? throw new NotSupportedException($"Java side of {cls} not available");
            var m = Member(type, kind, target == null, member, signature) ?? throw new NotSupportedException($"Java side of {cls}.{member}{signature} not available");
            try
            {
                switch (m)
                {
                    case FieldInfo f when kind == JniCallKind.SetField: f.SetValue(target, Arg(args[0], signature, f.FieldType)); return null;
                    case PropertyInfo p when kind == JniCallKind.SetField: p.SetValue(target, Arg(args[0], signature, p.PropertyType)); return null;
                    case FieldInfo f: return Result(f.GetValue(target), signature);
                    case PropertyInfo p: return Result(p.GetValue(target), signature);
                }
                var method = (MethodBase) m;
                var parameters = method.GetParameters();
                var descriptors = Descriptors(signature, out string returns);
                var values = new object[parameters.Length];
                for (int n = 0; n < values.Length; n++) values[n] = n < descriptors.Count ? Arg(args[n], descriptors[n], parameters[n].ParameterType) : parameters[n].DefaultValue;
                return method is ConstructorInfo c ? NewHandle(c.Invoke(values)) : Result(method.Invoke(target, values), returns);
            }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        static MemberInfo Member(Type type, JniCallKind kind, bool isStatic, string name, string signature)
        {
            lock (members)
            {
                var key = (type, kind, isStatic, name, signature);
                if (members.TryGetValue(key, out var found)) return found;
                var flags = BindingFlags.Public | (isStatic ? BindingFlags.Static | BindingFlags.FlattenHierarchy : BindingFlags.Instance);
                if (kind == JniCallKind.GetField || kind == JniCallKind.SetField)
                    found = (MemberInfo) type.GetField(name, flags) ?? type.GetProperty(name, flags);
                else
                {
                    var descriptors = Descriptors(signature, out _);
                    var candidates = (kind == JniCallKind.New ? type.GetConstructors().Cast<MethodBase>() : type.GetMethods(flags).Where(x => x.Name == name))
                        .OrderBy(x => x.GetParameters().Length).ToList();
                    found = candidates.FirstOrDefault(x => x.GetCustomAttribute<JavaSideAttribute>()?.Name == signature)
                        ?? candidates.FirstOrDefault(x => x.GetCustomAttribute<JavaSideAttribute>() == null && x.GetParameters() is var ps
                            && ps.Length >= descriptors.Count && ps.Skip(descriptors.Count).All(p => p.IsOptional)
                            && descriptors.Select((d, n) => Matches(ps[n].ParameterType, d)).All(ok => ok));
                }
                return members[key] = found;
            }
        }

        /// <summary>The parameter descriptors of a JNI method signature, and its return descriptor.</summary>
        static List<string> Descriptors(string signature, out string returns)
        {
            var list = new List<string>();
            int i = 1;
            while (i < signature.Length && signature[i] != ')')
            {
                int start = i;
                while (signature[i] == '[') i++;
                i = signature[i] == 'L' ? signature.IndexOf(';', i) + 1 : i + 1;
                list.Add(signature.Substring(start, i - start));
            }
            returns = i < signature.Length ? signature.Substring(i + 1) : signature;
            return list;
        }

        static Type Primitive(char c) => c switch
        {
            'Z' => typeof(bool), 'B' => typeof(sbyte), 'C' => typeof(char), 'S' => typeof(short),
            'I' => typeof(int), 'J' => typeof(long), 'F' => typeof(float), 'D' => typeof(double), _ => null,
        };

        static bool Matches(Type p, string descriptor) => descriptor[0] switch
        {
            '[' => p.IsArray && Matches(p.GetElementType(), descriptor.Substring(1)),
            'L' => !p.IsValueType && (descriptor == "Ljava/lang/String;" ? p.IsAssignableFrom(typeof(string))
                : !(JavaSideType(descriptor.Substring(1, descriptor.Length - 2)) is Type t) || p.IsAssignableFrom(t)),
            _ => p == Primitive(descriptor[0]),
        };

        static object Arg(JniArgumentValue a, string descriptor, Type p) => descriptor[0] switch
        {
            'Z' => a.z, 'B' => a.b, 'C' => a.c, 'S' => a.s, 'I' => a.i, 'J' => a.j, 'F' => a.f, 'D' => a.d,
            _ => ToJava(GetValue(a.l), p),
        };

        static object Result(object value, string descriptor) => descriptor[0] switch
        {
            'V' => null,
            'L' or '[' => NewHandle(value),
            _ => Convert.ChangeType(value, Primitive(descriptor[0])),
        };

        /// <summary>The Java object of a managed value: a bound peer's Java object, a JavaList's list, an array converted to type p's elements.</summary>
        public static object ToJava(object value, Type p = null) => value switch
        {
            JavaList list => list.items,
            Array a when p != null && p.IsArray && !p.IsInstanceOfType(a) => ConvertArray(a, p.GetElementType(), x => ToJava(x, p.GetElementType())),
            IJavaObject peer when peer.Handle != IntPtr.Zero => GetValue(peer.Handle) ?? peer,
            _ => value,
        };

        /// <summary>The managed value of a Java object as type t: the peer bound to it (or a new one), arrays converted element by element.</summary>
        public static object ToManaged(object value, Type t)
        {
            if (value == null || t.IsInstanceOfType(value)) return value;
            if (t.IsArray && value is Array a) return ConvertArray(a, t.GetElementType(), x => ToManaged(x, t.GetElementType()));
            return typeof(IJavaObject).IsAssignableFrom(t) ? GetObject(NewHandle(value), t) : value;
        }

        static Array ConvertArray(Array source, Type elementType, Func<object, object> convert)
        {
            var result = Array.CreateInstance(elementType, source.Length);
            for (int n = 0; n < source.Length; n++) result.SetValue(convert(source.GetValue(n)), n);
            return result;
        }
    }
}
