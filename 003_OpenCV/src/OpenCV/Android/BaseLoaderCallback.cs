using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace OpenCV.Android {

	[global::Android.Runtime.Register ("org/opencv/android/BaseLoaderCallback", DoNotGenerateAcw=true)]
	public abstract partial class BaseLoaderCallback : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("org/opencv/android/BaseLoaderCallback", typeof (BaseLoaderCallback));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected BaseLoaderCallback (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe BaseLoaderCallback (global::Android.Content.Context AppContext) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Landroid/content/Context;)V";

			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((AppContext == null) ? IntPtr.Zero : ((global::Java.Lang.Object) AppContext).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (AppContext);
			}
		}

		static Delegate cb_onManagerConnected_I;
#pragma warning disable 0169
		static Delegate GetOnManagerConnected_IHandler ()
		{
			if (cb_onManagerConnected_I == null)
				cb_onManagerConnected_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_OnManagerConnected_I);
			return cb_onManagerConnected_I;
		}

		static void n_OnManagerConnected_I (IntPtr jnienv, IntPtr native__this, int status)
		{
			var __this = global::Java.Lang.Object.GetObject<global::OpenCV.Android.BaseLoaderCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnManagerConnected (status);
		}
#pragma warning restore 0169

		[Register ("onManagerConnected", "(I)V", "GetOnManagerConnected_IHandler")]
		public virtual unsafe void OnManagerConnected (int status)
		{
			const string __id = "onManagerConnected.(I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (status);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}
	}
}
