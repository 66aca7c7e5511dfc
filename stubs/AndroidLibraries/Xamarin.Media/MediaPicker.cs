// Stands in for Xamarin.Mobile's Xamarin.Media.MediaPicker (Android): whether the device has a camera.
using Android.Content;
using Android.Content.PM;

namespace Xamarin.Media
{
    public class MediaPicker
    {
        public MediaPicker(Context context)
        {
            IsCameraAvailable = context.PackageManager.HasSystemFeature(PackageManager.FeatureCamera) || context.PackageManager.HasSystemFeature(PackageManager.FeatureCameraFront);
        }

        public bool IsCameraAvailable { get; private set; }
    }
}
