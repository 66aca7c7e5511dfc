using System;
using TsPlatform;
using Xunit;

namespace QuadaBex.Tests
{
    // Now() is app-wide state: the server-sync test must not run beside others reading it
    [CollectionDefinition("PlatformClock", DisableParallelization = true)]
    public class PlatformClockCollection { }

    [Collection("PlatformClock")]
    public class PlatformCoreTests
    {
        [Fact]
        public void DateArithmeticAndFormats()
        {
            Assert.Equal("01/02/2024", new PlatformDateTime(2024, 1, 31).AddDays(1).ToShortDateString());
            Assert.Equal("29/02/2024", new PlatformDateTime(2024, 3, 1).AddDays(-1).ToShortDateString());
            Assert.Equal("01/01/2025 00:30", new PlatformDateTime(2024, 12, 31, 23, 30).AddHours(1).FormatToString("dd/MM/yyyy HH:mm"));
            Assert.Equal("29/02/2024", new PlatformDateTime(2024, 1, 31).AddMonths(1).ToShortDateString());
            PlatformDateTime date = new PlatformDateTime(2024, 3, 5, 7, 8, 9, 10);
            Assert.Equal("Tuesday 05 March 2024 07:08", date.DayOfWeek() + " " + date.ToLongDateString() + " " + date.ToShortTimeString());
            Assert.True(new PlatformDateTime(date.TicksAsString()).IsTheSameAs(date, true));
        }

        [Fact]
        public void SubtractGivesTimeSpansThatAddUp()
        {
            PlatformDateTime logon = new PlatformDateTime(2024, 5, 31, 22, 15, 0, 0);
            PlatformTimeSpan shift = new PlatformDateTime(2024, 6, 1, 6, 45, 0, 0).Subtract(logon);
            Assert.Equal(8.5, shift.TotalHours());
            Assert.Equal("8:30", shift.Hours() + ":" + shift.Minutes());
            Assert.True(logon.Subtract(new PlatformDateTime(2024, 6, 1)).TotalMinutes() < 0);
            Assert.Equal("21/05/2024", logon.Subtract(new PlatformTimeSpan(10, 0, 0, 0)).ToShortDateString());
            Assert.Equal("01/06/2024 00:15", logon.Add(new PlatformTimeSpan(0, 120, 0)).FormatToString("dd/MM/yyyy HH:mm"));
            Assert.Equal(22 * 60 + 15, logon.TimeOfDay().TotalMinutes());
            PlatformTimeSpan total = shift.Add(new PlatformTimeSpan(0, 45, 0));
            Assert.Equal(9 * 60 + 15, total.TotalMinutes());
            Assert.Equal(45, total.Subtract(shift).TotalMinutes());
        }

        [Fact]
        public void DatesCompareByDayOrInstantAndRange()
        {
            PlatformDateTime morning = new PlatformDateTime(2024, 3, 5, 8, 0, 0, 0);
            PlatformDateTime evening = new PlatformDateTime(2024, 3, 5, 20, 0, 0, 0);
            Assert.True(morning.IsTheSameAs(evening, false));
            Assert.False(morning.IsTheSameAs(evening, true));
            Assert.True(morning.IsTheSameAs(evening.Date().AddHours(8), true));
            Assert.True(evening.CompareDate(morning) > 0);
            PlatformDateTime start = new PlatformDateTime(2024, 3, 1), end = new PlatformDateTime(2024, 3, 5);
            Assert.True(PlatformDateTime.InRange(end, start, end, true));
            Assert.False(PlatformDateTime.InRange(end, start, end, false));
            Assert.False(PlatformDateTime.InRange(morning, start, end, true));
        }

        [Fact]
        public void SyncWithServerShiftsNowAndLogsTheSync()
        {
            PlatformQueue log = null;
            PlatformDateTime.GetDateTimeLog(ref log);
            int logged = log.size();
            try
            {
                PlatformDateTime.SyncWithServer(DateTime.Now.AddHours(2).Ticks);
                Assert.InRange(PlatformDateTime.Now().Subtract(new PlatformDateTime(DateTime.Now.Ticks)).TotalMinutes(), 119.9, 120.1);
                Assert.Equal(logged + 1, log.size());
            }
            finally
            {
                PlatformDateTime.SyncWithServer(DateTime.Now.Ticks);
            }
            string entry = Convert.ToString(log.Peek());
            Assert.True(long.Parse(entry.Substring(0, entry.IndexOf(" "))) > 0);
        }

        private class Recorder : TsEvent.EventHandler
        {
            public string Seen = "";
            public override void EventFired() { Seen += "0:" + ParentObject; }
            public override void EventFired(ref object Param1) { Seen += "1:" + ParentObject + Param1; Param1 = "changed"; }
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3) { Seen += "3:" + ParentObject + Param1 + Param2 + Param3; }
            public override void EventFired(int X, int Y) { Seen += "xy:" + X + "," + Y; }
        }

        private class RemovesItself : TsEvent.EventHandler
        {
            public TsEvent Source;
            public override void EventFired() { Source.RemoveEventHandler(this); ((Recorder)ParentObject).Seen += "once"; }
        }

        [Fact]
        public void EventsFireEveryHandlerWithItsParent()
        {
            TsEvent click = new TsEvent(3);
            Recorder first = new Recorder(), second = new Recorder();
            click.AddEventHandler(first, "formA");
            click.AddEventHandler(second, "formB");
            object a = "a", b = "b", c = "c", value = "v", lastValue = null;
            click.Fire(ref a, ref b, ref c);
            click.Fire(3, 4);
            Assert.Equal("3:formAabcxy:3,4", first.Seen);
            Assert.Equal("3:formBabcxy:3,4", second.Seen);

            TsEvent changed = new TsEvent(1);
            int actions = 0;
            changed.AddEventHandler(first, "formA");
            changed.AddEventHandler(() => actions++);
            changed.AddEventHandler((ref object p) => lastValue = p);
            changed.Fire(ref value);
            Assert.Equal(new object[] { "changed", "changed", 1 }, new object[] { value, lastValue, actions });
        }

        [Fact]
        public void HandlersCanBeRemovedEvenWhileFiringAndCleared()
        {
            TsEvent tick = new TsEvent();
            Recorder stays = new Recorder();
            tick.AddEventHandler(new RemovesItself { Source = tick }, stays);
            tick.AddEventHandler(stays, "timer");
            tick.Fire();
            tick.Fire();
            tick.ClearEventHandlers();
            tick.Fire();
            Assert.Equal("once0:timer0:timer", stays.Seen);
        }

        [Fact]
        public void DistanceBetweenPoints()
        {
            Assert.InRange(GeoCodeCalc.CalcDistance(51.5074, -0.1278, 48.8566, 2.3522, GeoCodeCalcMeasurement.Kilometers), 340, 345);
            Assert.InRange(GeoCodeCalc.CalcDistance(51.5074, -0.1278, 48.8566, 2.3522, GeoCodeCalcMeasurement.Miles), 211, 215);
        }
    }
}
