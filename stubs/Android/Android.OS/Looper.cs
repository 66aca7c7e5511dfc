// Stands in for android.os.Looper, Handler and Message: per-thread message queues; the main one is the UI thread the host drains.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    public sealed class Looper : Java.Lang.Object
    {
        static Looper main;
        [ThreadStatic] static Looper mine;
        readonly List<(long due, long seq, Handler handler, Action action, Message msg)> queue = new List<(long, long, Handler, Action, Message)>();
        long seq;
        bool quit;
        internal Thread Owner;

        Looper(Thread owner) { Owner = owner; }

        static long Now => System.Environment.TickCount64;

        public static Looper MainLooper { get { lock (typeof(Looper)) return main ??= new Looper(null); } }
        public static Looper MyLooper() => mine ?? (main != null && main.Owner == Thread.CurrentThread ? main : null);
        public static void Prepare() { mine ??= new Looper(Thread.CurrentThread); }

        /// <summary>Makes the calling thread the UI thread.</summary>
        public static void PrepareMainLooper() { MainLooper.Owner = Thread.CurrentThread; mine = main; }
        public bool IsCurrentThread => Owner == Thread.CurrentThread;
        public void Quit() { lock (queue) { quit = true; Monitor.PulseAll(queue); } }

        /// <summary>Runs the calling thread's queue until Quit.</summary>
        public static void Loop()
        {
            var l = MyLooper() ?? throw new InvalidOperationException("No Looper; Looper.Prepare() wasn't called on this thread.");
            l.Owner ??= Thread.CurrentThread;
            while (l.RunNext(Timeout.Infinite)) { }
        }

        internal void Enqueue(Handler handler, Action action, Message msg, long delayMillis)
        {
            lock (queue)
            {
                queue.Add((Now + Math.Max(0, delayMillis), seq++, handler, action, msg));
                queue.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.seq.CompareTo(b.seq));
                Monitor.PulseAll(queue);
            }
        }

        internal void Remove(Handler handler, Action action)
        {
            lock (queue) queue.RemoveAll(m => m.handler == handler && (action == null || m.action == action));
        }

        /// <summary>Waits at most timeoutMs for a due message and runs it; false when none ran or the looper quit.</summary>
        bool RunNext(int timeoutMs)
        {
            (long due, long seq, Handler handler, Action action, Message msg) m;
            long end = timeoutMs == Timeout.Infinite ? long.MaxValue : Now + timeoutMs;
            lock (queue)
            {
                while (true)
                {
                    if (quit) return false;
                    long now = Now;
                    if (queue.Count > 0 && queue[0].due <= now) { m = queue[0]; queue.RemoveAt(0); break; }
                    long wake = Math.Min(end, queue.Count > 0 ? queue[0].due : long.MaxValue);
                    if (wake <= now) return false;
                    Monitor.Wait(queue, (int)Math.Min(int.MaxValue, wake - now));
                }
            }
            Owner ??= Thread.CurrentThread;
            if (m.action != null) m.action(); else m.handler.DispatchMessage(m.msg);
            return true;
        }

        /// <summary>Host: runs every message already due; returns how many ran.</summary>
        public int RunPending() { int n = 0; while (RunNext(0)) n++; return n; }

        /// <summary>Host: runs the queue for the given time, as the UI thread does while the device waits.</summary>
        public void RunFor(int milliseconds)
        {
            long end = Now + milliseconds;
            while (true) { long left = end - Now; if (left <= 0) break; RunNext((int)left); }
            RunPending();
        }
    }

    public class Message : Java.Lang.Object
    {
        public int What { get; set; }
        public Handler Target { get; set; }
        public static Message Obtain() => new Message();
        public void SendToTarget() => Target.SendMessage(this);
    }

    public class Handler : Java.Lang.Object
    {
        readonly Looper looper;
        readonly ICallback callback;
        public Handler() : this(Looper.MyLooper() ?? Looper.MainLooper) { }
        public Handler(ICallback callback) : this(Looper.MyLooper() ?? Looper.MainLooper, callback) { }
        public Handler(Looper looper) { this.looper = looper; }
        public Handler(Looper looper, ICallback callback) { this.looper = looper; this.callback = callback; }
        public Handler(Action<Message> handler) : this(new ActionCallback(handler)) { }

        public Looper Looper => looper;
        public bool Post(Action action) { looper.Enqueue(this, action, null, 0); return true; }
        public bool Post(Java.Lang.IRunnable r) => Post(r.Run);
        public bool PostDelayed(Action action, long delayMillis) { looper.Enqueue(this, action, null, delayMillis); return true; }
        public bool PostDelayed(Java.Lang.IRunnable r, long delayMillis) => PostDelayed(r.Run, delayMillis);
        public Message ObtainMessage() => new Message { Target = this };
        public Message ObtainMessage(int what) => new Message { Target = this, What = what };
        public bool SendMessage(Message msg) => SendMessageDelayed(msg, 0);
        public bool SendMessageDelayed(Message msg, long delayMillis) { msg.Target = this; looper.Enqueue(this, null, msg, delayMillis); return true; }
        public virtual void DispatchMessage(Message msg) { if (callback == null || !callback.HandleMessage(msg)) HandleMessage(msg); }
        public virtual void HandleMessage(Message msg) { }

        public interface ICallback
        {
            bool HandleMessage(Message msg);
        }

        sealed class ActionCallback : Java.Lang.Object, ICallback
        {
            readonly Action<Message> handler;
            public ActionCallback(Action<Message> handler) { this.handler = handler; }
            public bool HandleMessage(Message msg) { handler(msg); return true; }
        }
    }
}
