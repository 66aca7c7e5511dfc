/*
 * Shows a scrollable regulation dialog with a page-down button whose container is hidden once the
 * user scrolls near the end of the content. OnCreate inflates the layout and attaches the scroll
 * listener. BridgeCoreAndNativeControls wires the button and then hands the controls to
 * autoBridge. OnPause records the scroll position.
 */
using System;
using Android.OS;
using Android.Content.PM;
using TsPlatform;
using TelveTix;
using Android.Widget;
using Android.Views;
using Android.App;
using Android.Content;
using Android.Annotation;
using Android.Runtime;

namespace com.QuadaBex.Activities
{
    [Activity]
    public class Act_RegulationDialog : TsActivity
    {
        /// <summary>
        /// Static, so the last saved position outlives this activity instance.
        /// </summary>
        static int scrollOffset = 0;

        ScrollView scrollView;
        LinearLayout scrollBtnContainer;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Act_Machine_Regulation_Dialogue2);

            scrollView = FindViewById<ScrollView>(Resource.Id.scrollView); 
            scrollBtnContainer = FindViewById<LinearLayout>(Resource.Id.scrollBtnContainer);

            scrollView.ViewTreeObserver.AddOnScrollChangedListener(new ScrollViewChangedListener(this, scrollView, scrollBtnContainer));
        }

        protected override void OnPause()
        {
            if (scrollView != null)
            {
                scrollOffset = scrollView.ScrollY;
            }

            base.OnPause();
        }

        protected override void BridgeCoreAndNativeControls(PlatformCollection coreControls)
        {
            Button btnNext = FindViewById<Button>(Resource.Id.btnPageDown);
            
            btnNext.Click += (a, b) =>
            {
                // scroll down by the visible height, less a small overlap.
                scrollView.ScrollBy(0 ,scrollView.Height - 20);
            };

            autoBridge(coreControls, false);
        }

        class ScrollViewChangedListener : Java.Lang.Object, ViewTreeObserver.IOnScrollChangedListener
        {
            int maxScrollAmount = 0;

            Act_RegulationDialog activity;
            ScrollView scrollView;
            LinearLayout scrollBtnContainer;

            public ScrollViewChangedListener(Act_RegulationDialog activity, ScrollView scrollView, LinearLayout scrollBtnContainer)
            {
                this.activity = activity;
                this.scrollView = scrollView;
                this.scrollBtnContainer = scrollBtnContainer;
            }

            public void OnScrollChanged()
            {
                // The limit is computed on the first scroll event, when the layout has been
                // measured, and then cached; a result of exactly 0 is recomputed on the next
                // event. Example: content 3000, view 1000, container 100 gives 3000 - 1000 - 100 -
                // 50 = 1850.
                if (maxScrollAmount == 0)
                    maxScrollAmount = scrollView.GetChildAt(0).Height - scrollView.Height - scrollBtnContainer.Height - 50;

                // Past the limit the container is removed from layout. With a limit of 1850,
                // ScrollY 1900 hides it and scrolling back to 1800 shows it again.
                if (scrollView.ScrollY > maxScrollAmount)
                    scrollBtnContainer.Visibility = ViewStates.Gone;
                else
                    scrollBtnContainer.Visibility = ViewStates.Visible;
            }
        }
    }
}
