/*
 * Shows a paged message from the current core form. The message label is bridged with the form's
 * message contents. The link button is revealed and bridged only when the form has a non-blank
 * link. The remaining controls go through basicAutoBridge last.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using com.QuadaBex.BridgeControls;
using TelveTix;
using TsPlatform;

namespace com.QuadaBex.Activities
{
    [Activity()]
    public class Act_PagedMessage : TsActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.PagedMessage);            
        }

        protected override void BridgeCoreAndNativeControls(PlatformCollection coreControls)
        {
            frmPagedMessage form = (frmPagedMessage)GetCurrentCoreForm();

            TextView mbrMessageLabel = (TextView)FindViewById(Resource.Id.mbrMessageLabel);
            new brgLabel(this, mbrMessageLabel, form.GetMessageContents());

            // A null, empty or whitespace link leaves the button with its layout visibility.
            if (!string.IsNullOrWhiteSpace(form.GetLink()))
            {
                Button mbrLinkButton = (Button)FindViewById(Resource.Id.mbrLinkButton);
                mbrLinkButton.Visibility = Android.Views.ViewStates.Visible;

                foreach (var item in coreControls)
                {
                    if (item is TelveTix.TsButton && ((TelveTix.TsButton)item).Name == "mbrLinkButton")
                    {
                        TsButton bridgingLinkButton = (TsButton)item;

                        new brgButton(this, mbrLinkButton, ref bridgingLinkButton);
                        // Only the first control named mbrLinkButton is bridged; the loop stops
                        // there.
                        break;
                    }
                }
            }

            basicAutoBridge(coreControls, false);            
        }
    }
}
