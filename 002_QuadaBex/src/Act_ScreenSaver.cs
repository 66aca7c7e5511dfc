/*
 * Screen saver whose controls are bridged from the core form. Afterwards, the top message's
 * container and the horizontal line copy the visibility the bridge left on the message and the
 * logo. A hidden message or logo therefore hides its decoration too.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using com.QuadaBex.BridgeControls;
using com.QuadaBex.Utils;
using TsPlatform;

namespace com.QuadaBex.Activities
{
    [Activity()]
    public class Act_ScreenSaver : TsActivity
    {
        LinearLayout mbrHorizontalWhiteLine;
        LinearLayout mbrTopMessageContainer;
        TextView mbrTopMessage;
        ImageView mbrZenvitecLogo;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.ScreenSaver);
        }

        protected override void BridgeCoreAndNativeControls(PlatformCollection coreControls)
        {
            autoBridge(coreControls, false);

            mbrTopMessage = (TextView)FindViewById(Resource.Id.mbrTopMessage);
            mbrZenvitecLogo = (ImageView)FindViewById(Resource.Id.mbrZenvitecLogo);
            mbrHorizontalWhiteLine = (LinearLayout)FindViewById(Resource.Id.mbrHorizontalWhiteLine);
            mbrTopMessageContainer = (LinearLayout)FindViewById(Resource.Id.mbrTopMessageContainer);

            // These copies must come after autoBridge, whose resulting visibility they mirror.
            mbrTopMessageContainer.Visibility = mbrTopMessage.Visibility;
            mbrHorizontalWhiteLine.Visibility = mbrZenvitecLogo.Visibility;
        }
    }
}
