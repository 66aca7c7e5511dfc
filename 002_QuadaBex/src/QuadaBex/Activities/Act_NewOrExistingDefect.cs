/*
 * Asks whether a defect is new or existing. The fixed message, label and two buttons in the layout
 * are bridged by name. Every other control that basicAutoBridge returns is treated as a button and
 * gets a newly created Button. These dynamic buttons are collected first and added afterwards, in
 * the order they arrived. Each is full width, with a gap below it.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using com.QuadaBex.BridgeControls;
using com.QuadaBex.Utils;
using TelveTix;
using TsPlatform;

namespace com.QuadaBex.Activities
{
    [Activity]
    public class Act_NewOrExistingDefect : TsActivity
    {

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            
            SetContentView(Resource.Layout.NewOrExistingDefect);
        }

        protected override void BridgeCoreAndNativeControls(PlatformCollection coreControls)
        {
            List<TsButton> variableButtonList = new List<TsButton>();
            LinearLayout defectButtonsContainer = (LinearLayout)FindViewById(Resource.Id.defectButtonsContainer);

            // Only the controls returned by basicAutoBridge are matched here.
            foreach (TsObject tsControl in basicAutoBridge(coreControls, false))
            {
                if(tsControl.Name == "mbrMessage")
                {
                    TextView textView = (TextView)FindViewById(Resource.Id.mbrMessage);
                    TsLabel label = (TsLabel)tsControl;
                    new BridgeControls.brgLabel(this, textView, ref label);
                }
                else if(tsControl.Name == "mbrExistingDefectButton")
                {
                    Button bridgedControl = (Button)FindViewById(Resource.Id.mbrExistingDefectButton);
                    TsButton button = (TsButton)tsControl;                    
                    new BridgeControls.brgButton(this, bridgedControl, ref button);
                }
                else if (tsControl.Name == "mbrNewDefectButton")
                {
                    Button bridgedControl = (Button)FindViewById(Resource.Id.mbrNewDefectButton);
                    TsButton button = (TsButton)tsControl;
                    new BridgeControls.brgButton(this, bridgedControl, ref button);
                }
                else if(tsControl.Name == "mbrExistingLabel")
                {
                    TextView textView = (TextView)FindViewById(Resource.Id.mbrExistingLabel);
                    TsLabel label = (TsLabel)tsControl;
                    new BridgeControls.brgLabel(this, textView, ref label);
                }
                else
                {
                    // Any unmatched name is cast to TsButton, so the core form must supply only
                    // buttons beyond the four named controls.
                    variableButtonList.Add((TsButton)tsControl);
                }
            }

            foreach (TsButton btn in variableButtonList)
            {
                // Copied to a local variable because a foreach iteration variable cannot be passed
                // by ref.
                TsButton button = btn;
                Button bridgedControl = new Button(this);
                new BridgeControls.brgButton(this, bridgedControl, ref button);

                LinearLayout.LayoutParams parameters = new LinearLayout.LayoutParams(-1, -2);
                // BottomMargin is in pixels, so the gap is 10 px whatever the screen density.
                parameters.BottomMargin = 10;

                defectButtonsContainer.AddView(bridgedControl, parameters);
            }
        }
    }
}
