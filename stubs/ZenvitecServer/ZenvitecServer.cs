// Stand-in for the Zenvitec back office (Server / NP Server and the download hosts): answers the Ctm*/Sts*.aspx pages, the SOAP upload service and the download files the app requests, from data files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace ZenvitecServer
{
    public static partial class Program
    {
        const string Ok = @"SUCCESS=TRUE\";
        static readonly string[] AcknowledgedPages = { "LogonReport", "LogoffReport", "ReportVehicleCheck", "SendOutgoingMessage", "SendLateAdvice", "SendDelayAdvice",
            "ReportNoAccess", "SubmitAccidentClaim", "FailedTranslation", "SendPicture", "SendLogoffWarning", "SendDiagnosticEmail" };
        // LogonAndGet answer after PocText/PodText, in the order TsCommunications.LogonAndGet reads it: setting=default, or @computed part.
        static readonly string[] LogonFields = { "@Legs", "GpsModuleEnabled=0", "NoOverNightStay=0", "Expenses1=", "Expenses2=", "Expenses3=", "@Date",
            "LateReason1=", "LateReason2=", "DelayOptions=", "NewCabFile=", "TimeModuleEnabled=0", "TrafficModuleEnabled=0", "MaintenanceModuleEnabled=0", "@Defects",
            "LoggedOffTracking=0", "JobErrorTypes=", "JobErrorUrgency=", "SuggestedRegistrations=", "DualLogon=0", "DoubleSignature=0", "UnlockedApps=",
            "ShowTickButton=0", "LockContacts=0", "FuelGauge=0", "PrivilegedUser=1", "ForceCorrectOdoEntry=0", "HideTrailerPrompt=0", "HideRegistrationPrompt=0",
            "LogonToAccessContacts=0", "AutoLogoffHour=", "PhotoPodOverride=0", "PhotoPodCamQuality=", "PhotoPodCamWidth=", "PhotoPodCamHeight=", "SimpleLogon=0",
            "OneCollectionAtATime=0", "Disclaimer=", "NoVoiceCheck=1", "ScanParameters=", "HideTachoButton=0", "LogoffCheck=", "DailyExceptionLimit=30",
            "VehicleType=", "DefectCheckFolders=", "NumericTicketEntry=0", "HideBulkAndOtherFuel=false", "ShowFuelCardEntry=false", "NightOutOptions=",
            "ShowAccidentClaimForm=false", "TrailerLegend=Trailer", "MandatoryFuelEntry=false", "MandatoryExpensesEntry=false", "FuelNames=",
            "PostJobCompletionChecksTitle=", "PostJobCompletionSignatoryTitle=", "AndroidSpecificChecks=false", "UseStsCheckDownload=True", "Reserved=0",
            "MonthlyDataAllowance=0", "DataAllowanceStartDay=1", "DefaultNACContact=", "NACContactMandatory=0", "DistanceTracking=0", "DistanceTrackingLogging=0",
            "DriverFolder=", "EquipmentChecks=0", "HidePODButton=0", "HideStatusButton=0", "InsuranceDetails=", "AskForEmailAtSignature=0", "PreciseFuelEntry=0",
            "ETAButtonTriggers=", "QuickOnSitePhotos=0", "HideSealNumberEntry=0", "ShowTrailEntryWhileOnSite=0", "RedJobButtonTrigger=", "LockdownVersion=",
            "LockdownFile=", "LockdownFileSize=0", "RequireOnSitePhotoTrigger=", "PosHistorySaveInterval=59", "StationaryPosInterval=480", "SendLogoffWarnings=0",
            "EnablePaymentScreen=0", "EmailForPhotoSend=", "NewScannerParams=", "AppName=", "Logo=", "BackgroundColor=", "SplashScreenBarColor=", "ScanTicketEntry=0",
            "DebugSettings=", "MinimumTrackingDuration=", "PostSignatureFeedbackQandA=", "SkipLogonVehicleChecks=0", "HideOdometer=0", "DelayAdviceRenamed=",
            "OldPinLogon=0", "CustomIconLastModified=", "CustomJobIcons=", "GdprMessage=", "OneJobAtATime=0", "DefectPhotoRequired=0", "OnsiteWarningMaxDistance=0",
            "AdjustSequenceNumberEnabled=False", "ReportFailedTranslation=0", "MobileGeofenceDistance=0", "CustomMainMenu=Jobs,Contacts,Messages,Logoff",
            "DisableLoadEdit=False", "UseNilDefects=False", "RequiredRegulationChecks=", "CompleteCheckAfterAccident=False", "AlwaysShowPlannedAppointmentTimes=False",
            "DriverDepotList=", "AccidentRequiredPhotos=", "EnableWeekendHolidayRequests=False", "EnableManualBarcodeEntry=False", "ApproachingSmsMessage=" };
        static readonly string[] LegStates = { "StartOnSiteTimestamp", "StartCompleteTimestamp", "FinishOnSiteTimestamp", "FinishCompleteTimestamp" };

        static string DataDir, ReceivedDir;
        static int Seq;
        static readonly Dictionary<string, JsonObject> Companies = new Dictionary<string, JsonObject>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, int> UploadChunks = new Dictionary<string, int>();
        static readonly Dictionary<string, int> MessagesSent = new Dictionary<string, int>();
        static readonly object Lock = new object();

        public static void Main(string[] args)
        {
            int port = 5080;
            DataDir = Path.Combine(AppContext.BaseDirectory, "data");
            ReceivedDir = "received";
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data") DataDir = args[++i];
                else if (args[i] == "--received") ReceivedDir = args[++i];
                else port = int.Parse(args[i]);
            }
            foreach (string dir in Directory.GetDirectories(DataDir).Where(d => File.Exists(Path.Combine(d, "company.json"))))
                Companies[Path.GetFileName(dir)] = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "company.json"))).AsObject();
            Directory.CreateDirectory(ReceivedDir);
            Seq = Directory.GetFiles(ReceivedDir).Length;

            WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            WebApplication app = builder.Build();
            app.Urls.Clear();
            app.Urls.Add("http://127.0.0.1:" + port);
            app.Lifetime.ApplicationStarted.Register(() => Console.WriteLine("ZenvitecServer listening on http://127.0.0.1:" + port + " data=" + DataDir + " received=" + ReceivedDir));
            app.Run(Handle);
            app.Run();
        }

        static async Task Handle(HttpContext ctx)
        {
            string body = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
            string path = ctx.Request.Path.Value ?? "/";
            string rawQuery = (ctx.Request.QueryString.Value ?? "").TrimStart('?');
            Match m = Regex.Match(path.Substring(path.LastIndexOf('/') + 1), @"^(Ctm|Sts)(\w+?)(V\d+)?\.as[mp]x$", RegexOptions.IgnoreCase);
            bool np = m.Success && m.Groups[1].Value.Equals("Sts", StringComparison.OrdinalIgnoreCase);
            var q = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string part in rawQuery.Split('&'))
            {
                int e = part.IndexOf('=');
                if (e > 0) q.TryAdd(part.Substring(0, e), np ? WebUtility.UrlDecode(part.Substring(e + 1)) : Uri.UnescapeDataString(part.Substring(e + 1)));
            }
            string page = m.Success ? m.Groups[2].Value : Regex.Replace(path.Trim('/'), @"[^\w.]", "_");
            int status = 200;
            string answer, contentType = "text/plain; charset=utf-8";
            lock (Lock)
            {
                if (page == "UploadService") page = Regex.Match(body, @"<(\w+) xmlns=""http://tempuri.org/").Groups[1].Value;
                File.WriteAllText(Path.Combine(ReceivedDir, string.Format("{0:D5}_{1}.txt", ++Seq, page)), "PAGE " + page + "\nPATH " + path + "\nQUERY " + rawQuery + "\n\n" + body);
                string Q(string k) => q.TryGetValue(k, out string v) ? v : "";
                string dk = new[] { "DK", "DatabaseKey", "Company" }.Select(Q).FirstOrDefault(v => v != "")?.ToUpper() ?? "";
                Companies.TryGetValue(dk, out JsonObject c);
                JsonObject u = Users(c).FirstOrDefault(x => S(x, "Id") == new[] { "UK", "UserKey" }.Select(Q).FirstOrDefault(v => v != ""));
                JsonObject leg = Users(c).SelectMany(x => Arr(x, "Legs")).FirstOrDefault(l => S(l, "Id") == (Q("LegKey") + Q("LegID")));
                if (!m.Success)
                    answer = path.StartsWith("/LiveHelp/") ? LiveHelp(path.Substring("/LiveHelp/".Length), Q) : Download(path, ref status);
                else if (page == "LogonAndGet")
                    answer = Logon(ctx, path, Q, c, dk);
                else if (page == "GetAssignedLegs")
                    answer = u == null ? Item("0") + Item(DateTime.Now.Ticks.ToString()) : Legs(u, dk, np, true) + Item(DateTime.Now.Ticks.ToString());
                else if (page == "UpdateLegReport" || page == "AdjustLegSequenceNumber")
                {
                    if (leg != null)
                    {
                        foreach (string k in LegStates) if (long.TryParse(Q(k), out long t) && t > 0) leg[k] = t.ToString();
                        foreach (string k in new[] { "ContainerNumber", "SealNumber", "Trailer" }) if (Q(k) != "") leg[k] = Q(k);
                        if (Q("AcceptedFlag") == "True") leg["Accepted"] = true;
                        if (Q("SequenceNumber") != "") leg["Sequence"] = Q("SequenceNumber");
                    }
                    answer = Ok;
                }
                else if (page == "UpdateStatusReport" || page == "ProcessUserMessages")
                {
                    string key = dk + "/" + S(u, "Id");
                    MessagesSent.TryGetValue(key, out int sent);
                    JsonObject msg = Arr(u, "Messages").Skip(sent).FirstOrDefault();
                    MessagesSent[key] = sent + (msg == null ? 0 : 1);
                    answer = msg == null ? "" : S(msg, "Command") != "" ? S(msg, "Command") : (S(msg, "Id") == "" ? "" : S(msg, "Id") + ":") + "Message from " + S(msg, "From") + ": " + S(msg, "Text");
                    if (Setting(c, u, "SendDiagnosticEmail", "0") == "1") answer += "~";
                }
                else if (page == "PdaDefectCheck")
                    answer = Defects(c, Q("cab"), Q("trailer")) + Item(S(Obj(c, "Settings"), "DefectCheckMessage"));
                else if (page == "ReportVehicleDefect" && c != null)
                {
                    JsonArray defects = (c["Defects"] ??= new JsonArray()).AsArray();
                    int number = defects.Select(d => int.Parse(S(d.AsObject(), "Number"))).DefaultIfEmpty(1000).Max() + 1;
                    defects.Add(new JsonObject { ["Number"] = number, ["Cab"] = Q("Cab"), ["Trailer"] = Q("Trailer"), ["Category"] = Q("Category"),
                        ["SubCategory"] = Q("SubCategory"), ["OpSecCond"] = Q("OpSecCond"), ["Summary"] = Q("Summary"), ["Notes"] = "" });
                    answer = Ok;
                }
                else if (page == "ReportVehicleOK" && c != null)
                {
                    JsonArray defects = (c["Defects"] ??= new JsonArray()).AsArray();
                    foreach (JsonNode d in defects.Where(d => S(d.AsObject(), "Cab").Equals(Q("Cab"), StringComparison.OrdinalIgnoreCase) && S(d.AsObject(), "Category") == Q("Category")).ToList())
                        defects.Remove(d);
                    answer = Ok;
                }
                else if (page == "CurrentDateTime")
                    answer = Item(DateTime.Now.Ticks.ToString());
                else if (page == "GetMobileVersion")
                    answer = S(Obj(c, "Settings"), "MobileVersionPath") == "" ? "NO UPDATE" : Ok + S(Obj(c, "Settings"), "MobileVersionPath");
                else if (page == "GetDefectsFolder")
                {
                    string type = VehicleType(c, Q("Cab"));
                    answer = Ok + type + "," + FolderList(dk, type, Setting(c, u, "DriverFolder", ""));
                }
                else if (page == "GetMobileFile")
                {
                    string[] parts = Q("Type").Split('?')[0].Split('\\', '/').Where(p => p != "").ToArray();
                    string key = parts.LastOrDefault() ?? "";
                    answer = CheckFile(dk, string.Join("/", parts.Take(parts.Length - 1)) + "/", Regex.IsMatch(key, @"^\d+$") ? "Defect" + key : key, ref status);
                }
                else if (page == "SubmitPostScan")
                    answer = "SUCCESS=TRUE";
                else if (page == "HolidayInterfaceReq")
                    answer = Holidays(c, u, Q("requestType"), Q("holDate"), Q("reqReason"));
                else if (page == "UploadFile" || page == "AssembleFile")
                {
                    if (page == "UploadFile") SaveChunk(Cdata(body, "FilePath"), Convert.FromBase64String(Cdata(body, "f")));
                    contentType = "text/xml; charset=utf-8";
                    answer = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><" + page
                        + "Response xmlns=\"http://tempuri.org/\"><" + page + "Result>" + Ok + "</" + page + "Result></" + page + "Response></soap:Body></soap:Envelope>";
                }
                else if (page == "SOP") // the document links of a message or job, as a page of links
                    answer = "<html><body>" + string.Concat(Q("DocLinks").Split('@').Select(l => l.Trim(' ', '+', ';', ',')).Where(l => l != "")
                        .Select(l => "<p><a href=\"http://" + l.Replace('\\', '/') + "\">" + l.Substring(l.LastIndexOf('\\') + 1) + "</a></p>")) + "</body></html>";
                else if (AcknowledgedPages.Contains(page))
                    answer = Ok;
                else
                {
                    status = 404;
                    answer = "Unknown page " + page;
                }
            }
            byte[] bytes = Encoding.UTF8.GetBytes(answer);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = contentType;
            ctx.Response.ContentLength = bytes.Length;
            await ctx.Response.Body.WriteAsync(bytes);
        }

        static string Logon(HttpContext ctx, string path, Func<string, string> Q, JsonObject c, string dk)
        {
            string pin = Q("k"), error = null;
            JsonObject u = null;
            if (c == null) error = "the user name or company name supplied was invalid";
            else if (pin != "")
            {
                u = Users(c).FirstOrDefault(x => S(x, "Pin") == pin);
                if (u == null) error = "the user name or company name supplied was invalid";
            }
            else if (Q("b") == "") error = "no username was supplied";
            else
            {
                u = Users(c).FirstOrDefault(x => S(x, "Username").Equals(Q("b"), StringComparison.OrdinalIgnoreCase));
                if (u == null) error = "the user name or company name supplied was invalid";
                else if (S(u, "Password") != Q("c")) error = "the password supplied was incorrect";
            }
            if (error != null) return Items("0", "", "False", "", "", "Zenvitec cannot log you on - " + error);

            string npServer = Setting(c, u, "NPServer", "http://" + ctx.Request.Host + path.Substring(0, path.LastIndexOf('/')));
            string features = Setting(c, u, "NewPlatformFeatureString", "");
            string vehicleType = VehicleType(c, Q("d"));
            var computed = new Dictionary<string, string>
            {
                ["VehicleType"] = vehicleType,
                ["DefectCheckFolders"] = FolderList(dk, vehicleType, Setting(c, u, "DriverFolder", "")),
                ["GdprMessage"] = long.TryParse(Q("q"), out long accepted) && accepted > 0 ? "" : Setting(c, u, "GdprMessage", ""),
            };
            DateTime now = DateTime.Now;
            var sb = new StringBuilder(Items(S(u, "Id"), S(u, "Name"), "True", npServer, features));
            if (pin != "") sb.Append(Items(S(u, "Username"), S(u, "Password"), S(u, "JobNumber")));
            sb.Append(Items(Setting(c, u, "PocText", "Goods collected in good condition"), Setting(c, u, "PodText", "Goods received in good condition/Signed/0")));
            foreach (string field in LogonFields)
            {
                string[] nv = field.Split('=', 2);
                if (field == "@Legs") sb.Append(Legs(u, dk, npServer != "" && features.Contains("JobsRefresh", StringComparison.OrdinalIgnoreCase), false));
                else if (field == "@Date") sb.Append(Items(now.Year.ToString(), now.Month.ToString(), now.Day.ToString(), now.Hour.ToString(), now.Minute.ToString()));
                else if (field == "@Defects") sb.Append(Defects(c, Q("d"), Q("e")) + Item(Setting(c, u, "DefectCheckMessage", "")));
                else sb.Append(Item(computed.TryGetValue(nv[0], out string v) ? v : Setting(c, u, nv[0], nv[1])));
            }
            return sb.ToString();
        }

        static string Legs(JsonObject u, string dk, bool np, bool refresh)
        {
            List<JsonObject> legs = Arr(u, "Legs").ToList();
            var f = new List<string> { legs.Count.ToString() };
            foreach (JsonObject l in legs)
            {
                string L(string k) => S(l, k);
                DateTime day = DateTime.Today.AddDays(L("Day") == "" ? 0 : int.Parse(L("Day")));
                string Plan(string k) => L(k) == "" ? "0" : day.Add(TimeSpan.Parse(L(k))).Ticks.ToString();
                f.AddRange(new[] { dk, L("Server"), L("Id"), L("JobNumber"), L("LegLetter"), S(u, "Id"), L("Sequence") == "" ? "0" : L("Sequence"), day.Ticks.ToString(), day.Ticks.ToString() });
                foreach (string side in new[] { "Start", "Finish" })
                {
                    f.AddRange(new[] { Plan(side + "OnSitePlan"), Plan(side + "CompletePlan") }.Concat(new[] { "Name", "ShortName", "Street", "City", "Postcode", "Lat", "Lon", "Action" }.Select(k => L(side + k))));
                    if (!np) f.Add(L(side + "ContactName"));
                    f.Add(L(side + "ContactTel"));
                }
                f.AddRange(new[] { L("ContainerNumber"), L("ContainerType"), L("ContainerState") });
                if (!np) f.Add(DateTime.Today.Ticks.ToString());
                f.AddRange(LegStates.Select(k => L(k).Contains(':') ? Plan(k) : L(k) == "" ? "0" : L(k)));
                f.AddRange(new[] { "StartNotes", "FinishNotes", "LegNotes", "StartReference", "FinishReference" }.Select(L));
                if (!np) f.Add(L("Id"));
                f.AddRange(new[] { L("VesselVoyage"), L("VesselClosingTime"), L("PortOfDestination") });
                if (!refresh) f.AddRange(new[] { L("ContainerNumber"), L("SealNumber") });
                f.AddRange(new[] { L("Accepted") == "True" ? "True" : "False", L("NAC") });
                if (np) f.AddRange(new[] { L("CustomJobIcon"), L("StartLocNotes"), L("FinishLocNotes"), L("PreJobChecksCompleted") == "True" ? "True" : "False" });
            }
            return Items(f.ToArray());
        }

        static string Defects(JsonObject c, string cab, string trailer)
        {
            List<JsonObject> found = Arr(c, "Defects").Where(d => (cab != "" && S(d, "Cab").Equals(cab, StringComparison.OrdinalIgnoreCase))
                || (trailer != "" && S(d, "Trailer").Equals(trailer, StringComparison.OrdinalIgnoreCase))).ToList();
            return Item(found.Count.ToString()) + string.Concat(found.Select(d => Items(new[] { "Number", "Cab", "Trailer", "Category", "SubCategory", "OpSecCond", "Summary", "Notes" }.Select(k => S(d, k)).ToArray())));
        }

        static string VehicleType(JsonObject c, string cab)
        {
            JsonObject v = Arr(c, "Vehicles").FirstOrDefault(x => cab != "" && S(x, "Registration").Equals(cab, StringComparison.OrdinalIgnoreCase));
            return v != null ? S(v, "Type") : S(Obj(c, "Settings"), "VehicleType");
        }

        // Check folders (folder~version) for the vehicle type and driver folder; the plain "Check Types/<type>/" last, as it names the logon check.
        static string FolderList(string dk, string vehicleType, string driverFolder)
        {
            string root = Path.Combine(DataDir, dk, "checks");
            if (dk == "" || !Directory.Exists(root)) return "";
            IEnumerable<string> folders = Directory.GetFiles(root, "DefectTop.txt", SearchOption.AllDirectories)
                .Select(f => Path.GetRelativePath(root, Path.GetDirectoryName(f)).Replace('\\', '/') + "/")
                .Where(f => !f.StartsWith("Check Types/") || f.StartsWith("Check Types/" + vehicleType + "/") || (driverFolder != "" && f.StartsWith("Check Types/" + driverFolder + "/")))
                .OrderBy(f => f.StartsWith("Check Types/") && f.Count(ch => ch == '/') == 2).ThenBy(f => f, StringComparer.Ordinal);
            return string.Join(",", folders.Select(f => f + "~" + FolderVersion(Path.Combine(root, f))));
        }

        static string FolderVersion(string dir)
        {
            string[] files = Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).ToArray();
            int defectFiles = files.Count(f => Regex.IsMatch(Path.GetFileName(f), @"^Defect\d+\.txt$"));
            return Hash(string.Concat(files.Select(f => Path.GetFileName(f) + File.ReadAllText(f)))) + "-" + Math.Max(0, defectFiles - 1);
        }

        static string CheckFile(string dk, string folder, string key, ref int status)
        {
            string dir = Path.Combine(DataDir, dk, "checks", folder);
            if (dk == "" || folder.Split('/').Contains("..") || !File.Exists(Path.Combine(dir, "DefectTop.txt")))
            {
                status = 404;
                return "";
            }
            if (key == "LastModified") return FolderVersion(dir);
            string file = Path.Combine(dir, key + ".txt");
            return File.Exists(file) ? File.ReadAllText(file) : "";
        }

        // Download hosts: MobileContacts/<DK>/ and MobileDefectCategories/<DK>/<folder>/ from the company data, anything else from data/downloads.
        static string Download(string path, ref int status)
        {
            string[] parts = path.Trim('/').Split('/');
            int at = Array.FindIndex(parts, p => p == "MobileContacts" || p == "MobileDefectCategories");
            if (at >= 0 && parts.Length > at + 2)
            {
                string dk = parts[at + 1].ToUpper(), name = Path.GetFileNameWithoutExtension(parts[parts.Length - 1]);
                if (parts[at] == "MobileDefectCategories") return CheckFile(dk, string.Join("/", parts.Skip(at + 2).Take(parts.Length - at - 3)) + "/", name, ref status);
                Companies.TryGetValue(dk, out JsonObject c);
                string contacts = string.Join("|", Arr(c, "Contacts").Select(x => string.Join(",", new[] { "Name", "Landline", "Mobile", "Email" }.Select(k => S(x, k)))));
                if (c != null && name == "LastModified") return Hash(contacts);
                if (c != null && name == "Contacts") return contacts;
            }
            else if (!parts.Contains(".."))
            {
                string file = Path.Combine(DataDir, "downloads", Path.Combine(parts));
                if (File.Exists(file)) return File.ReadAllText(file);
                string dir = Path.GetDirectoryName(file);
                if (Path.GetFileName(file) == "LastModified.txt" && Directory.Exists(dir))
                    return Hash(string.Concat(Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).Select(File.ReadAllText)));
            }
            status = 404;
            return "";
        }

        // UploadFile sends a file in chunks named <file>1, <file>2...; they are joined into the whole file under received/uploads.
        static void SaveChunk(string filePath, byte[] data)
        {
            string whole = UploadChunks.Keys.FirstOrDefault(k => filePath == k + (UploadChunks[k] + 1));
            if (whole == null)
            {
                whole = filePath.EndsWith("1") ? filePath.Substring(0, filePath.Length - 1) : filePath;
                UploadChunks[whole] = 0;
            }
            List<string> parts = whole.Split('\\', '/').Where(p => p != "" && p != "." && p != ".." && !p.EndsWith(":") && p != "inetpub").Select(p => p.Replace(':', '_')).ToList();
            int at = parts.FindIndex(p => p == "Signatures" || p == "MobileExceptions");
            string file = Path.Combine(new[] { ReceivedDir, "uploads" }.Concat(parts.Skip(Math.Max(at, 0))).ToArray());
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (var s = new FileStream(file, UploadChunks[whole]++ == 0 ? FileMode.Create : FileMode.Append)) s.Write(data);
        }

        static string Cdata(string xml, string tag) => Regex.Match(xml, "<" + tag + @">(?:<!\[CDATA\[)?(.*?)(?:\]\]>)?</" + tag + ">", RegexOptions.Singleline).Groups[1].Value;

        static string Setting(JsonObject c, JsonObject u, string name, string def) => Obj(u, "Settings")?[name] != null ? S(Obj(u, "Settings"), name) : Obj(c, "Settings")?[name] != null ? S(Obj(c, "Settings"), name) : def;

        static IEnumerable<JsonObject> Users(JsonObject c) => Arr(c, "Users");

        static IEnumerable<JsonObject> Arr(JsonObject o, string key) => (o?[key] as JsonArray)?.Select(n => n.AsObject()) ?? Enumerable.Empty<JsonObject>();

        static JsonObject Obj(JsonObject o, string key) => o?[key] as JsonObject;

        static string S(JsonObject o, string key) => !(o?[key] is JsonValue v) ? "" : v.GetValueKind() == JsonValueKind.True ? "True" : v.GetValueKind() == JsonValueKind.False ? "False" : v.ToString();

        static string Hash(string s) => Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(s))).Substring(0, 12);

        static string Item(string s) => ".|S." + s + ".|F.";

        static string Items(params string[] items) => string.Concat(items.Select(Item));
    }
}
