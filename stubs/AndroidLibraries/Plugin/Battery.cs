// Stands in for the Plugin.Battery library (Android): charge and status read from the device's sticky battery broadcast.
using System;
using Android.App;
using Android.Content;
using Plugin.Battery.Abstractions;

namespace Plugin.Battery.Abstractions
{
    public enum BatteryStatus { Charging, Discharging, Full, NotCharging, Unknown }

    public interface IBattery
    {
        int RemainingChargePercent { get; }
        BatteryStatus Status { get; }
    }
}

namespace Plugin.Battery
{
    public static class CrossBattery
    {
        public static IBattery Current { get; } = new BatteryImplementation();
    }

    public class BatteryImplementation : IBattery
    {
        static Intent BatteryChanged() => Application.Context.RegisterReceiver(null, new IntentFilter(Intent.ActionBatteryChanged));

        public int RemainingChargePercent
        {
            get
            {
                var battery = BatteryChanged();
                if (battery == null) return -1;
                int level = battery.GetIntExtra(Android.OS.BatteryManager.ExtraLevel, -1), scale = battery.GetIntExtra(Android.OS.BatteryManager.ExtraScale, -1);
                return (int)Math.Floor(level * 100D / scale);
            }
        }

        public BatteryStatus Status
        {
            get
            {
                var battery = BatteryChanged();
                switch (battery == null ? -1 : battery.GetIntExtra(Android.OS.BatteryManager.ExtraStatus, -1))
                {
                    case (int)Android.OS.BatteryStatus.Charging: return BatteryStatus.Charging;
                    case (int)Android.OS.BatteryStatus.Discharging: return BatteryStatus.Discharging;
                    case (int)Android.OS.BatteryStatus.Full: return BatteryStatus.Full;
                    case (int)Android.OS.BatteryStatus.NotCharging: return BatteryStatus.NotCharging;
                    default: return BatteryStatus.Unknown;
                }
            }
        }
    }
}
