using System;
using System.Globalization;

namespace TsPlatform
{
    public class PlatformDateTime
    {
        private DateTime mbrDateTime;
        // Server time minus device time, set by SyncWithServer and applied by Now()
        private static long mbrServerOffsetTicks = 0;
        private static PlatformQueue mbrDateTimeLog = new PlatformQueue();

        private PlatformDateTime(DateTime Value)
        {
            mbrDateTime = Value;
        }

        public PlatformDateTime(long Ticks) : this(new DateTime(Ticks))
        {
        }

        public PlatformDateTime(string Ticks) : this(long.Parse(Ticks))
        {
        }

        public PlatformDateTime(int Year, int Month, int Day, int Hour = 0, int Minute = 0, int Second = 0, int MilliSecond = 0)
            : this(new DateTime(Year, Month, Day, Hour, Minute, Second, MilliSecond))
        {
        }

        public static PlatformDateTime Now()
        {
            return new PlatformDateTime(DateTime.Now.AddTicks(mbrServerOffsetTicks));
        }

        public static void SyncWithServer(long ServerTicks)
        {
            mbrServerOffsetTicks = ServerTicks - DateTime.Now.Ticks;
            mbrDateTimeLog.Enqueue(Now().TicksAsString() + " Synchronised with server, device clock offset = " + new TimeSpan(mbrServerOffsetTicks));
        }

        public static void GetDateTimeLog(ref PlatformQueue Log)
        {
            Log = mbrDateTimeLog;
        }

        public static bool InRange(PlatformDateTime Value, PlatformDateTime StartDate, PlatformDateTime EndDate, bool Inclusive)
        {
            if (Inclusive) return Value.Ticks() >= StartDate.Ticks() && Value.Ticks() <= EndDate.Ticks();
            return Value.Ticks() > StartDate.Ticks() && Value.Ticks() < EndDate.Ticks();
        }

        public long Ticks() { return mbrDateTime.Ticks; }
        public string TicksAsString() { return mbrDateTime.Ticks.ToString(); }
        public int Year() { return mbrDateTime.Year; }
        public int Month() { return mbrDateTime.Month; }
        public int Day() { return mbrDateTime.Day; }
        public int Hour() { return mbrDateTime.Hour; }
        public int Minute() { return mbrDateTime.Minute; }
        public int Second() { return mbrDateTime.Second; }
        public int MilliSecond() { return mbrDateTime.Millisecond; }
        public string DayOfWeek() { return mbrDateTime.DayOfWeek.ToString(); }
        public PlatformDateTime Date() { return new PlatformDateTime(mbrDateTime.Date); }
        public PlatformTimeSpan TimeOfDay() { return new PlatformTimeSpan(mbrDateTime.TimeOfDay.Ticks); }

        public PlatformDateTime Add(PlatformTimeSpan Value) { return new PlatformDateTime(mbrDateTime.AddTicks(Value.Ticks())); }
        public PlatformDateTime Subtract(PlatformTimeSpan Value) { return new PlatformDateTime(mbrDateTime.AddTicks(-Value.Ticks())); }
        public PlatformTimeSpan Subtract(PlatformDateTime Value) { return new PlatformTimeSpan(mbrDateTime.Ticks - Value.Ticks()); }
        public PlatformDateTime AddSeconds(double Value) { return new PlatformDateTime(mbrDateTime.AddSeconds(Value)); }
        public PlatformDateTime AddHours(double Value) { return new PlatformDateTime(mbrDateTime.AddHours(Value)); }
        public PlatformDateTime AddDays(double Value) { return new PlatformDateTime(mbrDateTime.AddDays(Value)); }
        public PlatformDateTime AddMonths(int Value) { return new PlatformDateTime(mbrDateTime.AddMonths(Value)); }
        public PlatformDateTime AddYears(int Value) { return new PlatformDateTime(mbrDateTime.AddYears(Value)); }

        public int CompareDate(PlatformDateTime Value)
        {
            return DateTime.Compare(mbrDateTime, Value.mbrDateTime);
        }

        public bool IsTheSameAs(PlatformDateTime Value, bool IncludeTime)
        {
            if (IncludeTime) return mbrDateTime == Value.mbrDateTime;
            return mbrDateTime.Date == Value.mbrDateTime.Date;
        }

        public string FormatToString(string Format) { return mbrDateTime.ToString(Format, CultureInfo.InvariantCulture); }
        public string ToShortDateString() { return FormatToString("dd/MM/yyyy"); }
        public string ToLongDateString() { return FormatToString("dd MMMM yyyy"); }
        public string ToShortTimeString() { return FormatToString("HH:mm"); }
    }
}
