/*
 * Shows a yes/no question screen with extra buttons listed in a scrollable area. OnCreate inflates
 * the layout and caches the fixed views. Bridging must run after OnCreate, because it binds core
 * controls to those cached fields. Controls named Message, ExistingLabel, mbrYesButton and
 * mbrNoButton go to their fixed views. Every other control must be a TsButton, or the cast throws.
 * Each such button becomes a full-width native button in the content area.
 */
using Android.App;
using Android.OS;
using TelveTix;
using Android.Widget;
using Android.Graphics;
using System.Collections.Generic;
using com.QuadaBex.BridgeControls;
using TsPlatform;
using Android.Views;

namespace com.QuadaBex.Activities
{
    [Activity]
    public class Act_AreDefectsResolved : TsActivity
    {

        private TextView Message;
		private TextView ExistingLabel;
        private Button mbrYesButton;
        private Button mbrNoButton;
        private LinearLayout scrollableContent;


        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.yesnobuttons);

            // Cached here so that BridgeCoreAndNativeControls can bind to them.
            Message = (TextView)FindViewById(Resource.Id.Message);
            ExistingLabel = (TextView)FindViewById(Resource.Id.ExistingLabel);
            mbrYesButton = (Button)FindViewById(Resource.Id.mbrYesButton);
            mbrNoButton = (Button)FindViewById(Resource.Id.mbrNoButton);
            scrollableContent = FindViewById<LinearLayout>(Resource.Id.content);
        }

        protected override void BridgeCoreAndNativeControls(PlatformCollection coreControls)
        {
            List<TsButton> inspectionButtons = new List<TsButton>();

            PlatformCollection autoBridgedControls = basicAutoBridge(coreControls, false);

            foreach (TsObject obj in autoBridgedControls)
            {
                if (obj.Name == "Message")
                {
                    TsLabel coreLabel = (TsLabel)obj;
                    new brgLabel(this, Message, ref coreLabel);
                }
                else if (obj.Name == "mbrYesButton")
                {
                    TsButton coreButton = (TsButton)obj;
                    new brgButton(this, mbrYesButton, ref coreButton, true);
                }
                else if (obj.Name == "mbrNoButton")
                {
                    TsButton coreButton = (TsButton)obj;
                    new brgButton(this, mbrNoButton, ref coreButton, true);
                }
                else if (obj.Name == "ExistingLabel")
                {
                    TsLabel coreLabel = (TsLabel)obj;
                    new brgLabel(this, ExistingLabel, ref coreLabel);
                }
                else
                {
                    // Unmatched controls are collected and added only after the loop, in the order
                    // basicAutoBridge returned them.
                    inspectionButtons.Add((TsButton)obj);
                }

            }

            foreach (TsButton obj in inspectionButtons)
            {
                TsButton coreButton = obj;
                Button nativeButton = new Button(this);
                new brgButton(this, nativeButton, ref coreButton, true);
                LinearLayout.LayoutParams buttonParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                // 10 is in pixels, because LayoutParams margins are pixel values.
                buttonParams.BottomMargin = 10;
                scrollableContent.AddView(nativeButton, buttonParams);
            }
        }

    }
}
