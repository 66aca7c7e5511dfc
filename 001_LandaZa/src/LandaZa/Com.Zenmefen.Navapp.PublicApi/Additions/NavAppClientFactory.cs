/*
 * Binds the Java static factory nested in NavAppClient, whose make method takes an Android Context
 * and an error callback and returns the created client. Make is static, so it needs no instance:
 * it calls the Java method through the type's static-member table by name and signature and wraps
 * the returned local reference, taking ownership.
 */
using System;
using Android.Content;
using Android.Runtime;
using Java.Interop;

namespace Com.Zenmefen.Navapp
{
	[Register("com/zenmefen/navapp/NavAppClient$Factory", DoNotGenerateAcw = true)]
	public class NavAppClientFactory : Java.Lang.Object {
		internal static readonly JniPeerMembers _members = new XAPeerMembers("com/zenmefen/navapp/NavAppClient$Factory", typeof(NavAppClientFactory));

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}

		protected override IntPtr ThresholdClass {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		protected override Type ThresholdType {
			get {
				return _members.ManagedPeerType;
			}
		}

		/// <summary>
		/// Used only to wrap an existing Java handle; transfer states whether the wrapper takes
		/// over that reference.
		/// </summary>
		protected NavAppClientFactory(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		[Register("make", "(Landroid/content/Context;Lcom/zenmefen/navapp/ErrorCallback;)Lcom/zenmefen/navapp/NavAppClient;", "")]
		[JavaTypeParameters(new string[] { "T extends com.zenmefen.navapp.NavAppClient" })]
		public static unsafe Java.Lang.Object Make(Context p0, IErrorCallback p1)
		{
			const string __id = "make.(Landroid/content/Context;Lcom/zenmefen/navapp/ErrorCallback;)Lcom/zenmefen/navapp/NavAppClient;";
			JniArgumentValue* __args = stackalloc JniArgumentValue[2];
			// A null argument is sent to Java as a null reference rather than failing on the
			// managed side.
			__args[0] = new JniArgumentValue(p0 == null ? IntPtr.Zero : p0.Handle);
			__args[1] = new JniArgumentValue(p1 == null ? IntPtr.Zero : ((Java.Lang.Object) p1).Handle);
			JniObjectReference __rm = _members.StaticMethods.InvokeObjectMethod(__id, __args);
			// The result is typed only as Java.Lang.Object, so callers must cast it to the client
			// interface themselves.
			return Java.Lang.Object.GetObject<Java.Lang.Object>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
	}
}
