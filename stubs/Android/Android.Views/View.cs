// Stands in for android.view.View: keeps its state, measures and lays out plainly, raises click/long-click/touch/focus events.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public interface IViewParent
    {
        IViewParent Parent { get; }
        void RequestLayout();
    }

    public partial class View : Java.Lang.Object
    {
        ViewStates visibility;
        ViewGroup.LayoutParams layoutParams;
        ViewTreeObserver observer;
        IOnTouchListener touchListener;
        bool focused;
        internal IAttributeSet Attrs;

        public View(Context context) { Context = context; }
        public View(Context context, IAttributeSet attrs) : this(context) { Attrs = attrs; LayoutInflater.ApplyViewAttributes(this, attrs); }
        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
        protected View(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Context Context { get; }
        public virtual int Id { get; set; } = -1;
        public Java.Lang.Object Tag { get; set; }
        public string ContentDescription { get; set; }
        public virtual ViewStates Visibility
        {
            get => visibility;
            set { if (visibility == value) return; bool gone = value == ViewStates.Gone || visibility == ViewStates.Gone; visibility = value; if (gone) RequestLayout(); }
        }
        public virtual bool Enabled { get; set; } = true;
        public bool Clickable { get; set; }
        public bool LongClickable { get; set; }
        public bool Focusable { get; set; }
        public bool FocusableInTouchMode { get; set; }
        public virtual bool Pressed { get; set; }
        public virtual bool Selected { get; set; }
        public bool SoundEffectsEnabled { get; set; } = true;
        public float Alpha { get; set; } = 1f;
        public float ScaleX { get; set; } = 1f;
        public float ScaleY { get; set; } = 1f;
        public float TranslationX { get; set; }
        public float TranslationY { get; set; }
        public float X { get => Left + TranslationX; set => TranslationX = value - Left; }
        public float Y { get => Top + TranslationY; set => TranslationY = value - Top; }
        public void SetY(float y) => Y = y;
        public int MinimumHeight { get; set; }
        public int MinimumWidth { get; set; }

        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Right { get; private set; }
        public int Bottom { get; private set; }
        public int Width => Right - Left;
        public int Height => Bottom - Top;
        public int MeasuredWidth { get; private set; }
        public int MeasuredHeight { get; private set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public int ScrollX { get; set; }
        public virtual int ScrollY { get; set; }

        public ViewGroup.LayoutParams LayoutParameters { get => layoutParams; set { layoutParams = value; RequestLayout(); } }
        public IViewParent Parent { get; internal set; }
        public View RootView { get { View v = this; while (v.Parent is View p) v = p; return v; } }
        public ViewTreeObserver ViewTreeObserver { get { var r = RootView; return r.observer ??= new ViewTreeObserver(); } }
        internal ViewTreeObserver OwnObserver { get => observer; set => observer = value; }
        public Drawable Background { get; set; }
        public IBinder WindowToken => RootView is DecorFrame d ? d.Token : null;
        public bool IsShown { get { for (View v = this; v != null; v = v.Parent as View) if (v.visibility != ViewStates.Visible) return false; return RootView is DecorFrame; } }
        public bool HasFocus => FindFocus() != null;
        public Animations.Animation Animation { get; private set; }

        public event EventHandler Click;
        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public void SetOnTouchListener(IOnTouchListener l) { touchListener = l; }

        bool HasClick => Click != null;

        /// <summary>Runs the click listeners as a tap does; true when one ran.</summary>
        public virtual bool PerformClick()
        {
            if (!HasClick) return false;
            Click(this, EventArgs.Empty);
            return true;
        }

        public virtual bool PerformLongClick()
        {
            if (LongClick == null) return false;
            var e = new LongClickEventArgs(true);
            LongClick(this, e);
            return e.Handled;
        }

        /// <summary>Touch dispatch as Android does it: touch listeners first, then OnTouchEvent (which clicks on Up).</summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (Enabled && touchListener != null && touchListener.OnTouch(this, e)) return true;
            if (Enabled && Touch != null) { var args = new TouchEventArgs(true, e); Touch(this, args); if (args.Handled) return true; }
            return OnTouchEvent(e);
        }

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            if (!(Clickable || HasClick || LongClickable)) return false;
            if (!Enabled) return true;
            if (e.Action == MotionEventActions.Down) Pressed = true;
            else if (e.Action == MotionEventActions.Cancel) Pressed = false;
            else if (e.Action == MotionEventActions.Up) { bool was = Pressed; Pressed = false; if (was) PerformClick(); }
            return true;
        }

        public bool RequestFocus()
        {
            if (visibility != ViewStates.Visible) return false;
            var old = RootView.FindFocus();
            if (old == this) return true;
            old?.SetFocused(false);
            SetFocused(true);
            return true;
        }
        public void ClearFocus() { if (focused) SetFocused(false); }
        void SetFocused(bool f) { focused = f; FocusChange?.Invoke(this, new FocusChangeEventArgs(true, f)); }
        public virtual View FindFocus() => focused ? this : null;

        public virtual void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);
        public virtual void SetBackgroundResource(int resid) => Background = resid == 0 ? null : Context.Resources.GetDrawable(resid);
        public void SetBackgroundDrawable(Drawable d) => Background = d;
        public virtual void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom;
            RequestLayout();
        }

        public View FindViewById(int id) => id == -1 ? null : FindViewTraversal(v => v.Id == id);
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
        internal virtual View FindViewTraversal(Predicate<View> match) => match(this) ? this : null;

        public void GetLocationOnScreen(int[] location)
        {
            int x = 0, y = 0;
            for (View v = this; v != null; v = v.Parent as View)
            {
                x += v.Left + (int)v.TranslationX; y += v.Top + (int)v.TranslationY;
                if (v.Parent is View p) { x -= p.ScrollX; y -= p.ScrollY; }
            }
            location[0] = x; location[1] = y;
        }

        public void StartAnimation(Animations.Animation animation) { Animation = animation; animation?.Start(); }
        public void ClearAnimation() { Animation?.Cancel(); Animation = null; }
        public virtual void BringToFront() => (Parent as ViewGroup)?.BringChildToFront(this);
        public bool Post(Action action) { Looper.MainLooper.Enqueue(null, action, null, 0); return true; }
        public bool PostDelayed(Action action, long delayMillis) { Looper.MainLooper.Enqueue(null, action, null, delayMillis); return true; }
        public int[] GetDrawableState() => Pressed ? new[] { 16842919 } : Enabled ? new[] { 16842910 } : new int[0];
        public virtual void Invalidate() { }
        public void Invalidate(int l, int t, int r, int b) => Invalidate();

        // ---- layout: a plain measure/layout pass (see ViewGroup) over the display's size
        public virtual void RequestLayout() => Parent?.RequestLayout();

        public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) =>
            SetMeasuredDimension(GetDefaultSize(MinimumWidth + PaddingLeft + PaddingRight, widthMeasureSpec), GetDefaultSize(MinimumHeight + PaddingTop + PaddingBottom, heightMeasureSpec));
        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight) { MeasuredWidth = measuredWidth; MeasuredHeight = measuredHeight; }
        public static int GetDefaultSize(int size, int measureSpec) => MeasureSpec.GetMode(measureSpec) == MeasureSpecMode.Unspecified ? size : MeasureSpec.GetSize(measureSpec);
        public static int ResolveSize(int size, int measureSpec) => MeasureSpec.GetMode(measureSpec) switch
        {
            MeasureSpecMode.Exactly => MeasureSpec.GetSize(measureSpec),
            MeasureSpecMode.AtMost => Math.Min(size, MeasureSpec.GetSize(measureSpec)),
            _ => size,
        };

        public void Layout(int l, int t, int r, int b)
        {
            int ow = Width, oh = Height;
            bool changed = l != Left || t != Top || r != Right || b != Bottom;
            Left = l; Top = t; Right = r; Bottom = b;
            if (changed && (ow != Width || oh != Height)) OnSizeChanged(Width, Height, ow, oh);
            OnLayout(changed, l, t, r, b);
        }
        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }
        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }

        public virtual void Draw(Canvas canvas)
        {
            if (Background is ColorDrawable c) canvas.DrawColor(c.Color);
            OnDraw(canvas);
        }
        protected virtual void OnDraw(Canvas canvas) { }

        public interface IOnTouchListener { bool OnTouch(View v, MotionEvent e); }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled) { Handled = handled; }
            public bool Handled { get; set; }
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool handled, bool hasFocus) { Handled = handled; HasFocus = hasFocus; }
            public bool Handled { get; set; }
            public bool HasFocus { get; }
        }

        public static class MeasureSpec
        {
            const int Mask = 3 << 30;
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & ~Mask) | ((int)mode & Mask);
            public static int GetSize(int measureSpec) => measureSpec & ~Mask;
            public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & Mask);
        }
    }
}
