using System;
using Android.Runtime;

namespace Com.Zenmefen.Navapp {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Info']"
	[Register ("com/zenmefen/navapp/Info", "", "Com.Zenmefen.Navapp.IInfoInvoker")]
	public interface IInfo : global::Com.Zenmefen.Navapp.Internals.IData {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Info']/method[@name='getAttributeBoolean' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getAttributeBoolean", "(Ljava/lang/String;)Z", "GetGetAttributeBoolean_Ljava_lang_String_Handler:Com.Zenmefen.Navapp.IInfoInvoker, LandaZa")]
		bool GetAttributeBoolean (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Info']/method[@name='getAttributeBoolean' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='boolean']]"
		[Register ("getAttributeBoolean", "(Ljava/lang/String;Z)Z", "GetGetAttributeBoolean_Ljava_lang_String_ZHandler:Com.Zenmefen.Navapp.IInfoInvoker, LandaZa")]
		bool GetAttributeBoolean (string p0, bool p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Info']/method[@name='getAttributeDouble' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getAttributeDouble", "(Ljava/lang/String;)D", "GetGetAttributeDouble_Ljava_lang_String_Handler:Com.Zenmefen.Navapp.IInfoInvoker, LandaZa")]
		double GetAttributeDouble (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Info']/method[@name='getAttributeDouble' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='double']]"
		[Register ("getAttributeDouble", "(Ljava/lang/String;D)D", "GetGetAttributeDouble_Ljava_lang_String_DHandler:Com.Zenmefen.Navapp.IInfoInvoker, LandaZa")]
		double GetAttributeDouble (string p0, double p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Info']/method[@name='getAttributeInt' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getAttributeInt", "(Ljava/lang/String;)I", "GetGetAttributeInt_Ljava_lang_String_Handler:Com.Zenmefen.Navapp.IInfoInvoker, LandaZa")]
		int GetAttributeInt (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Info']/method[@name='getAttributeInt' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int']]"
		[Register ("getAttributeInt", "(Ljava/lang/String;I)I", "GetGetAttributeInt_Ljava_lang_String_IHandler:Com.Zenmefen.Navapp.IInfoInvoker, LandaZa")]
		int GetAttributeInt (string p0, int p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Info']/method[@name='getAttributeJSONArray' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getAttributeJSONArray", "(Ljava/lang/String;)Lorg/json/JSONArray;", "GetGetAttributeJSONArray_Ljava_lang_String_Handler:Com.Zenmefen.Navapp.IInfoInvoker, LandaZa")]
		global::Org.Json.JSONArray GetAttributeJSONArray (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Info']/method[@name='getAttributeJSONArray' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='org.json.JSONArray']]"
		[Register ("getAttributeJSONArray", "(Ljava/lang/String;Lorg/json/JSONArray;)Lorg/json/JSONArray;", "GetGetAttributeJSONArray_Ljava_lang_String_Lorg_json_JSONArray_Handler:Com.Zenmefen.Navapp.IInfoInvoker, LandaZa")]
		global::Org.Json.JSONArray GetAttributeJSONArray (string p0, global::Org.Json.JSONArray p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Info']/method[@name='getAttributeLong' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getAttributeLong", "(Ljava/lang/String;)J", "GetGetAttributeLong_Ljava_lang_String_Handler:Com.Zenmefen.Navapp.IInfoInvoker, LandaZa")]
		long GetAttributeLong (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Info']/method[@name='getAttributeLong' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='long']]"
		[Register ("getAttributeLong", "(Ljava/lang/String;J)J", "GetGetAttributeLong_Ljava_lang_String_JHandler:Com.Zenmefen.Navapp.IInfoInvoker, LandaZa")]
		long GetAttributeLong (string p0, long p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Info']/method[@name='getAttributeString' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getAttributeString", "(Ljava/lang/String;)Ljava/lang/String;", "GetGetAttributeString_Ljava_lang_String_Handler:Com.Zenmefen.Navapp.IInfoInvoker, LandaZa")]
		string GetAttributeString (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Info']/method[@name='getAttributeString' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("getAttributeString", "(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", "GetGetAttributeString_Ljava_lang_String_Ljava_lang_String_Handler:Com.Zenmefen.Navapp.IInfoInvoker, LandaZa")]
		string GetAttributeString (string p0, string p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Info']/method[@name='setAttributeBoolean' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='boolean']]"
		[Register ("setAttributeBoolean", "(Ljava/lang/String;Z)V", "GetSetAttributeBoolean_Ljava_lang_String_ZHandler:Com.Zenmefen.Navapp.IInfoInvoker, LandaZa")]
		void SetAttributeBoolean (string p0, bool p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Info']/method[@name='setAttributeDouble' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='double']]"
		[Register ("setAttributeDouble", "(Ljava/lang/String;D)V", "GetSetAttributeDouble_Ljava_lang_String_DHandler:Com.Zenmefen.Navapp.IInfoInvoker, LandaZa")]
		void SetAttributeDouble (string p0, double p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Info']/method[@name='setAttributeInt' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int']]"
		[Register ("setAttributeInt", "(Ljava/lang/String;I)V", "GetSetAttributeInt_Ljava_lang_String_IHandler:Com.Zenmefen.Navapp.IInfoInvoker, LandaZa")]
		void SetAttributeInt (string p0, int p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Info']/method[@name='setAttributeJSONArray' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='org.json.JSONArray']]"
		[Register ("setAttributeJSONArray", "(Ljava/lang/String;Lorg/json/JSONArray;)V", "GetSetAttributeJSONArray_Ljava_lang_String_Lorg_json_JSONArray_Handler:Com.Zenmefen.Navapp.IInfoInvoker, LandaZa")]
		void SetAttributeJSONArray (string p0, global::Org.Json.JSONArray p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Info']/method[@name='setAttributeLong' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='long']]"
		[Register ("setAttributeLong", "(Ljava/lang/String;J)V", "GetSetAttributeLong_Ljava_lang_String_JHandler:Com.Zenmefen.Navapp.IInfoInvoker, LandaZa")]
		void SetAttributeLong (string p0, long p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Info']/method[@name='setAttributeString' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("setAttributeString", "(Ljava/lang/String;Ljava/lang/String;)V", "GetSetAttributeString_Ljava_lang_String_Ljava_lang_String_Handler:Com.Zenmefen.Navapp.IInfoInvoker, LandaZa")]
		void SetAttributeString (string p0, string p1);
	}
}
