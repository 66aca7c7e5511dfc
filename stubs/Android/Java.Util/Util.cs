// Stands in for java.util: Locale, Timer/TimerTask (on managed timers), Iterator, and the collection interfaces the app names.
using System;
using System.Globalization;

namespace Java.Util
{
    public sealed class Locale : Java.Lang.Object
    {
        public Locale(string language) : this(language, "") { }
        public Locale(string language, string country) { Language = language.ToLowerInvariant(); Country = country.ToUpperInvariant(); }
        public string Language { get; }
        public string Country { get; }
        public static readonly Locale English = new Locale("en"), Us = new Locale("en", "US"), Uk = new Locale("en", "GB"), French = new Locale("fr"), German = new Locale("de");
        public static Locale Default { get { var c = CultureInfo.CurrentCulture.Name.Split('-'); return new Locale(c[0].Length == 0 ? "en" : c[0], c.Length > 1 ? c[1] : ""); } }
        public override string ToString() => Country.Length == 0 ? Language : Language + "_" + Country;
        public override bool Equals(object obj) => obj is Locale l && l.ToString() == ToString();
        public override int GetHashCode() => ToString().GetHashCode();
    }

    public abstract class TimerTask : Java.Lang.Object, Java.Lang.IRunnable
    {
        internal System.Threading.Timer Timer;
        protected TimerTask() { }
        public abstract void Run();
        public bool Cancel() { var t = Timer; Timer = null; t?.Dispose(); return t != null; }
    }

    /// <summary>Runs its tasks on a pool thread, one at a time, as a java.util.Timer's single thread does.</summary>
    public class Timer : Java.Lang.Object
    {
        readonly object gate = new object();
        bool cancelled;
        public void Schedule(TimerTask task, long delay) => Start(task, delay, System.Threading.Timeout.Infinite);
        public void Schedule(TimerTask task, long delay, long period) => Start(task, delay, period);
        void Start(TimerTask task, long delay, long period)
        {
            if (cancelled) throw new Java.Lang.IllegalStateException("Timer already cancelled.");
            task.Timer = new System.Threading.Timer(_ => { lock (gate) if (!cancelled && task.Timer != null) task.Run(); }, null, delay, period);
        }
        public void Cancel() { lock (gate) cancelled = true; }
    }

    public interface IIterator : Android.Runtime.IJavaObject
    {
        bool HasNext { get; }
        Java.Lang.Object Next();
        void Remove();
    }

    public interface IList : Android.Runtime.IJavaObject { }
    public interface IMap : Android.Runtime.IJavaObject { }

    /// <summary>An iterator over a managed sequence.</summary>
    internal sealed class ManagedIterator : Java.Lang.Object, IIterator, Java.Lang.IIterable
    {
        readonly System.Collections.Generic.IEnumerator<Java.Lang.Object> items;
        bool ahead, more;
        public ManagedIterator(System.Collections.Generic.IEnumerable<Java.Lang.Object> items) { this.items = items.GetEnumerator(); }
        public bool HasNext { get { if (!ahead) { more = items.MoveNext(); ahead = true; } return more; } }
        public Java.Lang.Object Next() { if (!HasNext) throw new NoSuchElementException(); ahead = false; return items.Current; }
        public void Remove() => throw new Java.Lang.UnsupportedOperationException();
        public IIterator Iterator() => this;
    }

    public class NoSuchElementException : Java.Lang.RuntimeException { }
}

namespace Java.Lang
{
    public interface IIterable : Android.Runtime.IJavaObject
    {
        Java.Util.IIterator Iterator();
    }

    public class UnsupportedOperationException : RuntimeException { }
}
