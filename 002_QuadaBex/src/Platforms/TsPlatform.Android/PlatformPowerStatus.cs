using System;
using Android.App;
using Android.Content;
using Android.OS;
using com.QuadaBex.Activities;
using Plugin.Battery;
using System.Threading;

namespace TsPlatform
{
    public class PlatformPowerStatus
    {
        private static PowerManager.WakeLock wakeLock = null;
        private static enmPowerSaving mbrPowerSaving = enmPowerSaving.UNKNOWN;

        public enum enmPowerMode
        {
            DefaultPowerMode = 0,
            ZenvitecPowerMode = 1,
        }

        public enum enmPowerSaving
        {
            ON,
            OFF,
            UNSUPPORTED,
            UNKNOWN
        }

        public void TurnScreenOn()
        {

        }

        public static bool TurnScreenOffAvailable()
        {
            return true;
        }

        public void TurnScreenOff()
        {

        }

        public static bool SoftResetAvailable()
        {
            return true;
        }

        public void SoftReset()
        {
            TsActivity.CurrentActivity.Finish();
            Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
        }

        public bool LowPowerWarning()
        {
            return false;
        }

        public void SetPowerMode(enmPowerMode PowerState)
        {
            try
            {
                if (wakeLock != null)
                {
                    wakeLock.Release();
                    wakeLock = null;
                }
            }
            catch
            {

            }

            if (PowerState == enmPowerMode.ZenvitecPowerMode)
            {
                PowerManager pm = (PowerManager)Application.Context.GetSystemService(Context.PowerService);
                wakeLock = pm.NewWakeLock(WakeLockFlags.Partial, "Zenvitec");
                wakeLock.Acquire();
            }
        }

        public void EnableAutoTurnOff(int Timeout)
        {

        }

        public void DisableAutoTurnOff()
        {

        }

        public void EnableBacklightTimeout(int Timeout)
        {

        }

        public void DisableBacklightTimeout()
        {

        }

        public static bool IsPowerSaving()
        {
            bool power_save_enabled = false;
            /* 21 = Lollipop 5.0 API */
            if (PlatformDeviceDetails.getSDKVersion() > 20)
            {
                PowerManager power = (PowerManager)Android.App.Application.Context.GetSystemService(Context.PowerService);
                power_save_enabled = power.IsPowerSaveMode;

                if (power_save_enabled)
                {
                    SetPowerSavingStatus(enmPowerSaving.ON);
                }
                else
                {
                    SetPowerSavingStatus(enmPowerSaving.OFF);
                }
            }
            else
            {
                power_save_enabled = false;
                SetPowerSavingStatus(enmPowerSaving.UNSUPPORTED);
            }
            return power_save_enabled;
        }

        public static void SetPowerSavingStatus(enmPowerSaving state)
        {
            TelveTix.TsLogger.LogGeneralLog(String.Format("Power/Battery Saving Mode Set From : {0} To : {1}", mbrPowerSaving.ToString(), state.ToString()));
            mbrPowerSaving = state;
        }

        public static enmPowerSaving GetPowerSavingMode()
        {
            return mbrPowerSaving;
        }

        public static void WhitelistZenvitecFromBatteryOptimiser(TelveTix.TsForm currentForm)
        {
            if (PlatformDeviceDetails.DeviceIsAndroid())
            {
                if (PlatformDeviceDetails.getSDKVersion() >= 23)
                {
                    var context = Android.App.Application.Context;
                    var intent = new Android.Content.Intent();

                    var pkgName = context.PackageName;
                    PowerManager pwrManager = (PowerManager)context.GetSystemService(Android.Content.Context.PowerService);

                    var battery_optimaser_whitelist_alert = new TelveTix.frmAlert(currentForm, "Zenvitec requires battery optimisation to be turned off for background tracking to be effective, please click 'Yes' or 'Allow' when the popup appears.", TelveTix.TsDrawingEnums.enmSymbol.None);

                    if (!pwrManager.IsIgnoringBatteryOptimizations(pkgName))
                    {
                        battery_optimaser_whitelist_alert.Show();

                        while (!pwrManager.IsIgnoringBatteryOptimizations(pkgName))
                        {
                            Thread.Sleep(1500);
                            new Thread(() =>
                            {
                                intent.SetAction(Android.Provider.Settings.ActionRequestIgnoreBatteryOptimizations);
                                intent.SetData(Android.Net.Uri.Parse("package:" + pkgName));
                                intent.SetFlags(ActivityFlags.NewTask);
                                context.StartActivity(intent);
                            }).Start();
                        }
                        battery_optimaser_whitelist_alert.Close();
                    }
                    TelveTix.TsStateSettings.IsBatteryOptimised = false;
                }
            }
        }

        public enum enmPowerState
        {
            BatteryCharging = 0,
            BatteryVeryHigh,
            BatteryHigh,
            BatteryMedium,
            BatteryLow,
            BatteryVeryLow
        }

        public enmPowerState CurrentPowerStatus()
        {
            if (CrossBattery.Current.Status == Plugin.Battery.Abstractions.BatteryStatus.Charging || ChargePercentage < 0)
            {
                return enmPowerState.BatteryCharging;
            }
            else if (ChargePercentage > 80)
            {
                return enmPowerState.BatteryVeryHigh;
            }
            else if (ChargePercentage > 51)
            {
                return enmPowerState.BatteryHigh;
            }
            else if (ChargePercentage > 21)
            {
                return enmPowerState.BatteryMedium;
            }
            else if (ChargePercentage > 11)
            {
                return enmPowerState.BatteryLow;
            }
            else
            {
                return enmPowerState.BatteryVeryLow;
            }
        }

        public static int ChargePercentage
        {
            get
            {
                return CrossBattery.Current.RemainingChargePercent;
            }
        }
    }

    [BroadcastReceiver(Enabled = true)]
    [IntentFilter(new[] { PowerManager.ActionPowerSaveModeChanged })]
    public class PowerSaveModeReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            PowerManager pwr = (PowerManager)Application.Context.GetSystemService(Context.PowerService);
            if (pwr.IsPowerSaveMode)
            {
                PlatformPowerStatus.SetPowerSavingStatus(PlatformPowerStatus.enmPowerSaving.ON);
            }
            else
            {
                PlatformPowerStatus.SetPowerSavingStatus(PlatformPowerStatus.enmPowerSaving.OFF);
            }
        }
    }
}
