/*
 * Shows a core TsTimeDisplay's hours and minutes as "HH:MM" in a large white TextView set in a
 * digital font. It can also take a background container and left and right legend labels. The
 * three constructors differ only in which containers and legends they supply, and pass null for
 * the rest to Initialise. Initialise writes the starting state and subscribes to the core's time
 * and visibility events. The nested handlers take new values from the event parameters and update
 * the views through TsActivity.CurrentActivity.RunOnUiThread, checking each optional view for
 * null.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using com.QuadaBex.Activities;
using Android.Util;

namespace com.QuadaBex.BridgeControls
{
    class brgTimeDisplay
    {
        // Constructors
        public brgTimeDisplay(Activity parent, LinearLayout timeContainer, LinearLayout legendContainer, ref TextView time, TextView leftLegend, TextView rightLegend, ref TelveTix.TsTimeDisplay timeDisplay, int fontsize = DEFAULT_FONTSIZE)
        {
            // The full form, with a time container, a legend container and both legend labels.
            Initialise(parent, timeContainer, legendContainer, ref time, leftLegend, rightLegend, ref timeDisplay, fontsize);
        }
        /// <summary>
        /// Has a time container but no legends.
        /// </summary>
        public brgTimeDisplay(Activity parent, LinearLayout timeContainer, ref TextView time, ref TelveTix.TsTimeDisplay timeDisplay, int fontsize = DEFAULT_FONTSIZE)
        {
            Initialise(parent, timeContainer, null, ref time, null, null, ref timeDisplay, fontsize);
        }
        /// <summary>
        /// Only the text view is bound; there are no containers to theme or hide.
        /// </summary>
        public brgTimeDisplay(Activity parent, ref TextView time, ref TelveTix.TsTimeDisplay timeDisplay, int fontsize = DEFAULT_FONTSIZE)
        {
            Initialise(parent, null, null, ref time, null, null, ref timeDisplay, fontsize);

        }

        // Private
        Activity mbrParent;
        LinearLayout mbrTimeContainer;
        LinearLayout mbrLegendContainer;
        TextView mbrTime;
        TextView mbrLeftLegend;
        TextView mbrRightLegend;
        TelveTix.TsTimeDisplay mbrTimeDisplay;

        /// <summary>
        /// The font size is in dip, so it scales with screen density.
        /// </summary>
        const int DEFAULT_FONTSIZE = 110;
        /// <summary>
        /// The core object's Visible state decides the starting container visibility, and the later
        /// events keep the views in step.
        /// </summary>
        private void Initialise(Activity parent, LinearLayout timeContainer, LinearLayout legendContainer, ref TextView time, TextView leftLegend, TextView rightLegend, ref TelveTix.TsTimeDisplay timeDisplay, int fontsize)
        {
            mbrParent = parent;
            mbrTimeContainer = timeContainer;
            mbrLegendContainer = legendContainer;
            mbrTime = time;
            mbrLeftLegend = leftLegend;
            mbrRightLegend = rightLegend;

            mbrTimeDisplay = timeDisplay;
            // Only leftLegend is checked, so rightLegend must also be given whenever leftLegend
            // is.
            if (leftLegend != null)
            {
                // Legends are passed through TsTranslation before they are shown.
                mbrLeftLegend.Text = TelveTix.TsTranslation.translate(timeDisplay.LhLegend, true);
                mbrRightLegend.Text = TelveTix.TsTranslation.translate(timeDisplay.RhLegend, true);
                mbrLeftLegend.SetTextAppearance(parent, Resource.Style.TextStyleCommon);
                mbrRightLegend.SetTextAppearance(parent, Resource.Style.TextStyleCommon);
            }
            if (mbrTimeContainer != null)
            {
                mbrTimeContainer.SetBackgroundResource(Resource.Drawable.TimeDisplayBackground);
            }
            mbrTime.SetTextSize(ComplexUnitType.Dip, fontsize);
            mbrTime.SetTextColor(Color.White);
            // The typeface is loaded from the app's assets for each instance.
            Typeface font = Typeface.CreateFromAsset(parent.Assets, "digital.ttf");
            mbrTime.Typeface = font;
            // Both parts are padded to two digits: 7 hours and 5 minutes gives "07:05".
            mbrTime.Text = timeDisplay.getTimeValue().Hours().ToString("00") + ":" + timeDisplay.getTimeValue().Minutes().ToString("00");
            mbrTime.Gravity = GravityFlags.Center;

            // The time handler keeps only the text view, so later changes rewrite just the digits.
            mbrTimeDisplay.TimeChanged.AddEventHandler(new OnTimeDisplay_TimeChanged(mbrTime), this);
            if (mbrTimeDisplay.Visible)
            {
                if (mbrTimeContainer != null)
                {
                    mbrTimeContainer.Visibility = ViewStates.Visible;
                }
                if (mbrLegendContainer != null)
                {
                    mbrLegendContainer.Visibility = ViewStates.Visible;
                }
            }
            else
            {
                if (mbrTimeContainer != null)
                {
                    mbrTimeContainer.Visibility = ViewStates.Gone;
                }
                if (mbrLegendContainer != null)
                {
                    mbrLegendContainer.Visibility = ViewStates.Visible;
                }
            }
            // Visibility changes are subscribed only after the starting visibility has been
            // applied.
            this.mbrTimeDisplay.VisibleChange.AddEventHandler(new OnTimeDisplay_VisibilityChange(mbrTimeContainer, mbrLegendContainer), this);
        }

        private class OnTimeDisplay_TimeChanged : TsPlatform.TsEvent.EventHandler
        {
            TextView mbrTextView = null;
            public OnTimeDisplay_TimeChanged(TextView textView)
            {
                mbrTextView = textView;
            }
            /// <summary>
            /// Param1 is the hours and Param2 the minutes. For example, 9 and 30 become "09:30",
            /// and a null value converts to 0.
            /// </summary>
            public override void EventFired(ref object Param1, ref object Param2)
            {
                base.EventFired(ref Param1, ref Param2);
                
                string newTime = Convert.ToInt32(Param1).ToString("00") + ":" + Convert.ToInt32(Param2).ToString("00");

                TsActivity.CurrentActivity.RunOnUiThread(() => {
                    // The null check allows for a handler built without a text view.
                    if( mbrTextView != null)
                    {
                        mbrTextView.Text = newTime;
                    }
                });
                   
            }
        }

        private class OnTimeDisplay_VisibilityChange : TsPlatform.TsEvent.EventHandler
        {
            LinearLayout mbrTimeContainer;
            LinearLayout mbrLegendContainer;
            public OnTimeDisplay_VisibilityChange(LinearLayout timeContainer, LinearLayout legendContainer)
            {
                mbrTimeContainer = timeContainer;
                mbrLegendContainer = legendContainer;
            }
            /// <summary>
            /// Param2 carries the new visibility. When it is false, both containers are hidden, and
            /// each one is skipped if it is null.
            /// </summary>
            public override void EventFired(ref object Param1, ref object Param2)
            {
                base.EventFired(ref Param1);
                var visible = Convert.ToBoolean(Param2);

                TsActivity.CurrentActivity.RunOnUiThread(() => {
                    if (visible)
                    {
                        if (mbrTimeContainer != null)
                        {
                            mbrTimeContainer.Visibility = ViewStates.Visible;
                        }
                        if (mbrLegendContainer != null)
                        {
                            mbrLegendContainer.Visibility = ViewStates.Visible;
                        }
                    }
                    else
                    {
                        if (mbrTimeContainer != null)
                        {
                            mbrTimeContainer.Visibility = ViewStates.Gone;
                        }
                        if(mbrLegendContainer != null )
                        {
                            mbrLegendContainer.Visibility = ViewStates.Gone;
                        }
                    }
                });

            }
        }

    }
}
