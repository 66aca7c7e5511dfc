using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Telephony;

namespace TsPlatform
{
    public class PlatformDeviceDetails
    {
        private static string mbrIMEI = null;
        private static string mbrIMSI = null;

        public static bool DeviceIsAndroid()
        {
            return true;
        }

        public static bool DeviceIsIPhone()
        {
            return false;
        }

        public static bool DeviceIsWindowsPhone()
        {
            return false;
        }

        public static int getSDKVersion()
        {
            return (int)Build.VERSION.SdkInt;
        }

        public static bool LockdownIsInstalled()
        {
            return NorreLio.LockEnforcer.LockdownInstalled();
        }

        public static bool LockdownIsHomeScreen()
        {
            return NorreLio.LockEnforcer.LockdownIsHomeScreen();
        }

        public static string GetDeviceName()
        {
            return Build.Model;
        }

        /* Android RunTime (ART) reports a VM version of 2.0.0 or later, Dalvik 1.x */
        public static string getRuntime()
        {
            string vmVersion = Java.Lang.JavaSystem.GetProperty("java.vm.version") ?? "";
            return vmVersion.Length > 0 && vmVersion[0] >= '2' ? "ART" : "Dalvik";
        }

        public static string ABIString
        {
            get { return string.Join(",", Build.SupportedAbis); }
        }

        public static string GetIMEI()
        {
            if (mbrIMEI == null)
                mbrIMEI = ReadTelephony(t => t.DeviceId);
            return mbrIMEI;
        }

        public static string GetIMSI()
        {
            if (mbrIMSI == null)
                mbrIMSI = ReadTelephony(t => t.SubscriberId);
            return mbrIMSI;
        }

        /* Read again next time, e.g. after the phone permission was granted */
        public static void resetIMEIIMSI()
        {
            mbrIMEI = null;
            mbrIMSI = null;
        }

        public string getDetectedNetwork()
        {
            string simOperator = ReadTelephony(t => t.SimOperatorName).ToUpper();
            if (simOperator == "")
                return "";
            return TelveTix.TsPersistentSettings.Network.OptionsArray().FirstOrDefault(n => simOperator.Contains(n.ToUpper())) ?? "";
        }

        public string getDetectedVoicemailNumber()
        {
            return ReadTelephony(t => t.VoiceMailNumber);
        }

        public string DeviceDetailsString()
        {
            return "Version=" + PlatformApplication.CurrentVersion
                + "/Model=" + Build.Model
                + "/Manufacturer=" + Build.Manufacturer
                + "/Android=" + Build.VERSION.Release
                + "/SDK=" + getSDKVersion()
                + "/Runtime=" + getRuntime()
                + "/ABI=" + ABIString;
        }

        private static string ReadTelephony(Func<TelephonyManager, string> value)
        {
            try
            {
                TelephonyManager telephonyManager = (TelephonyManager)Application.Context.GetSystemService(Context.TelephonyService);
                return value(telephonyManager) ?? "";
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
