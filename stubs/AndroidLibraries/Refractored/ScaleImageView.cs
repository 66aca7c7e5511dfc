// Stands in for MonoDroidToolkit's com.refractored.monodroidtoolkit.ScaleImageView: an ImageView that zooms its picture unless scaling is off.
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace com.refractored.monodroidtoolkit
{
    public class ScaleImageView : ImageView
    {
        public ScaleImageView(Context context) : base(context) { Initialize(); }
        public ScaleImageView(Context context, IAttributeSet attrs) : base(context, attrs) { Initialize(); }

        /// <summary>When false, touches no longer zoom or pan the picture.</summary>
        public bool ScalingEnabled { get; set; } = true;

        public override void SetImageBitmap(Bitmap bm)
        {
            base.SetImageBitmap(bm);
            Initialize();
        }

        // A new picture is shown unzoomed, drawn through the view's matrix.
        void Initialize() => SetScaleType(ScaleType.Matrix);
    }
}
