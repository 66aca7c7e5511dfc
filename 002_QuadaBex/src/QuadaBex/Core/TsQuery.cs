/*
 * Builds request URLs for the server pages and decides, module by module, whether a request goes
 * to the new platform or the legacy one. GenerateUrl asks shouldUseNewPlatform first. That choice
 * sets the page prefix ("Sts" or "Ctm"), whether values are URL-encoded, whether a messenger
 * version suffix is added, and which base address serverUrl returns. Query parameters are made
 * from fixed keys plus every public property of an arbitrary object, read by reflection.
 */
using System;
using System.Linq;
using System.Net;

using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Graphics;
using Android.Locations;
using Android.Net;
using Android.Nfc;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Webkit;
using Android.Widget;

using Java.Lang;
using Java.Net;
using Java.Util;

using Android.Util;


using static TelveTix.TsDrawingEnums;
using static TelveTix.TsPersistentSettings;
using static TsPlatform.TsEvent;

using Math = System.Math;
using Object = Java.Lang.Object;
using String = System.String;
using System.Reflection;

namespace TelveTix 
{
	public static class TsQuery
	{
		/// <summary>
		/// Apart from the two Force values, a module's enum name is what gets matched against the
		/// new-platform feature setting.
		/// </summary>
		public enum enmCoreModule 
		{ 
			AccidentClaim, 
			TrackingAndMessaging, 
			JobsUpdate, 
			TimesheetsAndChecks, 
			Other, 
			ForceNewPlatform,
			ForceOldPlatform,
			LateDelayAndNac,
			Holiday,
			Pictures,
			JobsRefresh,
		}
		public static string GenerateUrl(string page,enmCoreModule module, string databaseKey, object userID, object properties, int messengerVersion = 0 ,
			string rawHTTPParams = "" ,string serverOverride=""
			) 
		{
            bool newPlatform = shouldUseNewPlatform(module);

            var queryString = new System.Text.StringBuilder();

            // The key is upper-cased before " SUB" is removed, so "abc sub" and "ABC SUB" both
            // become "ABC".
            queryString.Append("?DK=" + databaseKey.ToUpper().Replace(" SUB", ""));
            queryString.Append("&V=" + TsPlatform.PlatformApplication.CurrentVersion);
			// Only a string or an int is accepted as the user key. Any other type throws.
			if (userID.GetType() == typeof(string))
			{
				queryString.Append("&UK=" + (string)userID);
			}
			else if (userID.GetType() == typeof(int))
			{
				queryString.Append("&UK=" + (int)userID);
			}
			else 
			{
				throw new System.Exception("TsQuery.GenerateUrl - userID is of type "+userID?.GetType().ToString());
			}

			// Each public property becomes "&Name=value". For example, new { JobID = 5, Done =
			// true } adds "&JobID=5&Done=True", and null values become empty strings.
			foreach (System.Reflection.PropertyInfo prop in properties.GetType().GetProperties()) 
			{
				object value = prop.GetValue(properties);

				if (value==null) 
				{ 
					value=""; 
				}
				else if (value is bool)
				{ 
					value=((bool)value).ToString(); 
				}
				else if (value is TsPlatform.TsPersistentSetting) 
				{ 
					value=((TsPlatform.TsPersistentSetting)value).Value; 
				} 
				else if (value is DateTime) 
				{ 
					value=((DateTime)value).Ticks.ToString(); 
				} 
				else if (value is TsPlatform.PlatformDateTime) 
				{
					value=((TsPlatform.PlatformDateTime)value).Ticks().ToString();
				} 
				else if (value is TsPlatform.PlatformTimeSpan) 
				{ 
					value=((TsPlatform.PlatformTimeSpan)value).Ticks().ToString(); 
				} 

                // Values are URL-encoded only on the new platform. Legacy requests get them
                // appended as plain text.
                var encodedValue = newPlatform
                        ? System.Net.WebUtility.UrlEncode(value.ToString()) 
                        : value.ToString();

				queryString.Append("&" + prop.Name + "=" + encodedValue);
			}

			// An override is used exactly as given, without the trailing slash, scheme or legacy
			// https handling that serverUrl applies. For example, with the legacy platform, page
			// "Jobs" and messengerVersion 2, the result is "<server>CtmJobsV2.aspx?DK=...". The
			// new platform, or a version below 1, leaves out the V suffix.
			if (!string.IsNullOrWhiteSpace(serverOverride))
			{
				return serverOverride
					+ (newPlatform ? "Sts" : "Ctm" )
					+ page
					+ (newPlatform || messengerVersion < 1 ? "" : "V" + messengerVersion )
					+ ".aspx" + queryString.ToString() + rawHTTPParams;
			}

			var url = serverUrl( newPlatform )
				+ (newPlatform ? "Sts" : "Ctm" )
				+ page
				+ (newPlatform || messengerVersion < 1 ? "" : "V" + messengerVersion )
				+ ".aspx" + queryString.ToString() + rawHTTPParams;
			return url;
		}

        public static bool shouldUseNewPlatform(enmCoreModule module)
        {
            if( module == enmCoreModule.ForceNewPlatform) {
                return true;
            }

            if (module == enmCoreModule.ForceOldPlatform) {
                return false;
            }

            // When the new-platform server setting is blank, every module except ForceNewPlatform
            // uses the legacy platform.
            var newPlatformIsActive = !TsPersistentSettings.NPServer.isBlank;

            if (newPlatformIsActive) {
                return TsPersistentSettings.NewPlatformFeatureString.contains(module.ToString());
            } else {
                return false;
            }
        }

		private static string serverUrl(bool newPlatform)
		{
			var newServer = newPlatform 
                    ? TsPersistentSettings.NPServer.Value 
                    : TsCommunications.Url();

			// DebugServer replaces the new-platform server, but only for new-platform requests.
			if ((newPlatform) && (!string.IsNullOrWhiteSpace(TsPersistentSettings.DebugServer.Value))) 
			{
				newServer = TsPersistentSettings.DebugServer.Value;
			}

			if (!newServer.EndsWith("/")) 
			{
				newServer = newServer + "/";
			}

            if( !newServer.ToUpper().StartsWith("HTTP")) {
                newServer = "http://" + newServer;
            }

			// Legacy mode switches an address beginning with lowercase "https:" to "http:".
			if((TsCommunications.IsLegacyMode()) &&  newServer.StartsWith("https:"))
			{
				newServer=newServer.Replace("https:", "http:");
			}

			return newServer;
		}
	}


	/// <summary>
	/// Has only an empty constructor.
	/// </summary>
	public class TsNewPlatform
	{
		public TsNewPlatform()
		{
		}
	}
}
