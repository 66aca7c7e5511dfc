using System;

namespace TsPlatform
{
    public class PlatformTimeSpan
    {
        private TimeSpan mbrTimeSpan;

        public PlatformTimeSpan(long Ticks)
        {
            mbrTimeSpan = new TimeSpan(Ticks);
        }

        public PlatformTimeSpan(int Hours, int Minutes, int Seconds) : this(new TimeSpan(Hours, Minutes, Seconds).Ticks)
        {
        }

        public PlatformTimeSpan(int Days, int Hours, int Minutes, int Seconds) : this(new TimeSpan(Days, Hours, Minutes, Seconds).Ticks)
        {
        }

        public long Ticks() { return mbrTimeSpan.Ticks; }
        public int Hours() { return mbrTimeSpan.Hours; }
        public int Minutes() { return mbrTimeSpan.Minutes; }
        public double TotalDays() { return mbrTimeSpan.TotalDays; }
        public double TotalHours() { return mbrTimeSpan.TotalHours; }
        public double TotalMinutes() { return mbrTimeSpan.TotalMinutes; }
        public double TotalSeconds() { return mbrTimeSpan.TotalSeconds; }
        public double TotalMilliseconds() { return mbrTimeSpan.TotalMilliseconds; }

        public PlatformTimeSpan Add(PlatformTimeSpan Value) { return new PlatformTimeSpan(mbrTimeSpan.Ticks + Value.Ticks()); }
        public PlatformTimeSpan Subtract(PlatformTimeSpan Value) { return new PlatformTimeSpan(mbrTimeSpan.Ticks - Value.Ticks()); }
    }
}
