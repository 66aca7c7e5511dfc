/*
 * On-site screen that bridges its core controls and keeps its scroll position between visits.
 * OnPause saves ScrollY to a static offset, which outlives the instance. After bridging, a
 * one-shot global-layout listener scrolls back to that offset once the content has a height.
 * resetScroll sets the offset to zero, so the next visit starts at the top.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using com.QuadaBex.BridgeControls;
using com.QuadaBex.Utils;
using TelveTix;
using TsPlatform;

namespace com.QuadaBex.Activities
{
    [Activity()]
    public class Act_OnSite : TsActivity
    {
        ScrollView mbrScrollView;

        /// <summary>
        /// Shared by every instance of this screen. Zero means no restore.
        /// </summary>
        private static int scrollOffset;

        protected override void OnCreate(Bundle bundle)
        {

            base.OnCreate(bundle);

            SetContentView(Resource.Layout.OnSite);

            mbrScrollView = (ScrollView)FindViewById(Resource.Id.mbrScrollView);
        }

        protected override void BridgeCoreAndNativeControls(PlatformCollection coreControls)
        {
            autoBridge(coreControls, false);

            LinearLayout linearLayout = (LinearLayout)FindViewById(Resource.Id.mbrScrollViewBase);
            linearLayout.ViewTreeObserver.AddOnGlobalLayoutListener(new ButtonLayoutListener(this, linearLayout));
        }

        public static void resetScroll()
        {
            scrollOffset = 0;
        }

        protected override void OnPause()
        {
            if (mbrScrollView != null)
                scrollOffset = mbrScrollView.ScrollY;

            base.OnPause();
        }

        private class ButtonLayoutListener : Java.Lang.Object, ViewTreeObserver.IOnGlobalLayoutListener
        {
            Act_OnSite activity;
            LinearLayout layout;

            public ButtonLayoutListener(Act_OnSite activity, LinearLayout layout)
            {
                this.activity = activity;
                this.layout = layout;
            }

            public void OnGlobalLayout()
            {
                // The listener is detached first, so later layout passes do not keep pulling the
                // view back to the saved offset.
                TsActivity.RemoveOnGlobalLayoutListener(layout, this);

                if (scrollOffset > 0 && activity.mbrScrollView != null)
                    activity.mbrScrollView.ScrollTo(0, scrollOffset);
            }
        }
    }
}
