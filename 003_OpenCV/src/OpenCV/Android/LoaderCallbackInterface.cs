using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace OpenCV.Android {

	[global::Android.Runtime.Register ("org/opencv/android/LoaderCallbackInterface", DoNotGenerateAcw=true)]
	public abstract class LoaderCallbackInterface : global::Java.Lang.Object {
		internal LoaderCallbackInterface ()
		{
		}

		[Register ("SUCCESS")]
		public const int Success = (int) 0;
	}
}
