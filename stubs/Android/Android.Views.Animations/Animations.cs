// Stands in for android.view.animation: animations that keep their settings and start/end state (nothing is drawn).
using System;
using Android.Content;

namespace Android.Views.Animations
{
    public abstract class Animation : Java.Lang.Object
    {
        long start = -1;
        public long Duration { get; set; }
        public int RepeatCount { get; set; }
        public bool HasStarted => start >= 0;
        public void Start() => start = Environment.TickCount64;
        public void Cancel() => start = -1;
    }

    public class AlphaAnimation : Animation
    {
        public AlphaAnimation(float fromAlpha, float toAlpha) { FromAlpha = fromAlpha; ToAlpha = toAlpha; }
        public float FromAlpha { get; }
        public float ToAlpha { get; }
    }

    public class RotateAnimation : Animation
    {
        public RotateAnimation(float fromDegrees, float toDegrees) { FromDegrees = fromDegrees; ToDegrees = toDegrees; }
        public float FromDegrees { get; }
        public float ToDegrees { get; }
    }

    public static class AnimationUtils
    {
        /// <summary>An animation resource (Resources/anim XML): its kind, duration and repeat count.</summary>
        public static Animation LoadAnimation(Context context, int id)
        {
            var file = Android.Content.Res.ResourceTable.File(id) ?? throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + id.ToString("x"));
            var e = System.Xml.Linq.XElement.Load(file);
            if (e.Name.LocalName == "set" && e.HasElements) e = (System.Xml.Linq.XElement)e.FirstNode;
            string A(string n) => Android.Content.Res.ResourceTable.Resolve((string)e.Attribute(System.Xml.Linq.XName.Get(n, "http://schemas.android.com/apk/res/android")));
            float F(string n) => float.TryParse(A(n)?.TrimEnd('%', 'p'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var f) ? f : 0;
            Animation a = e.Name.LocalName == "alpha" ? new AlphaAnimation(F("fromAlpha"), F("toAlpha")) : new RotateAnimation(F("fromDegrees"), F("toDegrees"));
            a.Duration = (long)F("duration");
            a.RepeatCount = A("repeatCount") == "infinite" ? -1 : (int)F("repeatCount");
            return a;
        }
    }
}
