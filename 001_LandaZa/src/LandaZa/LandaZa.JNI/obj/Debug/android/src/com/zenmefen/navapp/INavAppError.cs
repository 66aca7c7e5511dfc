using System;
using Android.Runtime;

namespace Com.Zenmefen.Navapp {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='NavAppError']"
	[Register ("com/zenmefen/navapp/NavAppError", "", "Com.Zenmefen.Navapp.INavAppErrorInvoker")]
	public interface INavAppError : IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='NavAppError']/method[@name='getErrorMessage' and count(parameter)=0]"
		string ErrorMessage {
			// Returns a Java String, descriptor "Ljava/lang/String;", which reaches C# as a
			// managed string.
			[Register ("getErrorMessage", "()Ljava/lang/String;", "GetGetErrorMessageHandler:Com.Zenmefen.Navapp.INavAppErrorInvoker, LandaZa")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='NavAppError']/method[@name='getStackTraceString' and count(parameter)=0]"
		string StackTraceString {
			// This is a second String getter. Its handler name differs from ErrorMessage's so each
			// one resolves to its own connector.
			[Register ("getStackTraceString", "()Ljava/lang/String;", "GetGetStackTraceStringHandler:Com.Zenmefen.Navapp.INavAppErrorInvoker, LandaZa")] get;
		}
	}
}
