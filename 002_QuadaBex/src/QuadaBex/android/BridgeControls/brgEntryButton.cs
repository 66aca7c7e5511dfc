/*
 * Binds an Android label and button to a TsEntryButton model. The constructor copies the model's
 * translated name, value or "Enter <Name>" placeholder, colour and visibility onto the views, and
 * sends taps back to the model's HandleMouseDown. Three nested handlers subscribe to the model's
 * ValueChanged and VisibleChange events and to its TsButton's ColourChanged event. Each handler
 * applies its change through RunOnUiThread on TsActivity.CurrentActivity.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using com.QuadaBex.Activities;
using com.QuadaBex.Utils;
using System;
using TelveTix;
using TsPlatform;
using static Android.Widget.TextView;

namespace com.QuadaBex.BridgeControls
{
    class brgEntryButton : ClickableObject
    {
        private LinearLayout mbrContainer;
        private TextView mbrLabel;
        private Button mbrButton;
        private TsEntryButton mbrEntryButton;

        /// <summary>
        /// Bridge to TsEntryButton
        /// </summary>
        /// <param name="parentActivity">Parent activity</param>
        /// <param name="parentContainer">the entryButtonContainer</param>
        /// <param name="label">the label above the entry button</param>
        /// <param name="button">android button</param>
        /// <param name="entryButton">tsentry button</param>
        public brgEntryButton(Activity parentActivity, LinearLayout parentContainer, TextView label, Button button, ref TsEntryButton entryButton) : base(button)
        {
            mbrContainer = parentContainer;
            mbrLabel = label;
            mbrButton = button;
            mbrEntryButton = entryButton;

            string translatedLabel = mbrEntryButton.TranslatedName;
            // Because a view is passed, TruncateText returns the text unchanged and truncates it
            // later, after layout, once the label's real width is known.
            mbrLabel.Text = ControlUtil.TruncateText(translatedLabel, mbrLabel);
            // The placeholder goes through TsTranslation.translate only when
            // mbrReportFailedTranslationValue is set. Otherwise the untranslated "Enter " plus
            // Name is used.
            string enterPlaceholder = mbrEntryButton.mbrReportFailedTranslationValue ? TsTranslation.translate("Enter " + mbrEntryButton.Name, true) : "Enter " + mbrEntryButton.Name;
            // An empty Value shows the placeholder. Any other value shows TranslatedValue, not the
            // raw Value.
            string defaultValue = (mbrEntryButton).Value == "" ? enterPlaceholder : mbrEntryButton.TranslatedValue;
            mbrButton.Text = ControlUtil.TruncateText(defaultValue, mbrButton);
            brgButton.ApplyButtonTheme(mbrButton, mbrEntryButton.GetTsButton().ButtonColor);
            mbrButton.SetTextAppearance(parentActivity, Resource.Style.kpiText);
            mbrLabel.SetTextAppearance(parentActivity, Resource.Style.kpiText);
            //SetAllCaps is only available from android api 14
            if (PlatformDeviceDetails.getSDKVersion() >= 14)
            {
                mbrButton.SetAllCaps(false);
            }
            //---
            mbrContainer.Visibility = mbrEntryButton.Visible ? ViewStates.Visible : ViewStates.Gone;

            // OnClick comes from ClickableObject through base(button). A tap only calls
            // HandleMouseDown on the model, and the views change only when the model raises one of
            // the events subscribed below.
            OnClick += (View a) =>
            {
                mbrEntryButton.HandleMouseDown();
            };

            mbrEntryButton.ValueChanged.AddEventHandler(new OnEntryButton_ValueChange(mbrButton, mbrEntryButton), this);
            mbrEntryButton.VisibleChange.AddEventHandler(new OnEntryButton_VisibilityChange(mbrContainer), this);

            mbrButton.SoundEffectsEnabled = false;
            // The click sound is turned off, and touches also go through the shared
            // brgButton.ButtonTouchHandler.
            mbrButton.Touch += brgButton.ButtonTouchHandler;
            mbrEntryButton.GetTsButton().ColourChanged.AddEventHandler(new OnButtonColourChanged(mbrButton), mbrEntryButton.GetTsButton());
        }

        /// <summary>
        /// Reads the new visibility from the second event argument. Hidden means Gone, so the whole
        /// container, label and button together, drops out of the layout.
        /// </summary>
        private class OnEntryButton_VisibilityChange : TsEvent.EventHandler
        {
            private LinearLayout mbrContainer;

            public OnEntryButton_VisibilityChange(LinearLayout container)
            {
                mbrContainer = container;
            }

            public override void EventFired(ref object Param1, ref object Param2)
            {
                base.EventFired(ref Param1);

                bool visible = System.Convert.ToBoolean(Param2);

                TsActivity.CurrentActivity.RunOnUiThread(() =>
                {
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

        /// <summary>
        /// Rewrites the button text whenever the model's value changes. An empty value falls back
        /// to the translated "Enter &lt;Name&gt;" placeholder, and the result is truncated after
        /// layout as in the constructor.
        /// </summary>
        private class OnEntryButton_ValueChange : TsEvent.EventHandler
        {
            Button mbrButton;
            TsEntryButton mbrEntryButton;

            public OnEntryButton_ValueChange(Button button, TsEntryButton entryButton)
            {
                mbrButton = button;
                mbrEntryButton = entryButton;
            }

            public override void EventFired(ref object Param1)
            {
                // Param1 has to be a string. Any other type throws InvalidCastException here,
                // before anything is posted to the UI thread.
                string value = (string)Param1;
                TsActivity.CurrentActivity.RunOnUiThread(() =>
                {
                    mbrButton.Text = ControlUtil.TruncateText(value == "" ? TsTranslation.translate("Enter " + mbrEntryButton.Name, true) : value, mbrButton);

                });
            }
        }

        /// <summary>
        /// Re-applies the button theme when the colour changes. The event argument is the TsButton
        /// itself, and its current ButtonColor is read inside the UI-thread action.
        /// </summary>
        private class OnButtonColourChanged : TsEvent.EventHandler
        {
            Button mbrAndroidButton;

            public OnButtonColourChanged(Button androidButton)
            {
                mbrAndroidButton = androidButton;
            }

            public override void EventFired(ref object param)
            {
                TsButton button = (TsButton)param;

                TsActivity.CurrentActivity.RunOnUiThread(() =>
                {
                    brgButton.ApplyButtonTheme(mbrAndroidButton, button.ButtonColor);
                });
            }
        }
    }
}
