// Stands in for android.provider: system/secure settings (kept by the content resolver, with the device's defaults), and the
// contracts (MediaStore, CallLog, ContactsContract) the app names.
using System.Collections.Generic;
using Android.Content;
using Android.Database;

namespace Android.Provider
{
    public enum PhoneDataKind { Custom = 0, Home = 1, Mobile = 2, Work = 3, FaxWork = 4, FaxHome = 5, Pager = 6, Other = 7 }
    public enum SecureLocationMode { Off = 0, SensorsOnly = 1, BatterySaving = 2, HighAccuracy = 3 }

    public sealed class Settings : Java.Lang.Object
    {
        public const string ActionSettings = "android.settings.SETTINGS", ActionSecuritySettings = "android.settings.SECURITY_SETTINGS",
            ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS", ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS",
            ActionManageUnknownAppSources = "android.settings.MANAGE_UNKNOWN_APP_SOURCES", ActionRequestIgnoreBatteryOptimizations = "android.settings.REQUEST_IGNORE_BATTERY_OPTIMIZATIONS";

        public class SettingNotFoundException : Android.Util.AndroidException { public SettingNotFoundException(string msg) : base(msg) { } }

        /// <summary>One settings table ("system" or "secure") as name/value rows of the content resolver; the device's defaults until set.</summary>
        public abstract class NameValueTable : Java.Lang.Object
        {
            internal static string Get(ContentResolver cr, string table, string name, IDictionary<string, string> defaults)
            {
                using var c = cr.Query(Android.Net.Uri.Parse("content://settings/" + table), new[] { "value" }, "name = ?", new[] { name }, null);
                return c.MoveToFirst() ? c.GetString(0) : defaults.TryGetValue(name, out var d) ? d : null;
            }
            internal static bool Put(ContentResolver cr, string table, string name, string value)
            {
                var uri = Android.Net.Uri.Parse("content://settings/" + table);
                var values = new ContentValues(); values.Put("name", name); values.Put("value", value);
                if (cr.Update(uri, values, "name = ?", new[] { name }) == 0) cr.Insert(uri, values);
                return true;
            }
            internal static int Int(string v, string name) => int.TryParse(v, out var i) ? i : throw new SettingNotFoundException(name);
        }

        public sealed class System : NameValueTable
        {
            public const string AirplaneModeOn = "airplane_mode_on", ScreenOffTimeout = "screen_off_timeout", ScreenBrightness = "screen_brightness";
            static readonly Dictionary<string, string> defaults = new Dictionary<string, string> { [AirplaneModeOn] = "0", [ScreenOffTimeout] = "60000", [ScreenBrightness] = "128" };
            public static string GetString(ContentResolver resolver, string name) => Get(resolver, "system", name, defaults);
            public static int GetInt(ContentResolver cr, string name) => Int(GetString(cr, name), name);
            public static int GetInt(ContentResolver cr, string name, int def) => int.TryParse(GetString(cr, name), out var i) ? i : def;
            public static bool PutInt(ContentResolver cr, string name, int value) => Put(cr, "system", name, value.ToString());
            public static bool PutString(ContentResolver resolver, string name, string value) => Put(resolver, "system", name, value);
        }

        public sealed class Secure : NameValueTable
        {
            public const string LocationMode = "location_mode", InstallNonMarketApps = "install_non_market_apps", AndroidId = "android_id";
            static readonly Dictionary<string, string> defaults = new Dictionary<string, string> { [LocationMode] = "3", [InstallNonMarketApps] = "1", [AndroidId] = "9774d56d682e549c" };
            public static string GetString(ContentResolver resolver, string name) => Get(resolver, "secure", name, defaults);
            public static int GetInt(ContentResolver cr, string name) => Int(GetString(cr, name), name);
            public static int GetInt(ContentResolver cr, string name, int def) => int.TryParse(GetString(cr, name), out var i) ? i : def;
            public static bool PutInt(ContentResolver cr, string name, int value) => Put(cr, "secure", name, value.ToString());
        }
    }

    public sealed class MediaStore : Java.Lang.Object
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE", ExtraOutput = "output";
    }

    public sealed class CallLog : Java.Lang.Object
    {
        public sealed class Calls : Java.Lang.Object
        {
            public static Android.Net.Uri ContentUri => Android.Net.Uri.Parse("content://call_log/calls");
        }
    }

    public sealed class ContactsContract : Java.Lang.Object
    {
        public const string CallerIsSyncadapter = "caller_is_syncadapter";

        public sealed class RawContacts : Java.Lang.Object
        {
            public static Android.Net.Uri ContentUri => Android.Net.Uri.Parse("content://com.android.contacts/raw_contacts");
            public static class InterfaceConsts { public const string Id = "_id", AccountType = "account_type", AccountName = "account_name"; }
        }

        public sealed class Data : Java.Lang.Object
        {
            public static Android.Net.Uri ContentUri => Android.Net.Uri.Parse("content://com.android.contacts/data");
            public static class InterfaceConsts { public const string Id = "_id", RawContactId = "raw_contact_id", Mimetype = "mimetype", Data1 = "data1", Data2 = "data2"; }
        }

        public sealed class Groups : Java.Lang.Object
        {
            public static Android.Net.Uri ContentUri => Android.Net.Uri.Parse("content://com.android.contacts/groups");
            public static class InterfaceConsts { public const string Id = "_id", Title = "title", AccountType = "account_type", AccountName = "account_name"; }
        }

        public sealed class CommonDataKinds : Java.Lang.Object
        {
            public sealed class Phone : Java.Lang.Object { public const string ContentItemType = "vnd.android.cursor.item/phone_v2"; }
            public sealed class Email : Java.Lang.Object { public const string ContentItemType = "vnd.android.cursor.item/email_v2"; }
            public sealed class StructuredName : Java.Lang.Object { public const string ContentItemType = "vnd.android.cursor.item/name"; }
            public sealed class GroupMembership : Java.Lang.Object { public const string ContentItemType = "vnd.android.cursor.item/group_membership"; }
        }
    }
}

namespace Android.Content
{
    public static class ContentUris
    {
        public static long ParseId(Android.Net.Uri contentUri) => long.TryParse(contentUri.LastPathSegment, out var id) ? id : -1;
    }
}
