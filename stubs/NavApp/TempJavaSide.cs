// TEMPORARY until h10 declares Java.Interop.JavaSideAttribute in stubs/Android.
namespace Java.Interop
{
    [System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Method | System.AttributeTargets.Constructor)]
    public sealed class JavaSideAttribute : System.Attribute { public JavaSideAttribute(string name) { } }
}
