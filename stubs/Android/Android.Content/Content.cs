// Stands in for android.content: ContextWrapper, Intent, IntentFilter, ComponentName, BroadcastReceiver, service connections, content resolver.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Database;
using Android.OS;

namespace Android.Content
{
    public class ContextWrapper : Context
    {
        Context baseContext;
        public ContextWrapper() { }
        public ContextWrapper(Context @base) { baseContext = @base; }
        public Context BaseContext => baseContext ?? DeviceHost.Application;
        protected virtual void AttachBaseContext(Context @base) { baseContext = @base; }
        internal void AttachBase(Context @base) => AttachBaseContext(@base);
    }

    public class ContextThemeWrapper : ContextWrapper { }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 1, ClearTask = 0x8000, NoAnimation = 0x10000, ReorderToFront = 0x20000, ResetTaskIfNeeded = 0x200000,
        BroughtToFront = 0x400000, ExcludeFromRecents = 0x800000, ClearTop = 0x4000000, MultipleTask = 0x8000000,
        NewTask = 0x10000000, SingleTop = 0x20000000, NoHistory = 0x40000000,
    }

    [Flags] public enum Bind { AutoCreate = 1, DebugUnbind = 2, NotForeground = 4 }
    [Flags] public enum FileCreationMode { Private = 0, WorldReadable = 1, WorldWriteable = 2, MultiProcess = 4, Append = 32768 }
    public enum IntentFilterPriority { LowPriority = -1000, HighPriority = 1000 }

    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionMain = "android.intent.action.MAIN", ActionView = "android.intent.action.VIEW",
            ActionAssist = "android.intent.action.ASSIST", ActionBootCompleted = "android.intent.action.BOOT_COMPLETED",
            ActionCallButton = "android.intent.action.CALL_BUTTON", ActionDelete = "android.intent.action.DELETE",
            ActionDial = "android.intent.action.DIAL", ActionInstallPackage = "android.intent.action.INSTALL_PACKAGE",
            ActionBatteryChanged = "android.intent.action.BATTERY_CHANGED",
            CategoryDefault = "android.intent.category.DEFAULT", CategoryHome = "android.intent.category.HOME",
            CategoryBrowsable = "android.intent.category.BROWSABLE", CategoryLauncher = "android.intent.category.LAUNCHER",
            ExtraShortcutIconResource = "android.intent.extra.shortcut.ICON_RESOURCE", ExtraShortcutIntent = "android.intent.extra.shortcut.INTENT",
            ExtraShortcutName = "android.intent.extra.shortcut.NAME";

        readonly List<string> categories = new List<string>();
        Bundle extras;

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, Type type) { Component = new ComponentName(packageContext, type); }
        public Intent(Intent o)
        {
            Action = o.Action; Data = o.Data; Type = o.Type; Package = o.Package; Component = o.Component; Flags = o.Flags;
            categories.AddRange(o.categories);
            if (o.extras != null) extras = new Bundle(o.extras);
        }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; private set; }
        public string Package { get; private set; }
        public ComponentName Component { get; set; }
        public ActivityFlags Flags { get; set; }
        public ICollection<string> Categories => categories.Count == 0 ? null : categories;
        public Bundle Extras => extras == null ? null : new Bundle(extras);

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; Type = null; return this; }
        public Intent SetType(string type) { Type = type; Data = null; return this; }
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
        public Intent SetPackage(string packageName) { Package = packageName; return this; }
        public Intent SetComponent(ComponentName component) { Component = component; return this; }
        public Intent SetClassName(string packageName, string className) { Component = new ComponentName(packageName, className); return this; }
        public Intent SetClassName(Context packageContext, string className) { Component = new ComponentName(packageContext, className); return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddCategory(string category) { if (!categories.Contains(category)) categories.Add(category); return this; }
        public bool HasCategory(string category) => categories.Contains(category);

        Intent Put(string name, object value) { (extras ??= new Bundle()).Put(name, value); return this; }
        public Intent PutExtra(string name, string value) => Put(name, value);
        public Intent PutExtra(string name, int value) => Put(name, value);
        public Intent PutExtra(string name, long value) => Put(name, value);
        public Intent PutExtra(string name, bool value) => Put(name, value);
        public Intent PutExtra(string name, double value) => Put(name, value);
        public Intent PutExtra(string name, float value) => Put(name, value);
        public Intent PutExtra(string name, string[] value) => Put(name, value);
        public Intent PutExtra(string name, int[] value) => Put(name, value);
        public Intent PutExtra(string name, Bundle value) => Put(name, value);
        public Intent PutExtra(string name, IParcelable value) => Put(name, value);
        public string GetStringExtra(string name) => extras?.GetString(name);
        public int GetIntExtra(string name, int defaultValue) => extras == null ? defaultValue : extras.GetInt(name, defaultValue);
        public Java.Lang.Object GetParcelableExtra(string name) => extras?.GetParcelable(name);

        public override string ToString() =>
            "Intent { " + string.Join(" ", new[] { Action == null ? null : "act=" + Action, Data == null ? null : "dat=" + Data, Type == null ? null : "typ=" + Type,
                Component == null ? null : "cmp=" + Component.FlattenToString(), Package == null ? null : "pkg=" + Package, extras == null ? null : "(has extras)" }.Where(s => s != null)) + " }";

        public sealed class ShortcutIconResource : Java.Lang.Object, IParcelable
        {
            public string PackageName { get; set; }
            public string ResourceName { get; set; }
            public static ShortcutIconResource FromContext(Context context, int resourceId) =>
                new ShortcutIconResource { PackageName = context.PackageName, ResourceName = Android.Content.Res.ResourceTable.FullName(resourceId) };
        }
    }

    public class IntentFilter : Java.Lang.Object
    {
        readonly List<string> actions = new List<string>(), categories = new List<string>();
        public IntentFilter() { }
        public IntentFilter(string action) { actions.Add(action); }
        public int Priority { get; set; }
        public void AddCategory(string category) => categories.Add(category);
        internal bool Match(Intent intent) => intent.Action != null && actions.Contains(intent.Action);
    }

    public sealed class ComponentName : Java.Lang.Object
    {
        internal readonly Type Type;
        public ComponentName(string pkg, string cls) { PackageName = pkg; ClassName = cls; }
        public ComponentName(Context pkg, string cls) : this(pkg.PackageName, cls) { }
        public ComponentName(Context pkg, Type cls) : this(pkg.PackageName, JavaName(cls)) { Type = cls; }
        public string PackageName { get; }
        public string ClassName { get; }
        public string FlattenToString() => PackageName + "/" + ClassName;
        public static ComponentName UnflattenFromString(string str)
        {
            int sep = str?.IndexOf('/') ?? -1;
            if (sep < 0) return null;
            string pkg = str.Substring(0, sep), cls = str.Substring(sep + 1);
            return new ComponentName(pkg, cls.StartsWith(".") ? pkg + cls : cls);
        }

        /// <summary>The Java class name Xamarin gives a type: the Name of its [Activity]/[Service]/[BroadcastReceiver], else the lower-case namespace and the name.</summary>
        internal static string JavaName(Type t)
        {
            var named = t.GetCustomAttributes(false).Select(a => a switch { ActivityAttribute x => x.Name, ServiceAttribute x => x.Name, BroadcastReceiverAttribute x => x.Name, _ => null }).FirstOrDefault(n => n != null);
            return named ?? (t.Namespace == null ? t.Name : t.Namespace.ToLowerInvariant() + "." + t.Name);
        }
        public override string ToString() => "ComponentInfo{" + FlattenToString() + "}";
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
        public int ResultCode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public string Name { get; set; }
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
        public string Label { get; set; }
        public string Permission { get; set; }
    }

    public interface IServiceConnection
    {
        void OnServiceConnected(ComponentName name, IBinder service);
        void OnServiceDisconnected(ComponentName name);
    }

    public interface ISharedPreferences
    {
        IDictionary<string, object> All { get; }
        bool Contains(string key);
        ISharedPreferencesEditor Edit();
        bool GetBoolean(string key, bool defValue);
        int GetInt(string key, int defValue);
        long GetLong(string key, long defValue);
        string GetString(string key, string defValue);
    }

    public interface ISharedPreferencesEditor
    {
        void Apply();
        ISharedPreferencesEditor Clear();
        bool Commit();
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutLong(string key, long value);
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor Remove(string key);
    }

    /// <summary>Preferences kept in memory and in shared_prefs/NAME.xml under the device-data folder, in Android's format.</summary>
    sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        static readonly Dictionary<string, SharedPreferences> open = new Dictionary<string, SharedPreferences>();
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly string file;

        internal static SharedPreferences Get(string name)
        {
            lock (open) return open.TryGetValue(name, out var p) ? p : open[name] = new SharedPreferences(name);
        }

        SharedPreferences(string name)
        {
            file = System.IO.Path.Combine(DeviceHost.DataPath("data", "shared_prefs"), name + ".xml");
            if (!System.IO.File.Exists(file)) return;
            foreach (var e in System.Xml.Linq.XElement.Load(file).Elements())
            {
                string key = (string)e.Attribute("name"), v = (string)e.Attribute("value") ?? e.Value;
                values[key] = e.Name.LocalName switch { "int" => int.Parse(v), "long" => long.Parse(v), "boolean" => bool.Parse(v), "float" => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture), _ => (object)v };
            }
        }

        T Read<T>(string key, T def) { lock (values) return values.TryGetValue(key, out var v) && v is T t ? t : def; }
        public IDictionary<string, object> All { get { lock (values) return new Dictionary<string, object>(values); } }
        public bool Contains(string key) { lock (values) return values.ContainsKey(key); }
        public ISharedPreferencesEditor Edit() => new Editor(this);
        public bool GetBoolean(string key, bool defValue) => Read(key, defValue);
        public int GetInt(string key, int defValue) => Read(key, defValue);
        public long GetLong(string key, long defValue) => Read(key, defValue);
        public string GetString(string key, string defValue) => Read(key, defValue);

        void Save()
        {
            var map = new System.Xml.Linq.XElement("map");
            foreach (var kv in values)
            {
                string type = kv.Value switch { int _ => "int", long _ => "long", bool _ => "boolean", float _ => "float", _ => "string" };
                var e = new System.Xml.Linq.XElement(type, new System.Xml.Linq.XAttribute("name", kv.Key));
                if (type == "string") e.Value = kv.Value.ToString(); else e.SetAttributeValue("value", System.Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture).ToLowerInvariant());
                map.Add(e);
            }
            map.Save(file);
        }

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences prefs;
            readonly Dictionary<string, object> changes = new Dictionary<string, object>();
            bool clear;
            public Editor(SharedPreferences prefs) { this.prefs = prefs; }
            ISharedPreferencesEditor Put(string key, object value) { changes[key] = value; return this; }
            public void Apply() => Commit();
            public ISharedPreferencesEditor Clear() { clear = true; return this; }
            public bool Commit()
            {
                lock (prefs.values)
                {
                    if (clear) prefs.values.Clear();
                    foreach (var kv in changes) if (kv.Value == null) prefs.values.Remove(kv.Key); else prefs.values[kv.Key] = kv.Value;
                    prefs.Save();
                }
                return true;
            }
            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
            public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
            public ISharedPreferencesEditor Remove(string key) => Put(key, null);
        }
    }

    public sealed class ContentValues : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        public void Put(string key, string value) => Values[key] = value;
        public void Put(string key, int value) => Values[key] = value;
        public void Put(string key, long value) => Values[key] = value;
        public void Put(string key, bool value) => Values[key] = value;
        public void Put(string key, double value) => Values[key] = value;
        public void Put(string key, float value) => Values[key] = value;
        public int Size() => Values.Count;
        public ICollection<string> KeySet() => Values.Keys;
    }

    /// <summary>Content providers as in-memory tables keyed by URI; selections of the form "col = ?" / "col=value" joined by AND.
    /// The contacts provider's tables are kept in the device's data folder (data/contacts), as a phone keeps its contacts.</summary>
    public class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Instance = new ContentResolver();
        readonly Dictionary<string, List<Dictionary<string, object>>> tables = new Dictionary<string, List<Dictionary<string, object>>>();
        public static bool MasterSyncAutomatically { get; set; } = true;

        List<Dictionary<string, object>> Table(Android.Net.Uri uri)
        {
            var k = uri.ToString().Split('?')[0];
            if (tables.TryGetValue(k, out var t)) return t;
            t = tables[k] = new List<Dictionary<string, object>>();
            if (Kept(k) && System.IO.File.Exists(KeptFile(k)))
                t.AddRange(System.Text.Json.JsonSerializer.Deserialize<List<Dictionary<string, string>>>(System.IO.File.ReadAllText(KeptFile(k))).Select(r => r.ToDictionary(kv => kv.Key, kv => (object)kv.Value)));
            return t;
        }

        static bool Kept(string table) => table.StartsWith("content://com.android.contacts/");
        static string KeptFile(string table) => System.IO.Path.Combine(DeviceHost.DataPath("data", "contacts"), table.Substring(table.LastIndexOf('/') + 1) + ".json");

        void Save(Android.Net.Uri uri)
        {
            var k = uri.ToString().Split('?')[0];
            if (Kept(k)) System.IO.File.WriteAllText(KeptFile(k), System.Text.Json.JsonSerializer.Serialize(Table(uri).Select(r => r.ToDictionary(kv => kv.Key,
                kv => Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture)))));
        }

        static IEnumerable<Dictionary<string, object>> Select(List<Dictionary<string, object>> rows, string selection, string[] args)
        {
            if (string.IsNullOrWhiteSpace(selection)) return rows;
            int next = 0;
            var tests = selection.Split(new[] { " AND ", " and " }, StringSplitOptions.None).Select(c =>
            {
                var p = c.Split('=');
                string col = p[0].Trim(), val = p[1].Trim().Trim('\'', '"');
                if (val == "?") val = args[next++];
                return (col, val);
            }).ToList();
            return rows.Where(r => tests.All(t => r.TryGetValue(t.col, out var v) && Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture) == t.val));
        }

        public ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            lock (tables)
            {
                var rows = Select(Table(uri), selection, selectionArgs).ToList();
                var cols = projection ?? rows.SelectMany(r => r.Keys).Distinct().OrderBy(c => c == "_id" ? 0 : 1).ToArray();
                var cursor = new MatrixCursor(cols);
                foreach (var r in rows) cursor.AddRow(cols.Select(c => r.TryGetValue(c, out var v) ? v : null).ToArray());
                return cursor;
            }
        }

        public Android.Net.Uri Insert(Android.Net.Uri uri, ContentValues values)
        {
            lock (tables)
            {
                var t = Table(uri);
                var row = new Dictionary<string, object>(values.Values) { ["_id"] = t.Select(r => r.TryGetValue("_id", out var id) ? Convert.ToInt64(id) : 0).DefaultIfEmpty(0).Max() + 1 };
                t.Add(row);
                Save(uri);
                return Android.Net.Uri.WithAppendedPath(uri, row["_id"].ToString());
            }
        }

        public int Update(Android.Net.Uri uri, ContentValues values, string where, string[] selectionArgs)
        {
            lock (tables)
            {
                var t = Table(uri);
                if (t.Count == 0 && where == null) t.Add(new Dictionary<string, object>());
                var rows = Select(t, where, selectionArgs).ToList();
                foreach (var r in rows) foreach (var kv in values.Values) r[kv.Key] = kv.Value;
                Save(uri);
                return rows.Count;
            }
        }

        public int Delete(Android.Net.Uri uri, string where, string[] selectionArgs)
        {
            lock (tables) { var t = Table(uri); var rows = Select(t, where, selectionArgs).ToList(); t.RemoveAll(rows.Contains); Save(uri); return rows.Count; }
        }
    }

    public class ContentProviderClient : Java.Lang.Object { }
    public class SyncResult : Java.Lang.Object { }

    public abstract class AbstractThreadedSyncAdapter : Java.Lang.Object
    {
        readonly Binder binder = new Binder();
        protected AbstractThreadedSyncAdapter(Context context, bool autoInitialize) { Context = context; }
        public Context Context { get; }
        public IBinder SyncAdapterBinder => binder;
        public abstract void OnPerformSync(Android.Accounts.Account account, Bundle extras, string authority, ContentProviderClient provider, SyncResult syncResult);
    }
}
