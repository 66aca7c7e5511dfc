/*
 * Job details screen that keeps its scroll position across visits in a static offset. Before
 * bridging, it checks the core panel's navigate button. If that button's legend is "Location", the
 * layout's navigate view is replaced with a plain Button inserted third in the scroll content.
 * OnPause saves ScrollY, and after the next layout a one-shot global-layout listener scrolls back
 * to it. resetScroll clears the offset, so the next visit opens at the top.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using com.QuadaBex.BridgeControls;
using com.QuadaBex.Utils;
using TsPlatform;

namespace com.QuadaBex.Activities
{
    [Activity()]
    public class Act_JobDetails : TsActivity
    {
        ScrollView mbrScrollView;
        LinearLayout blc;
        View mbrNavigateButton;

        private static int scrollOffset;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.JobDetails);

            mbrScrollView = (ScrollView)FindViewById(Resource.Id.mbrScrollView);
            // The container inside the scroll view; a replacement button is inserted here.
            blc = (LinearLayout)mbrScrollView.FindViewById(Resource.Id.mbrScrollViewBase);
            mbrNavigateButton = FindViewById(Resource.Id.mbrNavigateButton);
        }

        protected override void BridgeCoreAndNativeControls(PlatformCollection coreControls)
        {
            foreach (var item in coreControls)
            {
                // Only the control named mbrPanel is searched, and only its direct children.
                if ((item as TelveTix.TsObject).Name == "mbrPanel")
                {
                    foreach (TelveTix.TsObject child in (item as TelveTix.TsPanel).GetObjects())
                    {
                        if (child.Name == "mbrNavigateButton"
                            && (child as TelveTix.TsButton).getLegend(false) == "Location")

                        {
                            // The old view is detached before a new Button with the same id is
                            // added, so a lookup by that id finds only the new Button.
                            mbrScrollView.RemoveView(mbrNavigateButton);
                            ((ViewGroup)mbrNavigateButton.Parent).RemoveView(mbrNavigateButton);
                            LinearLayout.LayoutParams buttonLayoutParameters = new LinearLayout.LayoutParams(-1, -2);
                            // A 10 dp top margin is converted to pixels; the button is full width
                            // with its natural height.
                            buttonLayoutParameters.TopMargin = (int)Converter.convertDpToPixel(10, Application.Context);
                            Button button = new Button(this);
                            button.Id = Resource.Id.mbrNavigateButton;
                            button.LayoutParameters = buttonLayoutParameters;
                            // Index 2 makes the button the third child of the container.
                            blc.AddView(button, 2);
                        }
                    }
                }
            }

            // Bridging runs after the swap, so it sees the final view tree.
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
            Act_JobDetails activity;
            LinearLayout layout;

            public ButtonLayoutListener(Act_JobDetails activity, LinearLayout layout)
            {
                this.activity = activity;
                this.layout = layout;
            }

            public void OnGlobalLayout()
            {
                TsActivity.RemoveOnGlobalLayoutListener(layout, this);

                // An offset of 0 means the top, so nothing is scrolled.
                if (scrollOffset > 0 && activity.mbrScrollView != null)
                    activity.mbrScrollView.ScrollTo(0, scrollOffset);
            }
        }
    }
}
