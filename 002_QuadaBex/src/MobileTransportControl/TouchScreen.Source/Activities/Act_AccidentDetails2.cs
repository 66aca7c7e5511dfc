/*
 * Keeps the vertical scroll position of the accident details screen between visits. OnPause stores
 * the ScrollView's offset in a static field shared by every instance. A one-shot global layout
 * listener then scrolls a newly created instance back to that offset. Pressing the back button
 * resets the offset to 0 and stops OnPause from overwriting it, so the next visit after leaving
 * that way starts at the top.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using com.QuadaBex.BridgeControls;

namespace com.QuadaBex.Activities
{
    [Activity]
    public class Act_AccidentDetails2 : TsActivity
    {
        private bool backButtonPressed;
        private ScrollView mbrScrollView;
        /// <summary>
        /// Static, so the saved offset outlives this activity instance and is read by the next one
        /// created.
        /// </summary>
        private static int scrollOffset;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.AccidentDetails2);

            mbrScrollView = FindViewById<ScrollView>(Resource.Id.scrollView);

            (mbrScrollView.ViewTreeObserver).AddOnGlobalLayoutListener(new ScrollViewLayoutListener(this));

            Button button = FindViewById<Button>(Resource.Id.const_btn_back);

            button.Click += delegate
            {
                // Set before OnPause runs on leaving, so the 0 written below is not replaced by
                // the current ScrollY.
                this.backButtonPressed = true;
                scrollOffset = 0;
            };
        }

        protected override void BridgeCoreAndNativeControls(TsPlatform.PlatformCollection coreControls)
        {
            autoBridge(coreControls, false);
        }

        protected override void OnPause()
        {
            try
            {
                if (!this.backButtonPressed)
                {
                    scrollOffset = mbrScrollView.ScrollY;
                }
            }
            catch (Exception)
            {
            }
            base.OnPause();
        }

        private class ScrollViewLayoutListener : Java.Lang.Object, ViewTreeObserver.IOnGlobalLayoutListener
        {
            private Act_AccidentDetails2 activity;

            public ScrollViewLayoutListener(Act_AccidentDetails2 activity)
            {
                this.activity = activity;
            }

            public void OnGlobalLayout()
            {
                // Unregistered first so the restore happens only on the first layout pass; later
                // layouts leave the user's position alone. Waiting for layout means the content
                // height is known when ScrollTo runs.
                RemoveOnGlobalLayoutListener(this.activity.mbrScrollView, this);
                try
                {
                    this.activity.mbrScrollView.ScrollTo(0, scrollOffset);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
