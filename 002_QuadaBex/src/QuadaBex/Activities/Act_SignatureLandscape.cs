/*
 * Landscape signature screen. The current core form's signature box is bridged to the pad view
 * together with the default display, and then the other controls are auto-bridged. Each OnCreate
 * stores the instance in a static field, which other code reads through SignatureActivity.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using com.QuadaBex.BridgeControls;
using TelveTix;
using TsPlatform;

namespace com.QuadaBex.Activities
{
    /// <summary>
    /// Declares that the activity handles screen size and orientation changes itself, so those
    /// changes do not recreate it.
    /// </summary>
    [Activity(ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class Act_SignatureLandscape : TsActivity
    {
        private static Activity mbrSignatureActivity;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.SignatureLandscape);

            mbrSignatureActivity = this;
        }

        public static Activity SignatureActivity
        {
            get
            {
                return mbrSignatureActivity;
            }
        }

        protected override void BridgeCoreAndNativeControls(PlatformCollection coreControls)
        {
            TsSignatureBox box = ((frmSignatureLandscape)GetCurrentCoreForm()).GetSignatureBox();
            new BridgeControls.brgSignatureBox((BridgeControls.SignaturePadView)FindViewById(Resource.Id.mbrSignature), ref box, WindowManager.DefaultDisplay);

            autoBridge(coreControls, false);
        }
    }
}
