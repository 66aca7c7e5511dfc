// Stands in for android.view's small types: gravity, motion and key events, surfaces.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;

namespace Android.Views
{
    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0, CenterHorizontal = 1, Left = 3, Right = 5, FillHorizontal = 7, HorizontalGravityMask = 7,
        CenterVertical = 16, Center = 17, Top = 48, Bottom = 80, FillVertical = 112, VerticalGravityMask = 112, Fill = 119,
        Start = 0x800003, End = 0x800005,
    }

    public enum MeasureSpecMode { Unspecified = 0, Exactly = 1 << 30, AtMost = 2 << 30 }

    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3, Outside = 4, PointerDown = 5, PointerUp = 6, Mask = 255 }
    [Flags] public enum MetaKeyStates { None = 0, ShiftOn = 1, AltOn = 2 }

    public sealed class MotionEvent : Java.Lang.Object
    {
        readonly List<PointF> history = new List<PointF>();
        float x, y;
        MotionEvent() { }

        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, MetaKeyStates metaState) =>
            new MotionEvent { DownTime = downTime, EventTime = eventTime, Action = action, x = x, y = y };
        public static MotionEvent ObtainMove(long downTime, long eventTime, IEnumerable<PointF> history, float x, float y)
        {
            var e = Obtain(downTime, eventTime, MotionEventActions.Move, x, y, 0);
            e.history.AddRange(history);
            return e;
        }

        public MotionEventActions Action { get; private set; }
        public long DownTime { get; private set; }
        public long EventTime { get; private set; }
        public int HistorySize => history.Count;
        public float GetX() => x;
        public float GetY() => y;
        public float GetX(int pointerIndex) => x;
        public float GetY(int pointerIndex) => y;
        public float GetHistoricalX(int pos) => history[pos].X;
        public float GetHistoricalY(int pos) => history[pos].Y;
        public void Recycle() { }
    }

    public enum KeyEventActions { Down = 0, Up = 1, Multiple = 2 }

    public enum Keycode
    {
        Unknown = 0, Home = 3, Back = 4, Call = 5, Endcall = 6, Num0 = 7, Num1 = 8, Num2 = 9, Num3 = 10, Num4 = 11, Num5 = 12, Num6 = 13, Num7 = 14, Num8 = 15, Num9 = 16,
        DpadUp = 19, DpadDown = 20, DpadLeft = 21, DpadRight = 22, DpadCenter = 23, VolumeUp = 24, VolumeDown = 25, Power = 26, Camera = 27,
        A = 29, Z = 54, Space = 62, Tab = 61, Enter = 66, Del = 67, Menu = 82, Search = 84,
    }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
        public KeyEventActions Action { get; }
        public Keycode KeyCode { get; }
        public int RepeatCount => 0;
    }

    public enum SurfaceType { Normal = 0, Hardware = 1, Gpu = 2, PushBuffers = 3 }

    public interface ISurfaceHolderCallback
    {
        void SurfaceChanged(ISurfaceHolder holder, Format format, int width, int height);
        void SurfaceCreated(ISurfaceHolder holder);
        void SurfaceDestroyed(ISurfaceHolder holder);
    }

    public interface ISurfaceHolder
    {
        void AddCallback(ISurfaceHolderCallback callback);
        void RemoveCallback(ISurfaceHolderCallback callback);
        void SetType(SurfaceType type);
        Surface Surface { get; }
        bool IsCreating { get; }
    }

    public class Surface : Java.Lang.Object
    {
        public bool IsValid { get; internal set; }
    }

    /// <summary>A surface: created (and its callbacks told) when first laid out with a size, destroyed when hidden or removed.</summary>
    public class SurfaceView : View
    {
        readonly SurfaceHolder holder;
        public SurfaceView(Context context) : base(context) { holder = new SurfaceHolder(this); }
        public SurfaceView(Context context, IAttributeSet attrs) : base(context, attrs) { holder = new SurfaceHolder(this); }
        protected SurfaceView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { holder = new SurfaceHolder(this); }
        public ISurfaceHolder Holder => holder;

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            if (w > 0 && h > 0) holder.Change(w, h);
        }

        public override ViewStates Visibility
        {
            get => base.Visibility;
            set { base.Visibility = value; if (value != ViewStates.Visible) holder?.Destroy(); else if (Width > 0) holder?.Change(Width, Height); }
        }

        sealed class SurfaceHolder : Java.Lang.Object, ISurfaceHolder
        {
            readonly SurfaceView view;
            readonly List<ISurfaceHolderCallback> callbacks = new List<ISurfaceHolderCallback>();
            public SurfaceHolder(SurfaceView view) { this.view = view; }
            public Surface Surface { get; } = new Surface();
            public bool IsCreating { get; private set; }
            public void AddCallback(ISurfaceHolderCallback callback) { lock (callbacks) callbacks.Add(callback); }
            public void RemoveCallback(ISurfaceHolderCallback callback) { lock (callbacks) callbacks.Remove(callback); }
            public void SetType(SurfaceType type) { }
            ISurfaceHolderCallback[] All { get { lock (callbacks) return callbacks.ToArray(); } }
            internal void Change(int w, int h)
            {
                if (!Surface.IsValid) { Surface.IsValid = IsCreating = true; foreach (var c in All) c.SurfaceCreated(this); IsCreating = false; }
                foreach (var c in All) c.SurfaceChanged(this, Format.Rgb565, w, h);
            }
            internal void Destroy()
            {
                if (!Surface.IsValid) return;
                foreach (var c in All) c.SurfaceDestroyed(this);
                Surface.IsValid = false;
            }
        }
    }
}
