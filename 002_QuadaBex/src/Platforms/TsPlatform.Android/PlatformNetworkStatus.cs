using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Net.NetworkInformation;
using Api = Android;
using Android.App;
using Android.Net;
using Android.Net.Wifi;
using Android.Telephony;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Java.IO;
using Java.Lang.Reflect;
using System.Security.Cryptography;

namespace TsPlatform
{
    public class PlatformNetworkStatus
    {
        private static enmConnection mbrCurrentConnection;
        private static String WIFI_RX_FILE = "/sys/class/net/wlan0/statistics/rx_bytes";
        private static String WIFI_TX_FILE = "/sys/class/net/wlan0/statistics/tx_bytes";

        public static void Initialise()
        {
            Log("Initialising");
            mbrCurrentConnection = GetActiveNetwork();
        }

        public static enmConnection GetActiveNetwork()
        {
            ConnectivityManager connectivityManager = (ConnectivityManager)Application.Context.GetSystemService(Context.ConnectivityService);
            NetworkInfo activeNetworkInfo = connectivityManager.ActiveNetworkInfo;
            NetworkInfo mobileNetworkInfo = connectivityManager.GetNetworkInfo(ConnectivityType.Mobile);

            if (activeNetworkInfo == null)
            {
                return enmConnection.None;
            }
            else if (mobileNetworkInfo != null && activeNetworkInfo.TypeName == mobileNetworkInfo.TypeName)
            {
                return enmConnection.Mobile;
            }
            else
            {
                return enmConnection.WiFi;
            }
        }

        public static List<string> GetAppTrafficStats()
        {
            return GetAppTrafficStats_Method1();
        }

        private static List<string> GetAppTrafficStats_Method1()
        {
            List<string> stats = new List<string>();
            String totalMobileData = MobileRxBytes().ToString() + ":" + MobileTxBytes().ToString();
            String totalWifiData = WifiRxBytes().ToString() + ":" + WifiTxBytes().ToString();
            stats.Add(totalMobileData);
            stats.Add(totalWifiData);

            List<int> validIPlist = new List<int>();
            var f = new File("/proc/uid_stat/");
            String[] files = f.List();
            List<int> wifiList = new List<int>();

            //METHOD 1
            if (files != null)
            {
                PackageManager pm = Android.App.Application.Context.PackageManager;

                for (int i = 0; i < files.Length; ++i)
                {
                    int uid = int.Parse(files[i]);
                    if ((uid >= 0 && uid < 2000) || (uid >= 10000))
                    {
                        try
                        {
                            ApplicationInfo app = pm.GetApplicationInfo(pm.GetNameForUid(uid), 0);
                            String name = pm.GetApplicationLabel(app);
                            long rec = TrafficStats.GetUidRxBytes(uid);
                            long trans = TrafficStats.GetUidTxBytes(uid);

                            stats.Add(uid.ToString() + ":" + name + ":" + rec.ToString() + ":" + trans.ToString());

                            if (!wifiList.Contains(uid))
                            {
                                validIPlist.Add(uid);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            return stats;
        }

        private static List<string> GetAppTrafficStats_Method2()
        {
            List<string> stats = new List<string>();
            String totalMobileData = MobileRxBytes().ToString() + ":" + MobileTxBytes().ToString();
            String totalWifiData = WifiRxBytes().ToString() + ":" + WifiTxBytes().ToString();
            stats.Add(totalMobileData);
            stats.Add(totalWifiData);

            //METHOD 2
            PackageManager pm = Android.App.Application.Context.PackageManager;
            var lib = pm.GetInstalledApplications(0);
            List<string> validIPlist = new List<string>();
            List<int> wifiList = new List<int>();

            foreach (var val in lib)
            {
                try
                {
                    if ((val.Uid >= 0 && val.Uid < 2000) || (val.Uid >= 10000))
                    {
                        int uidVal = val.Uid;
                        string name = pm.GetApplicationLabel(val);
                        var rec = TrafficStats.GetUidRxBytes(uidVal);
                        var trans = TrafficStats.GetUidTxBytes(uidVal);

                        if (rec >= 0 && !validIPlist.Contains(name) && !wifiList.Contains(uidVal))
                        {
                            validIPlist.Add(name);
                            wifiList.Add(uidVal);
                            stats.Add(uidVal.ToString() + ":" + name + ":" + rec.ToString() + ":" + trans.ToString());
                        }
                    }
                }
                catch (Exception)
                {
                }
                Thread.Yield();
            }
            return stats;
        }

        public static bool TrafficStatsSupported()
        {
            return false;
        }

        public static void GetDataConnectionStatusLog(ref PlatformQueue log)
        {
            /* Not Supporting Zenvitec level data reporting on Android */
            log = null;
        }

        /**********************************************************/
        /* OTHER NETWORK INTERACTION METHODS */

        public static bool WifiEnabled()
        {
            return PlatformCommunication.getConnectionType() == PlatformCommunication.ConnectionType.Wifi;
        }

        public static bool WifiHotspotEnabled()
        {
            /* Android RunTime is 6 and larger */
            if (PlatformDeviceDetails.getRuntime() == "ART")
            {
                return false;
            }
            try
            {
                WifiManager wifi_manager = (WifiManager)Api.App.Application.Context.GetSystemService(Api.Content.Context.WifiService);
                Method method = Java.Lang.Class.ForName("android.net.wifi.WifiManager").GetDeclaredMethods().Where(m => m.Name == "isWifiApEnabled").First();
                method.Accessible = true;
                return (bool)method.Invoke(wifi_manager);
            }
            catch(System.Exception)
            {
            }
            return false;
        }

        private static long MobileRxBytes()
        {
            return TrafficStats.MobileRxBytes;
        }

        private static long MobileTxBytes()
        {
            return TrafficStats.MobileTxBytes;
        }

        private static long WifiRxBytes()
        {
            return ReadFile(WIFI_RX_FILE);
        }

        private static long WifiTxBytes()
        {
            return ReadFile(WIFI_TX_FILE);
        }

        private static long ReadFile(string fileName)
        {
            var file = new Java.IO.File(fileName);
            BufferedReader reader = null;
            long value = 0;
            try
            {
                if (file.Exists())
                {
                    reader = new BufferedReader(new FileReader(file));
                    value = long.Parse(reader.ReadLine());
                }
            }
            catch (System.Exception ex)
            {
                Log(ex.Message + System.Environment.NewLine + ex.StackTrace, true);
                return 0;
            }
            finally
            {
                if (reader != null)
                {
                    try
                    {
                        reader.Close();
                    }
                    catch (System.Exception ex)
                    {
                        Log(ex.Message + System.Environment.NewLine + ex.StackTrace, true);
                    }
                }
            }

            return value;
        }

        private static void Log(String str, bool consoleOnly = false)
        {
            if (!consoleOnly)
            {
                TelveTix.TsLogger.LogGeneralLog(str);
            }
            WriteToConsole(str);
        }

        private static void WriteToConsole(string str)
        {
            System.Console.WriteLine("Zenvitec: PlatformNetworkStatus: " + str);
        }

        /* ======================================= DATA USAGE ============================================ */
        private long mobileReceivedBytes()
        {
            return TrafficStats.MobileRxBytes;
        }
        private long mobileTransmittedBytes()
        {
            return TrafficStats.MobileTxBytes;
        }
        private long totalReceivedBytes()
        {
            return TrafficStats.TotalRxBytes;
        }
        private long TotalTransmittedBytes()
        {
            return TrafficStats.TotalTxBytes;
        }

        private long getUidReceivedBytes(int uid)
        {
            return TrafficStats.GetUidRxBytes(uid);
        }

        private long getUidTransmittedBytes(int uid)
        {
            return TrafficStats.GetUidTxBytes(uid);
        }

        /*********************************************************************/
        /* EVENT FORWARDING */

        public static event ConnectionChangedHandler ACTIVE_NETWORK_CHANGED;

        [BroadcastReceiver]
        [IntentFilter(new [] { ConnectivityManager.ConnectivityAction })]
        private class ConnectionStateReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                enmConnection previousConnection = PlatformNetworkStatus.mbrCurrentConnection;
                enmConnection connectionActive = GetActiveNetwork();
                PlatformNetworkStatus.Log("Connectivity changed. Previous = " + previousConnection.ToString() + " Current = " + connectionActive.ToString());

                if (connectionActive != previousConnection && ACTIVE_NETWORK_CHANGED != null)
                {
                    mbrCurrentConnection = connectionActive;
                    ACTIVE_NETWORK_CHANGED(connectionActive);
                    PlatformNetworkStatus.Log("Raised connectivity changed event");
                }
            }
        }

        /// <summary>
        /// Passes in the current connection type.
        /// </summary>
        public delegate void ConnectionChangedHandler(enmConnection current);

        public enum enmConnection
        {
            None = 0,
            WiFi = 1,
            Mobile = 2
        }
    }
}
