// Stands in for android.view.Window, WindowManager and Display: a decor view holding the content, overlay windows, the screen's size.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;

namespace Android.Views
{
    [Flags]
    public enum WindowManagerFlags
    {
        AllowLockWhileScreenOn = 1, DimBehind = 2, NotFocusable = 8, NotTouchable = 16, NotTouchModal = 32, KeepScreenOn = 128,
        LayoutInScreen = 256, LayoutNoLimits = 512, Fullscreen = 1024, ForceNotFullscreen = 2048, Secure = 8192,
        ShowWhenLocked = 0x80000, TurnScreenOn = 0x200000, DismissKeyguard = 0x400000,
        TranslucentStatus = 0x4000000, TranslucentNavigation = 0x8000000, DrawsSystemBarBackgrounds = unchecked((int)0x80000000),
    }

    public enum WindowManagerTypes { Application = 2, Phone = 2002, SystemAlert = 2003, Toast = 2005, SystemOverlay = 2006, SystemError = 2010, ApplicationOverlay = 2038 }
    public enum WindowFeatures { OptionsPanel = 0, NoTitle = 1, Progress = 2, ActionBar = 8 }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(MatchParent, MatchParent) { }
        public WindowManagerLayoutParams(int w, int h, WindowManagerTypes type, WindowManagerFlags flags, Format format) : base(w, h)
        { Type = type; Flags = flags; Format = format; }
        public WindowManagerTypes Type { get; set; }
        public WindowManagerFlags Flags { get; set; }
        public Format Format { get; set; }
        public GravityFlags Gravity { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public float HorizontalMargin { get; set; }
        public float ScreenBrightness { get; set; } = -1f;
    }

    /// <summary>The top view of a window; its layout pass runs on the UI thread after changes.</summary>
    internal sealed class DecorFrame : Android.Widget.FrameLayout
    {
        internal readonly Binder Token = new Binder();
        bool layoutPosted;
        public DecorFrame(Context context) : base(context) { }
        public override void RequestLayout()
        {
            if (layoutPosted) return;
            layoutPosted = true;
            Looper.MainLooper.Enqueue(null, LayoutAll, null, 0);
        }
        internal void LayoutAll()
        {
            layoutPosted = false;
            var m = DisplayMetrics.Screen;
            Measure(MeasureSpec.MakeMeasureSpec(m.WidthPixels, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(m.HeightPixels, MeasureSpecMode.Exactly));
            Layout(0, 0, m.WidthPixels, m.HeightPixels);
            ViewTreeObserver.DispatchOnGlobalLayout();
        }
    }

    public class Window : Java.Lang.Object
    {
        readonly Context context;
        internal readonly DecorFrame Decor;
        readonly Android.Widget.FrameLayout content;
        readonly WindowManagerLayoutParams attributes = new WindowManagerLayoutParams();

        public Window(Context context)
        {
            this.context = context;
            Decor = new DecorFrame(context);
            content = new Android.Widget.FrameLayout(context) { Id = Android.Resource.Id.Content };
            Decor.AddView(content, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
        }

        public Context Context => context;
        public View DecorView => Decor;
        public WindowManagerLayoutParams Attributes { get => attributes; set { } }
        public Color StatusBarColor { get; set; }
        public Color NavigationBarColor { get; set; }
        public View CurrentFocus => Decor.FindFocus();

        public void SetContentView(int layoutResID) { content.RemoveAllViews(); LayoutInflater.From(context).Inflate(layoutResID, content, true); }
        public void SetContentView(View view) { content.RemoveAllViews(); content.AddView(view, view.LayoutParameters ?? new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)); }
        public View FindViewById(int id) => Decor.FindViewById(id);
        public bool RequestFeature(WindowFeatures featureId) => true;
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => attributes.Flags = (attributes.Flags & ~mask) | (flags & mask);
        public void AddFlags(WindowManagerFlags flags) => attributes.Flags |= flags;
        public void ClearFlags(WindowManagerFlags flags) => attributes.Flags &= ~flags;
        public void SetStatusBarColor(Color color) => StatusBarColor = color;
        public void SetNavigationBarColor(Color color) => NavigationBarColor = color;
        public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable drawable) => Decor.Background = drawable;
        public void SetGravity(GravityFlags gravity) => attributes.Gravity = gravity;
    }

    public interface IViewManager : Android.Runtime.IJavaObject
    {
        void AddView(View view, ViewGroup.LayoutParams @params);
        void RemoveView(View view);
        void UpdateViewLayout(View view, ViewGroup.LayoutParams @params);
    }

    public interface IWindowManager : IViewManager
    {
        Display DefaultDisplay { get; }
    }

    /// <summary>The window service: overlay views added through it are kept in Overlays, each in a window of its own.</summary>
    public sealed class WindowManagerImpl : Java.Lang.Object, IWindowManager
    {
        public static readonly List<View> Overlays = new List<View>();
        public Display DefaultDisplay { get; } = new Display();
        public void AddView(View view, ViewGroup.LayoutParams @params)
        {
            var decor = new DecorFrame(view.Context);
            decor.AddView(view, @params);
            lock (Overlays) Overlays.Add(view);
        }
        public void RemoveView(View view)
        {
            lock (Overlays) { if (!Overlays.Remove(view)) throw new Java.Lang.IllegalArgumentException("View not attached to window manager"); }
            (view.Parent as ViewGroup)?.RemoveView(view);
        }
        public void UpdateViewLayout(View view, ViewGroup.LayoutParams @params) => view.LayoutParameters = @params;
    }

    public class Display : Java.Lang.Object
    {
        public int Width => DisplayMetrics.Screen.WidthPixels;
        public int Height => DisplayMetrics.Screen.HeightPixels;
        public void GetSize(Point outSize) { outSize.X = Width; outSize.Y = Height; }
    }

}
