/*
 * Binds a core TsNameValueLabel to one row: a TextView showing its name and a Button showing its
 * value, inside a LinearLayout that is shown or hidden as a whole. The constructor sets the
 * starting text, style and visibility, and sends button taps to the core label's own click
 * handler. It also subscribes nested handlers to the label's visibility changes and to its inner
 * button's colour changes, and those handlers update the views on the UI thread. Touch dimming and
 * theming reuse the static helpers in brgButton.
 */
using System;

using Android.App;
using Android.Views;
using Android.Widget;
using Android.OS;

using TelveTix;
using TsPlatform;
using com.QuadaBex.Activities;
using com.QuadaBex.Utils;


namespace com.QuadaBex.BridgeControls
{
    class brgNameValueLabel : ClickableObject
    {
         Activity mbrParentActivity;
        LinearLayout mbrContainer;
        TextView mbrLabel;
        Button mbrButton;
        TelveTix.TsNameValueLabel mbrValueLabel;

        public brgNameValueLabel(Activity parentActivity, LinearLayout parentContainer, TextView label, Button button, ref TsNameValueLabel valueLabel) : base(button)
        {
            mbrParentActivity = parentActivity;
            mbrContainer = parentContainer;
            mbrLabel = label;
            mbrButton = button;
            mbrValueLabel = valueLabel;

            mbrLabel.Text = ControlUtil.TruncateText(mbrValueLabel.GetName(true), mbrLabel);
            mbrButton.Text = ControlUtil.TruncateText(mbrValueLabel.Value, mbrButton);
            // Black is the default background. The ApplyButtonTheme call further down replaces it
            // for the five colours that method maps.
            mbrButton.SetBackgroundResource(Resource.Drawable.ButtonBlack);
            
            mbrButton.SetTextAppearance(parentActivity, Resource.Style.TextStyleCommon);
            mbrLabel.SetTextAppearance(parentActivity, Resource.Style.TextStyleCommon);

            // SetAllCaps is only called on API level 14 or later.
            if (PlatformDeviceDetails.getSDKVersion() >= (int)BuildVersionCodes.IceCreamSandwich)
            {
                mbrButton.SetAllCaps(false);
            }

            // Setting visibility on the container hides the name and the value together.
            if (mbrValueLabel.Visible)
            {
                mbrContainer.Visibility = ViewStates.Visible;
            }
            else
            {
                mbrContainer.Visibility = ViewStates.Gone;
            }

            // Each tap creates a fresh mbrValueLabel_Click handler whose ParentObject is this
            // label. It fires that handler with the label and two zero placeholders, so the core's
            // own click logic runs.
            this.OnClick += (Android.Views.View a) =>
            {
                object valueLabelParam = mbrValueLabel;
                object ignore1 = 0;
                object ignore2 = 0;
                var sender = new TelveTix.TsNameValueLabel.mbrValueLabel_Click() { ParentObject = mbrValueLabel };
                sender.EventFired(ref valueLabelParam, ref ignore1, ref ignore2);
            };

            mbrValueLabel.VisibleChange.AddEventHandler(new NameValueLabel_VisibilityChange(mbrParentActivity, mbrContainer), this);
            // Touch dimming is always attached here; there is no option to turn it off.
            mbrButton.Touch += brgButton.ButtonTouchHandler;
            brgButton.ApplyButtonTheme(mbrButton, mbrValueLabel.Button.ButtonColor);
            // The colour subscription is on the label's inner Button, whose colour was also used
            // for the starting theme.
            mbrValueLabel.Button.ColourChanged.AddEventHandler(new CoreButton_ColourChanged(mbrButton), this);

        }

        private class NameValueLabel_VisibilityChange : TsPlatform.TsEvent.EventHandler
        {
            Activity mbrActivity;
            LinearLayout mbrContainer;
            public NameValueLabel_VisibilityChange(Activity activity, LinearLayout container)
            {
                mbrActivity = activity;
                mbrContainer = container;
            }
            /// <summary>
            /// Param2 carries visibility as a value convertible to bool. The update runs on the
            /// activity given at construction.
            /// </summary>
            public override void EventFired(ref object Param1, ref object Param2)
            {
                base.EventFired(ref Param1);

                var visible = Convert.ToBoolean(Param2);

                    mbrActivity.RunOnUiThread(() => {
                        if (visible)
                        {
                            mbrContainer.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                           mbrContainer.Visibility = ViewStates.Gone;
                        }
                    });
            } 
        }

        private class CoreButton_ColourChanged : TsPlatform.TsEvent.EventHandler
        {
            Android.Widget.Button mbrAndroidButton;
            public CoreButton_ColourChanged(Android.Widget.Button androidButton)
            {
                mbrAndroidButton = androidButton;
            }
            /// <summary>
            /// The parameter must be the core TsButton; its colour is reapplied on the current
            /// activity's UI thread.
            /// </summary>
            public override void EventFired(ref object param)
            {
                TelveTix.TsButton button = (TelveTix.TsButton)param;

                TsActivity.CurrentActivity.RunOnUiThread(() => { brgButton.ApplyButtonTheme(mbrAndroidButton, button.ButtonColor); });
            }

        }
    }
}
