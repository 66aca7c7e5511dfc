/*
 * Shows the please-wait screen with one busy indicator. On Ice Cream Sandwich or later the
 * layout's ProgressBar is kept and the ImageView hidden; older versions hide the ProgressBar and
 * rotate the ImageView with an animation resource.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Content;
using Android.Views;
using Android.Views.Animations;

using TelveTix;
using TsPlatform;

using com.QuadaBex;

using com.QuadaBex.Utils;

namespace com.QuadaBex.Activities
{
    [Activity]
    public class Act_TsPleaseWaitForm : TsActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Act_TsPleaseWaitForm);
            
            //If we're ICS or higher android uses the ProgressBar default
            if (TsPlatform.PlatformDeviceDetails.getSDKVersion() >= (int)BuildVersionCodes.IceCreamSandwich)
            {
                FindViewById<ImageView>(Resource.Id.ImageView).Visibility = ViewStates.Gone;
                // Returning here leaves the ProgressBar visible and skips loading the rotation
                // animation.
                return;
            }

            //Otherwise run the rotating animation off the ImageView
            ImageView icon = FindViewById<ImageView>(Resource.Id.ImageView);
            Android.Views.Animations.Animation spin = AnimationUtils.LoadAnimation(this, Resource.Animation.Act_PleaseWait_rotation);
            icon.StartAnimation(spin);

            //Kill the pb
            FindViewById<ProgressBar>(Resource.Id.progressBar).Visibility = ViewStates.Invisible;
        }

        protected override void BridgeCoreAndNativeControls(PlatformCollection coreControls = null)
        {
            // Controls are bridged only through autoBridge; this screen adds no handlers of its
            // own.
            autoBridge(coreControls, false);
        }
    }
}
