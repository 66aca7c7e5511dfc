/*
 * Exposes OpenCV image-processing functions to .NET by forwarding each call over JNI to the
 * matching static Java method on org.opencv.imgproc.Imgproc. Every method builds a
 * "name.signature" id, packs its arguments into a stack-allocated JniArgumentValue array in Java
 * parameter order, and dispatches through _members.StaticMethods. Wrapper objects travel as JNI
 * handles, and a null wrapper travels as a zero handle. The Invoke variant is chosen by the Java
 * return type: int and double results come straight back, the factory methods wrap the returned
 * reference in a managed peer, and void methods can only deliver results through the objects
 * passed in. The shown methods keep no state of their own, so they can be called in any order.
 */
namespace OpenCV.ImgProc {

	// Metadata.xml XPath class reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']"
	public partial class Imgproc : global::Java.Lang.Object {

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='connectedComponents' and count(parameter)=4 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[global::Android.Runtime.Register ("connectedComponents", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;II)I", "")]
		public unsafe static int ConnectedComponents (global::OpenCV.Core.Mat p0, global::OpenCV.Core.Mat p1, int p2, int p3)
		{
			const string __id = "connectedComponents.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;II)I";
			// Stack allocation keeps the argument slots off the managed heap. They stay valid
			// until this method returns, which is enough because the JNI call finishes before
			// that. The length must equal the number of parameters in the signature, four here.
			// Indexing through the resulting pointer is not bounds checked, so writing a fifth
			// slot would overrun the buffer.
			var __args = stackalloc global::Java.Interop.JniArgumentValue [4];
			// A null wrapper is sent as a zero handle, which JNI treats as Java null. Otherwise
			// the cast to Java.Lang.Object exposes Handle, the JNI reference to the underlying
			// Java Mat. There is no managed null check, so any reaction to a null Mat comes from
			// the Java side.
			__args [0] = new global::Java.Interop.JniArgumentValue ((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new global::Java.Interop.JniArgumentValue ((p1 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new global::Java.Interop.JniArgumentValue (p2);
			__args [3] = new global::Java.Interop.JniArgumentValue (p3);
			// The Java int result is returned unchanged; this wrapper adds no adjustment or
			// validation.
			var __rm = _members.StaticMethods.InvokeInt32Method (__id, __args);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='connectedComponentsWithStats' and count(parameter)=4 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='org.opencv.core.Mat'] and parameter[4][@type='org.opencv.core.Mat']]"
		[global::Android.Runtime.Register ("connectedComponentsWithStats", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;)I", "")]
		public unsafe static int ConnectedComponentsWithStats (global::OpenCV.Core.Mat p0, global::OpenCV.Core.Mat p1, global::OpenCV.Core.Mat p2, global::OpenCV.Core.Mat p3)
		{
			// This has the same Java name as the six-argument overload below; only the signature
			// string tells them apart, so each wrapper must keep its own exact id. Here the
			// signature has four Mat slots, (L…;L…;L…;L…;), and an int return.
			const string __id = "connectedComponentsWithStats.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;)I";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [4];
			__args [0] = new global::Java.Interop.JniArgumentValue ((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new global::Java.Interop.JniArgumentValue ((p1 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new global::Java.Interop.JniArgumentValue ((p2 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
			__args [3] = new global::Java.Interop.JniArgumentValue ((p3 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
			// The method returns only an int, so anything else the Java method produces can reach
			// the caller only through the Mat objects passed in. Callers read it from their own
			// references after this returns.
			var __rm = _members.StaticMethods.InvokeInt32Method (__id, __args);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='connectedComponentsWithStats' and count(parameter)=6 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='org.opencv.core.Mat'] and parameter[4][@type='org.opencv.core.Mat'] and parameter[5][@type='int'] and parameter[6][@type='int']]"
		[global::Android.Runtime.Register ("connectedComponentsWithStats", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;II)I", "")]
		public unsafe static int ConnectedComponentsWithStats (global::OpenCV.Core.Mat p0, global::OpenCV.Core.Mat p1, global::OpenCV.Core.Mat p2, global::OpenCV.Core.Mat p3, int p4, int p5)
		{
			// This signature adds II after the four Mats, and __args indices 4 and 5 follow that
			// order. Swapping p4 and p5 would still compile, because both are int, but it would
			// silently exchange their meaning on the Java side.
			const string __id = "connectedComponentsWithStats.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;II)I";
			// There are six slots, one per parameter. Four object handles come first, then the two
			// ints, mirroring the signature from left to right.
			var __args = stackalloc global::Java.Interop.JniArgumentValue [6];
			__args [0] = new global::Java.Interop.JniArgumentValue ((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new global::Java.Interop.JniArgumentValue ((p1 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new global::Java.Interop.JniArgumentValue ((p2 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
			__args [3] = new global::Java.Interop.JniArgumentValue ((p3 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
			__args [4] = new global::Java.Interop.JniArgumentValue (p4);
			__args [5] = new global::Java.Interop.JniArgumentValue (p5);
			var __rm = _members.StaticMethods.InvokeInt32Method (__id, __args);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='contourArea' and count(parameter)=1 and parameter[1][@type='org.opencv.core.Mat']]"
		[global::Android.Runtime.Register ("contourArea", "(Lorg/opencv/core/Mat;)D", "")]
		public unsafe static double ContourArea (global::OpenCV.Core.Mat p0)
		{
			// The D after the parameter list means the Java method returns double, so dispatch
			// uses InvokeDoubleMethod rather than an integer or object variant.
			const string __id = "contourArea.(Lorg/opencv/core/Mat;)D";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			// This is the only argument. A null contour becomes a Java null, and there is no
			// managed check before the call.
			__args [0] = new global::Java.Interop.JniArgumentValue ((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// The double is handed back with no rounding, sign change or range check on this side.
			var __rm = _members.StaticMethods.InvokeDoubleMethod (__id, __args);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='contourArea' and count(parameter)=2 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='boolean']]"
		[global::Android.Runtime.Register ("contourArea", "(Lorg/opencv/core/Mat;Z)D", "")]
		public unsafe static double ContourArea (global::OpenCV.Core.Mat p0, bool p1)
		{
			// Z marks a Java boolean. The C# bool p1 selects the bool constructor of
			// JniArgumentValue, which fills that slot in the form JNI expects.
			const string __id = "contourArea.(Lorg/opencv/core/Mat;Z)D";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [2];
			__args [0] = new global::Java.Interop.JniArgumentValue ((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// The boolean goes second, directly after the single Mat handle, exactly as it appears
			// in (Lorg/opencv/core/Mat;Z).
			__args [1] = new global::Java.Interop.JniArgumentValue (p1);
			var __rm = _members.StaticMethods.InvokeDoubleMethod (__id, __args);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='convertMaps' and count(parameter)=5 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='org.opencv.core.Mat'] and parameter[4][@type='org.opencv.core.Mat'] and parameter[5][@type='int']]"
		[global::Android.Runtime.Register ("convertMaps", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)V", "")]
		public unsafe static void ConvertMaps (global::OpenCV.Core.Mat p0, global::OpenCV.Core.Mat p1, global::OpenCV.Core.Mat p2, global::OpenCV.Core.Mat p3, int p4)
		{
			// The trailing V means void. The Java method returns nothing, so InvokeVoidMethod is
			// used, and any data it produces is visible only through the Mat arguments.
			const string __id = "convertMaps.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)V";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [5];
			__args [0] = new global::Java.Interop.JniArgumentValue ((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new global::Java.Interop.JniArgumentValue ((p1 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new global::Java.Interop.JniArgumentValue ((p2 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
			__args [3] = new global::Java.Interop.JniArgumentValue ((p3 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
			__args [4] = new global::Java.Interop.JniArgumentValue (p4);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='convertMaps' and count(parameter)=6 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='org.opencv.core.Mat'] and parameter[4][@type='org.opencv.core.Mat'] and parameter[5][@type='int'] and parameter[6][@type='boolean']]"
		[global::Android.Runtime.Register ("convertMaps", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;IZ)V", "")]
		public unsafe static void ConvertMaps (global::OpenCV.Core.Mat p0, global::OpenCV.Core.Mat p1, global::OpenCV.Core.Mat p2, global::OpenCV.Core.Mat p3, int p4, bool p5)
		{
			// This differs from the five-argument form only by the trailing Z boolean. The two ids
			// must stay distinct so that each wrapper reaches its own Java overload.
			const string __id = "convertMaps.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;IZ)V";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [6];
			__args [0] = new global::Java.Interop.JniArgumentValue ((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new global::Java.Interop.JniArgumentValue ((p1 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new global::Java.Interop.JniArgumentValue ((p2 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
			__args [3] = new global::Java.Interop.JniArgumentValue ((p3 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
			__args [4] = new global::Java.Interop.JniArgumentValue (p4);
			// The boolean occupies index 5, the last slot, after the int at index 4.
			__args [5] = new global::Java.Interop.JniArgumentValue (p5);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='convexHull' and count(parameter)=2 and parameter[1][@type='org.opencv.core.MatOfPoint'] and parameter[2][@type='org.opencv.core.MatOfInt']]"
		[global::Android.Runtime.Register ("convexHull", "(Lorg/opencv/core/MatOfPoint;Lorg/opencv/core/MatOfInt;)V", "")]
		public unsafe static void ConvexHull (global::OpenCV.Core.MatOfPoint p0, global::OpenCV.Core.MatOfInt p1)
		{
			// The parameters are the typed MatOfPoint and MatOfInt wrappers, and the signature
			// names those exact Java classes. The C# compiler rejects a plain Mat here. Changing
			// the C# types to Mat without also changing the id would make the JNI lookup search
			// for an overload with a different signature.
			const string __id = "convexHull.(Lorg/opencv/core/MatOfPoint;Lorg/opencv/core/MatOfInt;)V";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [2];
			__args [0] = new global::Java.Interop.JniArgumentValue ((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// MatOfInt is passed by handle like any other Java object. The Java side works on that
			// same object, so a caller who wants the indices reads them from the wrapper it passed
			// in.
			__args [1] = new global::Java.Interop.JniArgumentValue ((p1 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='convexHull' and count(parameter)=3 and parameter[1][@type='org.opencv.core.MatOfPoint'] and parameter[2][@type='org.opencv.core.MatOfInt'] and parameter[3][@type='boolean']]"
		[global::Android.Runtime.Register ("convexHull", "(Lorg/opencv/core/MatOfPoint;Lorg/opencv/core/MatOfInt;Z)V", "")]
		public unsafe static void ConvexHull (global::OpenCV.Core.MatOfPoint p0, global::OpenCV.Core.MatOfInt p1, bool p2)
		{
			// This is the two-argument form plus a Z boolean. The signature string is the only
			// thing that separates the two Java overloads during the lookup.
			const string __id = "convexHull.(Lorg/opencv/core/MatOfPoint;Lorg/opencv/core/MatOfInt;Z)V";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [3];
			__args [0] = new global::Java.Interop.JniArgumentValue ((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new global::Java.Interop.JniArgumentValue ((p1 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			// The boolean takes the third slot, after both object handles.
			__args [2] = new global::Java.Interop.JniArgumentValue (p2);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='convexityDefects' and count(parameter)=3 and parameter[1][@type='org.opencv.core.MatOfPoint'] and parameter[2][@type='org.opencv.core.MatOfInt'] and parameter[3][@type='org.opencv.core.MatOfInt4']]"
		[global::Android.Runtime.Register ("convexityDefects", "(Lorg/opencv/core/MatOfPoint;Lorg/opencv/core/MatOfInt;Lorg/opencv/core/MatOfInt4;)V", "")]
		public unsafe static void ConvexityDefects (global::OpenCV.Core.MatOfPoint p0, global::OpenCV.Core.MatOfInt p1, global::OpenCV.Core.MatOfInt4 p2)
		{
			// There are three object handles and a void return. MatOfInt4 is another typed wrapper
			// and is named by its full Java class path in the signature.
			const string __id = "convexityDefects.(Lorg/opencv/core/MatOfPoint;Lorg/opencv/core/MatOfInt;Lorg/opencv/core/MatOfInt4;)V";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [3];
			__args [0] = new global::Java.Interop.JniArgumentValue ((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new global::Java.Interop.JniArgumentValue ((p1 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new global::Java.Interop.JniArgumentValue ((p2 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
			// Nothing is returned, so results can come back only through the wrapper objects the
			// caller passed.
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='cornerEigenValsAndVecs' and count(parameter)=4 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[global::Android.Runtime.Register ("cornerEigenValsAndVecs", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;II)V", "")]
		public unsafe static void CornerEigenValsAndVecs (global::OpenCV.Core.Mat p0, global::OpenCV.Core.Mat p1, int p2, int p3)
		{
			// II comes before )V, giving two int slots after the two Mat handles, at indices 2 and
			// 3.
			const string __id = "cornerEigenValsAndVecs.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;II)V";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [4];
			__args [0] = new global::Java.Interop.JniArgumentValue ((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new global::Java.Interop.JniArgumentValue ((p1 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new global::Java.Interop.JniArgumentValue (p2);
			__args [3] = new global::Java.Interop.JniArgumentValue (p3);
			// Void dispatch; the output, if any, lands in the Java Mat behind p1's handle.
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='cornerEigenValsAndVecs' and count(parameter)=5 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='int']]"
		[global::Android.Runtime.Register ("cornerEigenValsAndVecs", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;III)V", "")]
		public unsafe static void CornerEigenValsAndVecs (global::OpenCV.Core.Mat p0, global::OpenCV.Core.Mat p1, int p2, int p3, int p4)
		{
			// This overload adds a third int, so the signature reads III and the array holds five
			// slots. Keep the id, the array length and the index assignments in step when editing.
			const string __id = "cornerEigenValsAndVecs.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;III)V";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [5];
			__args [0] = new global::Java.Interop.JniArgumentValue ((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new global::Java.Interop.JniArgumentValue ((p1 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new global::Java.Interop.JniArgumentValue (p2);
			__args [3] = new global::Java.Interop.JniArgumentValue (p3);
			// The extra int is last, at index 4, after p2 and p3.
			__args [4] = new global::Java.Interop.JniArgumentValue (p4);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='cornerHarris' and count(parameter)=5 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='double']]"
		[global::Android.Runtime.Register ("cornerHarris", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;IID)V", "")]
		public unsafe static void CornerHarris (global::OpenCV.Core.Mat p0, global::OpenCV.Core.Mat p1, int p2, int p3, double p4)
		{
			// IID means two ints and then a double. p4 must stay typed double so the D slot gets a
			// double; an int literal passed by a caller is converted to double before it reaches
			// the JniArgumentValue constructor.
			const string __id = "cornerHarris.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;IID)V";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [5];
			__args [0] = new global::Java.Interop.JniArgumentValue ((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new global::Java.Interop.JniArgumentValue ((p1 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new global::Java.Interop.JniArgumentValue (p2);
			__args [3] = new global::Java.Interop.JniArgumentValue (p3);
			// JniArgumentValue(double) stores the value as a JNI double, which matches the D
			// position in the signature.
			__args [4] = new global::Java.Interop.JniArgumentValue (p4);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='cornerHarris' and count(parameter)=6 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='double'] and parameter[6][@type='int']]"
		[global::Android.Runtime.Register ("cornerHarris", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;IIDI)V", "")]
		public unsafe static void CornerHarris (global::OpenCV.Core.Mat p0, global::OpenCV.Core.Mat p1, int p2, int p3, double p4, int p5)
		{
			// IIDI places the final int after the double, so __args[5] must hold the int p5 and
			// not a double. The compiler does not catch an order slip between p4 and p5 if their
			// types are later made the same.
			const string __id = "cornerHarris.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;IIDI)V";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [6];
			__args [0] = new global::Java.Interop.JniArgumentValue ((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new global::Java.Interop.JniArgumentValue ((p1 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new global::Java.Interop.JniArgumentValue (p2);
			__args [3] = new global::Java.Interop.JniArgumentValue (p3);
			__args [4] = new global::Java.Interop.JniArgumentValue (p4);
			__args [5] = new global::Java.Interop.JniArgumentValue (p5);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='cornerMinEigenVal' and count(parameter)=3 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='int']]"
		[global::Android.Runtime.Register ("cornerMinEigenVal", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)V", "")]
		public unsafe static void CornerMinEigenVal (global::OpenCV.Core.Mat p0, global::OpenCV.Core.Mat p1, int p2)
		{
			// This is the shortest form: two Mat handles and one int, with a void return.
			const string __id = "cornerMinEigenVal.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)V";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [3];
			__args [0] = new global::Java.Interop.JniArgumentValue ((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new global::Java.Interop.JniArgumentValue ((p1 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new global::Java.Interop.JniArgumentValue (p2);
			// No return value; any output is written to the Java object behind p1.
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='cornerMinEigenVal' and count(parameter)=4 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[global::Android.Runtime.Register ("cornerMinEigenVal", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;II)V", "")]
		public unsafe static void CornerMinEigenVal (global::OpenCV.Core.Mat p0, global::OpenCV.Core.Mat p1, int p2, int p3)
		{
			// There is one more int than the three-argument form, so it has four slots.
			const string __id = "cornerMinEigenVal.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;II)V";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [4];
			__args [0] = new global::Java.Interop.JniArgumentValue ((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new global::Java.Interop.JniArgumentValue ((p1 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new global::Java.Interop.JniArgumentValue (p2);
			__args [3] = new global::Java.Interop.JniArgumentValue (p3);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='cornerMinEigenVal' and count(parameter)=5 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='int']]"
		[global::Android.Runtime.Register ("cornerMinEigenVal", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;III)V", "")]
		public unsafe static void CornerMinEigenVal (global::OpenCV.Core.Mat p0, global::OpenCV.Core.Mat p1, int p2, int p3, int p4)
		{
			// This is the third overload with the same name, separated from the other two only by
			// the III in its signature.
			const string __id = "cornerMinEigenVal.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;III)V";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [5];
			__args [0] = new global::Java.Interop.JniArgumentValue ((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new global::Java.Interop.JniArgumentValue ((p1 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new global::Java.Interop.JniArgumentValue (p2);
			__args [3] = new global::Java.Interop.JniArgumentValue (p3);
			__args [4] = new global::Java.Interop.JniArgumentValue (p4);
			// The int slots are filled at indices 2, 3 and 4, in parameter order.
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='cornerSubPix' and count(parameter)=5 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.MatOfPoint2f'] and parameter[3][@type='org.opencv.core.Size'] and parameter[4][@type='org.opencv.core.Size'] and parameter[5][@type='org.opencv.core.TermCriteria']]"
		[global::Android.Runtime.Register ("cornerSubPix", "(Lorg/opencv/core/Mat;Lorg/opencv/core/MatOfPoint2f;Lorg/opencv/core/Size;Lorg/opencv/core/Size;Lorg/opencv/core/TermCriteria;)V", "")]
		public unsafe static void CornerSubPix (global::OpenCV.Core.Mat p0, global::OpenCV.Core.MatOfPoint2f p1, global::OpenCV.Core.Size p2, global::OpenCV.Core.Size p3, global::OpenCV.Core.TermCriteria p4)
		{
			// Size and TermCriteria are Java objects in this binding (L…; entries), not value
			// types. Each is sent as a handle and may be null just like the Mats.
			const string __id = "cornerSubPix.(Lorg/opencv/core/Mat;Lorg/opencv/core/MatOfPoint2f;Lorg/opencv/core/Size;Lorg/opencv/core/Size;Lorg/opencv/core/TermCriteria;)V";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [5];
			__args [0] = new global::Java.Interop.JniArgumentValue ((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new global::Java.Interop.JniArgumentValue ((p1 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			// Both Size arguments share one type, so only this code keeps them in order: p2 goes
			// to slot 2 and p3 to slot 3. Swapping them compiles but passes them to the wrong Java
			// parameters.
			__args [2] = new global::Java.Interop.JniArgumentValue ((p2 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
			__args [3] = new global::Java.Interop.JniArgumentValue ((p3 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
			__args [4] = new global::Java.Interop.JniArgumentValue ((p4 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p4).Handle);
			// The points in p1 are a Java object reached by handle, so the caller sees whatever
			// the Java method leaves in that object once this returns.
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='createCLAHE' and count(parameter)=0]"
		[global::Android.Runtime.Register ("createCLAHE", "()Lorg/opencv/imgproc/CLAHE;", "")]
		public unsafe static global::OpenCV.ImgProc.CLAHE CreateCLAHE ()
		{
			// The empty parentheses mean no parameters, and the return type is the CLAHE class.
			const string __id = "createCLAHE.()Lorg/opencv/imgproc/CLAHE;";
			// With no arguments there is nothing to allocate, so a null pointer stands for the
			// argument array.
			global::Java.Interop.JniArgumentValue* __args = null;
			// InvokeObjectMethod returns a JniObjectReference that carries a local JNI reference
			// to the object the Java method produced.
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			// GetObject finds or creates the managed CLAHE peer for that handle. TransferLocalRef
			// hands ownership of the local reference to GetObject, so __rm must not be disposed or
			// reused after this line.
			return global::Java.Lang.Object.GetObject<global::OpenCV.ImgProc.CLAHE> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='createCLAHE' and count(parameter)=2 and parameter[1][@type='double'] and parameter[2][@type='org.opencv.core.Size']]"
		[global::Android.Runtime.Register ("createCLAHE", "(DLorg/opencv/core/Size;)Lorg/opencv/imgproc/CLAHE;", "")]
		public unsafe static global::OpenCV.ImgProc.CLAHE CreateCLAHE (double p0, global::OpenCV.Core.Size p1)
		{
			// The double comes first, then a Size object, so slot 0 holds the double value and
			// slot 1 holds the Size handle.
			const string __id = "createCLAHE.(DLorg/opencv/core/Size;)Lorg/opencv/imgproc/CLAHE;";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [2];
			__args [0] = new global::Java.Interop.JniArgumentValue (p0);
			__args [1] = new global::Java.Interop.JniArgumentValue ((p1 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			// Ownership of the returned local reference passes to the peer lookup, in the same way
			// as in the parameterless overload.
			return global::Java.Lang.Object.GetObject<global::OpenCV.ImgProc.CLAHE> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='createHanningWindow' and count(parameter)=3 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Size'] and parameter[3][@type='int']]"
		[global::Android.Runtime.Register ("createHanningWindow", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Size;I)V", "")]
		public unsafe static void CreateHanningWindow (global::OpenCV.Core.Mat p0, global::OpenCV.Core.Size p1, int p2)
		{
			// Mat, Size, int and a void return; the Size is a Java object here, not a pair of
			// numbers.
			const string __id = "createHanningWindow.(Lorg/opencv/core/Mat;Lorg/opencv/core/Size;I)V";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [3];
			__args [0] = new global::Java.Interop.JniArgumentValue ((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new global::Java.Interop.JniArgumentValue ((p1 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new global::Java.Interop.JniArgumentValue (p2);
			// The window data can only come back through the Mat passed as p0, because the method
			// returns nothing.
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='createLineSegmentDetector' and count(parameter)=0]"
		[global::Android.Runtime.Register ("createLineSegmentDetector", "()Lorg/opencv/imgproc/LineSegmentDetector;", "")]
		public unsafe static global::OpenCV.ImgProc.LineSegmentDetector CreateLineSegmentDetector ()
		{
			// This is the no-argument factory: a null argument pointer and an object return of
			// type LineSegmentDetector.
			const string __id = "createLineSegmentDetector.()Lorg/opencv/imgproc/LineSegmentDetector;";
			global::Java.Interop.JniArgumentValue* __args = null;
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			// The local reference is transferred to the managed peer that GetObject returns, so
			// the caller owns that wrapper rather than a raw handle.
			return global::Java.Lang.Object.GetObject<global::OpenCV.ImgProc.LineSegmentDetector> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='createLineSegmentDetector' and count(parameter)=8 and parameter[1][@type='int'] and parameter[2][@type='double'] and parameter[3][@type='double'] and parameter[4][@type='double'] and parameter[5][@type='double'] and parameter[6][@type='double'] and parameter[7][@type='double'] and parameter[8][@type='int']]"
		[global::Android.Runtime.Register ("createLineSegmentDetector", "(IDDDDDDI)Lorg/opencv/imgproc/LineSegmentDetector;", "")]
		public unsafe static global::OpenCV.ImgProc.LineSegmentDetector CreateLineSegmentDetector (int p0, double p1, double p2, double p3, double p4, double p5, double p6, int p7)
		{
			// IDDDDDDI reads as int, six doubles, int. Each of the eight slots is typed by its C#
			// parameter, so p1 through p6 must remain double; if one became float, the float
			// constructor would fill a slot the Java side reads as double.
			const string __id = "createLineSegmentDetector.(IDDDDDDI)Lorg/opencv/imgproc/LineSegmentDetector;";
			// There are eight slots, the most of any method here; every value is a primitive, so
			// no handle conversion or null test is needed.
			var __args = stackalloc global::Java.Interop.JniArgumentValue [8];
			__args [0] = new global::Java.Interop.JniArgumentValue (p0);
			__args [1] = new global::Java.Interop.JniArgumentValue (p1);
			__args [2] = new global::Java.Interop.JniArgumentValue (p2);
			__args [3] = new global::Java.Interop.JniArgumentValue (p3);
			__args [4] = new global::Java.Interop.JniArgumentValue (p4);
			__args [5] = new global::Java.Interop.JniArgumentValue (p5);
			__args [6] = new global::Java.Interop.JniArgumentValue (p6);
			__args [7] = new global::Java.Interop.JniArgumentValue (p7);
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			// The caller receives a managed peer for the new detector, built from the transferred
			// local reference.
			return global::Java.Lang.Object.GetObject<global::OpenCV.ImgProc.LineSegmentDetector> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='cvtColor' and count(parameter)=3 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='int']]"
		[global::Android.Runtime.Register ("cvtColor", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)V", "")]
		public unsafe static void CvtColor (global::OpenCV.Core.Mat p0, global::OpenCV.Core.Mat p1, int p2)
		{
			// The two Mat handles are followed by an int code. The int is forwarded with no range
			// check here.
			const string __id = "cvtColor.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)V";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [3];
			__args [0] = new global::Java.Interop.JniArgumentValue ((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new global::Java.Interop.JniArgumentValue ((p1 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new global::Java.Interop.JniArgumentValue (p2);
			// The converted result is visible only through the Mat behind p1's handle once the
			// call returns.
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='cvtColor' and count(parameter)=4 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[global::Android.Runtime.Register ("cvtColor", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;II)V", "")]
		public unsafe static void CvtColor (global::OpenCV.Core.Mat p0, global::OpenCV.Core.Mat p1, int p2, int p3)
		{
			// This adds a second int after the code, II in the signature, giving four slots in
			// total.
			const string __id = "cvtColor.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;II)V";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [4];
			__args [0] = new global::Java.Interop.JniArgumentValue ((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new global::Java.Interop.JniArgumentValue ((p1 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new global::Java.Interop.JniArgumentValue (p2);
			__args [3] = new global::Java.Interop.JniArgumentValue (p3);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='demosaicing' and count(parameter)=3 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='int']]"
		[global::Android.Runtime.Register ("demosaicing", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)V", "")]
		public unsafe static void Demosaicing (global::OpenCV.Core.Mat p0, global::OpenCV.Core.Mat p1, int p2)
		{
			// This signature is identical in shape to the three-argument cvtColor; only the method
			// name in the id sends it to a different Java method.
			const string __id = "demosaicing.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)V";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [3];
			__args [0] = new global::Java.Interop.JniArgumentValue ((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new global::Java.Interop.JniArgumentValue ((p1 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new global::Java.Interop.JniArgumentValue (p2);
			// There is no return value, so the output stays in the Java object behind p1.
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='demosaicing' and count(parameter)=4 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[global::Android.Runtime.Register ("demosaicing", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;II)V", "")]
		public unsafe static void Demosaicing (global::OpenCV.Core.Mat p0, global::OpenCV.Core.Mat p1, int p2, int p3)
		{
			// The extra int goes at index 3, after the first int at index 2.
			const string __id = "demosaicing.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;II)V";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [4];
			__args [0] = new global::Java.Interop.JniArgumentValue ((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new global::Java.Interop.JniArgumentValue ((p1 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new global::Java.Interop.JniArgumentValue (p2);
			__args [3] = new global::Java.Interop.JniArgumentValue (p3);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='dilate' and count(parameter)=3 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='org.opencv.core.Mat']]"
		[global::Android.Runtime.Register ("dilate", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;)V", "")]
		public unsafe static void Dilate (global::OpenCV.Core.Mat p0, global::OpenCV.Core.Mat p1, global::OpenCV.Core.Mat p2)
		{
			// This is the shortest dilate form: three Mat handles and a void return.
			const string __id = "dilate.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;)V";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [3];
			__args [0] = new global::Java.Interop.JniArgumentValue ((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new global::Java.Interop.JniArgumentValue ((p1 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new global::Java.Interop.JniArgumentValue ((p2 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
			// The third Mat is passed by handle like the others; a null one reaches Java as null.
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='dilate' and count(parameter)=5 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='org.opencv.core.Mat'] and parameter[4][@type='org.opencv.core.Point'] and parameter[5][@type='int']]"
		[global::Android.Runtime.Register ("dilate", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Point;I)V", "")]
		public unsafe static void Dilate (global::OpenCV.Core.Mat p0, global::OpenCV.Core.Mat p1, global::OpenCV.Core.Mat p2, global::OpenCV.Core.Point p3, int p4)
		{
			// Point is a Java object in this binding and is sent as a handle in slot 3, with the
			// int after it at index 4.
			const string __id = "dilate.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Point;I)V";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [5];
			__args [0] = new global::Java.Interop.JniArgumentValue ((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new global::Java.Interop.JniArgumentValue ((p1 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new global::Java.Interop.JniArgumentValue ((p2 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
			__args [3] = new global::Java.Interop.JniArgumentValue ((p3 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
			__args [4] = new global::Java.Interop.JniArgumentValue (p4);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='dilate' and count(parameter)=7 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='org.opencv.core.Mat'] and parameter[4][@type='org.opencv.core.Point'] and parameter[5][@type='int'] and parameter[6][@type='int'] and parameter[7][@type='org.opencv.core.Scalar']]"
		[global::Android.Runtime.Register ("dilate", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Point;IILorg/opencv/core/Scalar;)V", "")]
		public unsafe static void Dilate (global::OpenCV.Core.Mat p0, global::OpenCV.Core.Mat p1, global::OpenCV.Core.Mat p2, global::OpenCV.Core.Point p3, int p4, int p5, global::OpenCV.Core.Scalar p6)
		{
			// The argument order is Mat, Mat, Mat, Point, int, int, Scalar. The two ints sit
			// between two object slots, and the Scalar goes in as a handle at index 6.
			const string __id = "dilate.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Point;IILorg/opencv/core/Scalar;)V";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [7];
			__args [0] = new global::Java.Interop.JniArgumentValue ((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new global::Java.Interop.JniArgumentValue ((p1 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new global::Java.Interop.JniArgumentValue ((p2 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
			__args [3] = new global::Java.Interop.JniArgumentValue ((p3 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
			__args [4] = new global::Java.Interop.JniArgumentValue (p4);
			__args [5] = new global::Java.Interop.JniArgumentValue (p5);
			// Scalar gets the same null-to-zero-handle treatment as the Mats and the Point.
			__args [6] = new global::Java.Interop.JniArgumentValue ((p6 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p6).Handle);
			// Dispatch is void, so the dilated result is read from the Mat behind p1's handle
			// after the call.
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='distanceTransform' and count(parameter)=4 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[global::Android.Runtime.Register ("distanceTransform", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;II)V", "")]
		public unsafe static void DistanceTransform (global::OpenCV.Core.Mat p0, global::OpenCV.Core.Mat p1, int p2, int p3)
		{
			// II follows the two Mats, with a void return. The ints fill slots 2 and 3 in
			// declaration order.
			const string __id = "distanceTransform.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;II)V";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [4];
			__args [0] = new global::Java.Interop.JniArgumentValue ((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new global::Java.Interop.JniArgumentValue ((p1 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new global::Java.Interop.JniArgumentValue (p2);
			__args [3] = new global::Java.Interop.JniArgumentValue (p3);
			// Like the other wrappers, this call does not return until the Java method has
			// finished, so the stack-allocated argument slots stay valid for the whole call.
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
		}
	}
}
