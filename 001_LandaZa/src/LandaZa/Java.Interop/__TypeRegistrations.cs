/*
 * Tells the Android runtime's type manager how to find the managed type for Java classes in four
 * Java packages. RegisterPackages passes two parallel arrays, package prefixes and lookup
 * functions, matched by index. Each lookup function builds its package's table of
 * "javaName:ManagedName" entries on the first call and keeps it in a static field. It then hands
 * the table and the requested class name to Lookup, which resolves the managed name to a Type.
 */
using System;
using Android.Runtime;

namespace Java.Interop
{
	internal class __TypeRegistrations
	{
		/// <summary>
		/// Each field stays null until its package's lookup function first runs, so a package whose
		/// classes are never requested never builds its table.
		/// </summary>
		static string[] package_com_zenmefen_navapp_compatibility_apilevel1_mappings;
		static string[] package_com_zenmefen_navapp_mappings;
		static string[] package_com_zenmefen_navapp_internals_mappings;
		static string[] package_com_zenmefen_navui_api_mappings;

		public static void RegisterPackages()
		{
			// The two arrays are matched by position, so the third prefix is served by the third
			// lookup function; adding or reordering a package means changing both arrays the same
			// way.
			TypeManager.RegisterPackages(
				new string[] {
					"com/zenmefen/navapp/compatibility/apilevel1",
					"com/zenmefen/navapp",
					"com/zenmefen/navapp/internals",
					"com/zenmefen/navui/api",
				},
				new Converter<string, Type>[] {
					lookup_com_zenmefen_navapp_compatibility_apilevel1_package,
					lookup_com_zenmefen_navapp_package,
					lookup_com_zenmefen_navapp_internals_package,
					lookup_com_zenmefen_navui_api_package,
				});
		}

		/// <summary>
		/// Returns null when the table has no entry for the Java name; otherwise resolves the
		/// managed name with Type.GetType, which, for a name without an assembly qualifier,
		/// searches only the calling assembly and the core library and returns null if the type is
		/// not there.
		/// </summary>
		static Type Lookup(string[] mappings, string javaType)
		{
			string managedTypeName = TypeManager.LookupTypeMapping(mappings, javaType);
			if (managedTypeName == null)
				return null;
			return Type.GetType(managedTypeName);
		}

		static Type lookup_com_zenmefen_navapp_compatibility_apilevel1_package(string klass)
		{
			// Nested Java classes, marked with $, map to flattened managed names, e.g.
			// Trip$PlanResult in this package maps to
			// Com.Zenmefen.Navapp.Compatibility.Apilevel1.TripPlanResult.
			if (package_com_zenmefen_navapp_compatibility_apilevel1_mappings == null) {
				package_com_zenmefen_navapp_compatibility_apilevel1_mappings = new string[] {
					"com/zenmefen/navapp/compatibility/apilevel1/Trip$PlanResult:Com.Zenmefen.Navapp.Compatibility.Apilevel1.TripPlanResult",
					"com/zenmefen/navapp/compatibility/apilevel1/Trip$SpeedLimitResult:Com.Zenmefen.Navapp.Compatibility.Apilevel1.TripSpeedLimitResult",
					"com/zenmefen/navapp/compatibility/apilevel1/Trip$SpeedShieldLuminance:Com.Zenmefen.Navapp.Compatibility.Apilevel1.TripSpeedShieldLuminance",
					"com/zenmefen/navapp/compatibility/apilevel1/Trip$SpeedShieldShape:Com.Zenmefen.Navapp.Compatibility.Apilevel1.TripSpeedShieldShape",
					"com/zenmefen/navapp/compatibility/apilevel1/TripEvent$ModifyResult:Com.Zenmefen.Navapp.Compatibility.Apilevel1.TripEventModifyResult",
				};
			}
			return Lookup(package_com_zenmefen_navapp_compatibility_apilevel1_mappings, klass);
		}

		static Type lookup_com_zenmefen_navapp_package(string klass)
		{
			// For example, a request for com/zenmefen/navapp/Track$Attributes matches the entry
			// mapping it to Com.Zenmefen.Navapp.TrackAttributes, which Lookup then turns into a
			// Type.
			if (package_com_zenmefen_navapp_mappings == null) {
				package_com_zenmefen_navapp_mappings = new string[] {
					"com/zenmefen/navapp/Debug$CurrentLocationResult:Com.Zenmefen.Navapp.DebugCurrentLocationResult",
					"com/zenmefen/navapp/Debug$TripDemoResult:Com.Zenmefen.Navapp.DebugTripDemoResult",
					"com/zenmefen/navapp/LocationManager$DisplayLocationResult:Com.Zenmefen.Navapp.LocationManagerDisplayLocationResult",
					"com/zenmefen/navapp/NavAppClient$Factory:Com.Zenmefen.Navapp.NavAppClientFactory",
					"com/zenmefen/navapp/NDSMapUpdateNetworkType$Attributes:Com.Zenmefen.Navapp.NDSMapUpdateNetworkTypeAttributes",
					"com/zenmefen/navapp/NDSMapUpdateNetworkType$NetworkTypeError:Com.Zenmefen.Navapp.NDSMapUpdateNetworkTypeNetworkTypeError",
					"com/zenmefen/navapp/Track$Attributes:Com.Zenmefen.Navapp.TrackAttributes",
					"com/zenmefen/navapp/Trip$PlanResult:Com.Zenmefen.Navapp.TripPlanResult",
					"com/zenmefen/navapp/Trip$RequestError:Com.Zenmefen.Navapp.TripRequestError",
					"com/zenmefen/navapp/Trip$SpeedLimitResult:Com.Zenmefen.Navapp.TripSpeedLimitResult",
					"com/zenmefen/navapp/Trip$SpeedShieldLuminance:Com.Zenmefen.Navapp.TripSpeedShieldLuminance",
					"com/zenmefen/navapp/Trip$SpeedShieldShape:Com.Zenmefen.Navapp.TripSpeedShieldShape",
					"com/zenmefen/navapp/TripEvent$ModifyResult:Com.Zenmefen.Navapp.TripEventModifyResult",
					"com/zenmefen/navapp/VehicleProfile$Attributes:Com.Zenmefen.Navapp.VehicleProfileAttributes",
					"com/zenmefen/navapp/VehicleProfile$Error:Com.Zenmefen.Navapp.VehicleProfileError",
				};
			}
			return Lookup(package_com_zenmefen_navapp_mappings, klass);
		}

		static Type lookup_com_zenmefen_navapp_internals_package(string klass)
		{
			// This package's table has a single entry, so any other class name in it yields null.
			if (package_com_zenmefen_navapp_internals_mappings == null) {
				package_com_zenmefen_navapp_internals_mappings = new string[] {
					"com/zenmefen/navapp/internals/ApiType$Type:Com.Zenmefen.Navapp.Internals.ApiTypeType",
				};
			}
			return Lookup(package_com_zenmefen_navapp_internals_mappings, klass);
		}

		static Type lookup_com_zenmefen_navui_api_package(string klass)
		{
			if (package_com_zenmefen_navui_api_mappings == null) {
				// Holds entries for the Stub and Stub$Proxy classes of three service interfaces;
				// the Proxy entries carry the stub's managed name followed by /Proxy.
				package_com_zenmefen_navui_api_mappings = new string[] {
					"com/zenmefen/navui/api/IApiService$Stub:Com.Zenmefen.Navui.Api.ApiServiceStub",
					"com/zenmefen/navui/api/IApiService$Stub$Proxy:Com.Zenmefen.Navui.Api.ApiServiceStub/Proxy",
					"com/zenmefen/navui/api/IApiServiceCallback$Stub:Com.Zenmefen.Navui.Api.ApiServiceCallbackStub",
					"com/zenmefen/navui/api/IApiServiceCallback$Stub$Proxy:Com.Zenmefen.Navui.Api.ApiServiceCallbackStub/Proxy",
					"com/zenmefen/navui/api/IApiSession$Stub:Com.Zenmefen.Navui.Api.ApiSessionStub",
					"com/zenmefen/navui/api/IApiSession$Stub$Proxy:Com.Zenmefen.Navui.Api.ApiSessionStub/Proxy",
				};
			}
			return Lookup(package_com_zenmefen_navui_api_mappings, klass);
		}
	}
}
