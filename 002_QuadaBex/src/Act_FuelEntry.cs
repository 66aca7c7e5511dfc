/*
 * Shows the fuel entry screen and keeps its scroll position between visits. Two checks on the
 * communications class decide whether the fuel-card section, or both it and the station details,
 * are hidden. OnPause saves ScrollY in a static field, which outlives this instance. After the
 * next bridging pass, a one-shot global-layout listener scrolls back to that offset.
 * RestScrollOffset clears it, so the next visit opens at the top.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using com.QuadaBex.BridgeControls;
using com.QuadaBex.Utils;
using TsPlatform;

namespace com.QuadaBex.Activities
{
    [Activity]
    public class Act_FuelEntry : TsActivity
    {
        ScrollView mbrScrollView;

        /// <summary>
        /// Static, so the value survives the activity being destroyed and recreated. Zero means the
        /// view starts at the top, and the restore step skips it.
        /// </summary>
        private static int scrollOffset;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.FuelEntry);

            mbrScrollView = (ScrollView)FindViewById(Resource.Id.mbrScrollView);
        }

        protected override void OnPause()
        {
            if (mbrScrollView != null)
                scrollOffset = mbrScrollView.ScrollY;

            base.OnPause();

            this.HideSoftKeyboard();
        }

        protected override void BridgeCoreAndNativeControls(PlatformCollection coreControls)
        {
            autoBridge(coreControls, false);

            LinearLayout fuelStationDetails = (LinearLayout)FindViewById(Resource.Id.mbrFuelStationDetails);
            LinearLayout fuelCardContainer = (LinearLayout)FindViewById(Resource.Id.mbrFuelCardContainer);

            // The checks are tested in order. When the first is true, only the card container is
            // hidden and the second check is never made.
            if (TelveTix.TsCommunications.ShowFuelCardEntry())
            {
                fuelCardContainer.Visibility = ViewStates.Gone;
            }
            else if (TelveTix.TsCommunications.HideBulkAndOtherFuel())
            {
                fuelStationDetails.Visibility = ViewStates.Gone;
                fuelCardContainer.Visibility = ViewStates.Gone;
            }

            LinearLayout linearLayout = (LinearLayout)FindViewById(Resource.Id.mbrScrollViewBase);
            // The restore waits for a layout pass, because before layout the content has no height
            // to scroll into.
            linearLayout.ViewTreeObserver.AddOnGlobalLayoutListener(new ButtonLayoutListener(this, linearLayout));
        }

        public static void RestScrollOffset()
        {
            scrollOffset = 0;
        }

        private class ButtonLayoutListener : Java.Lang.Object, ViewTreeObserver.IOnGlobalLayoutListener
        {
            Act_FuelEntry activity;
            LinearLayout layout;

            public ButtonLayoutListener(Act_FuelEntry activity, LinearLayout layout)
            {
                this.activity = activity;
                this.layout = layout;
            }

            public void OnGlobalLayout()
            {
                // The listener is removed first, so later layout passes, such as the keyboard
                // opening, do not pull the view back.
                TsActivity.RemoveOnGlobalLayoutListener(layout, this);

                if (scrollOffset > 0 && activity.mbrScrollView != null)
                    activity.mbrScrollView.ScrollTo(0, scrollOffset);
            }
        }
    }  
}
