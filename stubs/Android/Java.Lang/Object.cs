// Stands in for Mono.Android's Java.Lang.Object, Enum and Class: managed peers of Java objects. An object made in managed code
// is its own Java object and gets its handle in JniRuntimeStandIn's table when first asked for it.
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    [Register("java/lang/Object", DoNotGenerateAcw = true)]
    public partial class Object : IJavaObject, IJavaPeerable, IDisposable
    {
        static readonly JniPeerMembers _members = new XAPeerMembers("java/lang/Object", typeof(Object));
        IntPtr handle;
        bool ownJavaObject;

        public Object() { ownJavaObject = true; }
        public Object(IntPtr handle, JniHandleOwnership transfer) { if (handle != IntPtr.Zero) SetHandle(handle, transfer); }

        public IntPtr Handle
        {
            get
            {
                if (handle == IntPtr.Zero && ownJavaObject)
                    lock (JniRuntimeStandIn.Gate)
                        if (handle == IntPtr.Zero && ownJavaObject) { ownJavaObject = false; SetHandle(JniRuntimeStandIn.NewHandle(this), JniHandleOwnership.DoNotTransfer); }
                return handle;
            }
        }

        public JniObjectReference PeerReference => new JniObjectReference(Handle, JniObjectReferenceType.Global);
        public virtual JniPeerMembers JniPeerMembers => _members;
        protected virtual IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;
        protected virtual Type ThresholdType => _members.ManagedPeerType;

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            handle = value;
            if (value != IntPtr.Zero) JniRuntimeStandIn.SetPeer(value, this);
        }

        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }

        protected virtual void Dispose(bool disposing)
        {
            ownJavaObject = false;
            if (handle != IntPtr.Zero) JniRuntimeStandIn.RemovePeer(handle, this);
            handle = IntPtr.Zero;
        }

        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => JniRuntimeStandIn.GetObject<T>(handle);
        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => JniRuntimeStandIn.GetObject<T>(handle);
    }

    [Register("java/lang/Enum", DoNotGenerateAcw = true)]
    public abstract partial class Enum : Object
    {
        protected Enum(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    /// <summary>A Java class object; class handles are the handles of these.</summary>
    [Register("java/lang/Class", DoNotGenerateAcw = true)]
    public sealed partial class Class : Object
    {
        internal Class(string jniName) { JniName = jniName; }
        internal string JniName { get; }
    }
}
