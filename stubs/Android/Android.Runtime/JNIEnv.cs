// Stands in for Mono.Android's JNIEnv: handles are object identities in JniRuntimeStandIn's table (references are not counted),
// and method calls go to JniRuntimeStandIn.Dispatch.
using System;
using Java.Interop;

namespace Android.Runtime
{
    public static unsafe partial class JNIEnv
    {
        public static IntPtr GetObjectClass(IntPtr jobject) => JniRuntimeStandIn.ClassRef(JniRuntimeStandIn.ClassNameOf(JniRuntimeStandIn.GetValue(jobject)));
        public static bool IsInstanceOf(IntPtr obj, IntPtr clazz) => JniRuntimeStandIn.IsInstanceOf(obj, clazz);
        public static string GetClassNameFromInstance(IntPtr jobject) => JniRuntimeStandIn.ClassNameOf(JniRuntimeStandIn.GetValue(jobject))?.Replace('/', '.');
        public static IntPtr NewGlobalRef(IntPtr jobject) => jobject;
        public static void DeleteGlobalRef(IntPtr jobject) { }
        public static void DeleteLocalRef(IntPtr jobject) { }
        public static IntPtr ToLocalJniHandle(IJavaObject value) => value == null ? IntPtr.Zero : value.Handle;

        public static IntPtr FindClass(string classname) => JniRuntimeStandIn.ClassRef(classname);
        public static IntPtr GetMethodID(IntPtr kls, string name, string signature) => JniRuntimeStandIn.MethodId(kls, name, signature);
        public static IntPtr NewObject(IntPtr jclass, IntPtr jmethod, JValue* parms) => (IntPtr) JniRuntimeStandIn.CallMethod(IntPtr.Zero, jmethod, parms, JniCallKind.New);
        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod) => CallVoidMethod(jobject, jmethod, null);
        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => JniRuntimeStandIn.CallMethod(jobject, jmethod, parms);
        public static int CallIntMethod(IntPtr jobject, IntPtr jmethod) => CallIntMethod(jobject, jmethod, null);
        public static int CallIntMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => (int) JniRuntimeStandIn.CallMethod(jobject, jmethod, parms);
        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod) => CallObjectMethod(jobject, jmethod, null);
        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => (IntPtr) JniRuntimeStandIn.CallMethod(jobject, jmethod, parms);

        public static IntPtr NewString(string text) => JniRuntimeStandIn.NewHandle(text);
        public static string GetString(IntPtr value, JniHandleOwnership transfer) => (string) JniRuntimeStandIn.GetValue(value);
        public static IntPtr NewArray<T>(T[] array) => JniRuntimeStandIn.NewHandle(array?.Clone());
        public static void CopyArray<T>(IntPtr src, T[] dest) => Array.Copy((Array) JniRuntimeStandIn.GetValue(src), dest, dest.Length);

        public static Array GetArray(IntPtr array_ptr, JniHandleOwnership transfer, Type element_type)
        {
            if (!(JniRuntimeStandIn.GetValue(array_ptr) is Array source)) return null;
            var result = Array.CreateInstance(element_type, source.Length);
            for (int n = 0; n < source.Length; n++) result.SetValue(JniRuntimeStandIn.ToManaged(source.GetValue(n), element_type), n);
            return result;
        }
    }
}
