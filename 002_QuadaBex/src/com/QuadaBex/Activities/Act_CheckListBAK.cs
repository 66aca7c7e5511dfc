/*
 * A checklist screen that turns each core TsButton into a full-width native button and binds every
 * core TsLabel to the single Message view. The last pressed button and the scroll offset are
 * static, so they outlive the activity instance. On the first layout after bridging, the saved
 * offset is restored. If the user did not back out of Act_CheckResult and the pressed button or
 * the one after it is near the bottom, the view instead scrolls to the pressed button's top.
 * RestScrollOffset clears both statics.
 */
using System;
using Android.App;
using Android.OS;
using TelveTix;
using Android.Widget;
using System.Drawing;
using System.Collections;
using com.QuadaBex.BridgeControls;
using TsPlatform;
using Android.Runtime;
using Android.Content;
using Android.Views;

namespace com.QuadaBex.Activities
{
    [Activity]
    public class Act_CheckListBAK : TsActivity
    {

        /// <summary>
        /// Static, set by each generated button's Click handler; its Tag holds the index used to
        /// find the following button.
        /// </summary>
        private static Button lastPressedButton;
        private ScrollView scrollView;
        /// <summary>
        /// Static scroll Y written in OnPause and used as the default restore target.
        /// </summary>
        private static int scrollOffset;
        /// <summary>
        /// Per instance, so the restore in the layout listener happens at most once per activity.
        /// </summary>
        private bool scrollOffset_Initialised = false;
        /// <summary>
        /// Native buttons in creation order, indexed by the listener to find the button after the
        /// last pressed one.
        /// </summary>
        private ArrayList buttonList;
        

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.checklist);
        }

        protected override void OnPause()
        {
            if (scrollView != null)
            {
                scrollOffset = scrollView.ScrollY;
            }
            base.OnPause();
        }

        protected override void BridgeCoreAndNativeControls(TsPlatform.PlatformCollection coreControls)
        {
            TextView Message = (TextView)FindViewById(Resource.Id.Message);
            LinearLayout scrollableSection = (LinearLayout)FindViewById(Resource.Id.scrollableSection);
            this.scrollView = FindViewById<ScrollView>(Resource.Id.mbrScrollView);

            PlatformCollection coreControlList = basicAutoBridge(coreControls, false);

            buttonList = new ArrayList();

            for (int i = 0; i < coreControlList.size(); i++ )
            {
                TsObject obj = (TsObject)coreControlList.Value(i);
                if (obj.GetType() == typeof(TsButton))
                {
                    TsButton coreButton = (TsButton)coreControlList.Value(i);
                    Button nativeButton = new Button(this);
                    new brgButton(this, nativeButton, ref coreButton, true);
                    nativeButton.Click += (a, b) =>
                    {
                        lastPressedButton = nativeButton;
                    };
                    LinearLayout.LayoutParams buttonParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                    // Only the final entry of coreControlList gets 5 dp; if that entry is a label,
                    // every button gets 10 dp.
                    if (i == coreControlList.size() - 1)
                    {
                        buttonParams.BottomMargin = (int)Utils.Converter.convertDpToPixel(5, this);
                    }
                    else
                    {
                        buttonParams.BottomMargin = (int)Utils.Converter.convertDpToPixel(10, this);
                    }
                    scrollableSection.AddView(nativeButton, buttonParams);
                    buttonList.Add(nativeButton);
                    // The Tag stores the position in coreControlList, and the listener uses it as
                    // an index into buttonList.
                    nativeButton.Tag = i;
                }
                else if (obj.GetType() == typeof(TsLabel))
                {
                    TsLabel coreLabel = (TsLabel)obj;
                    // Every label binds to the same Message view.
                    new brgLabel(this, Message, ref coreLabel);
                }
            }

            var layoutListener = new ButtonListLayoutListener(this, scrollableSection);
            scrollableSection.ViewTreeObserver.AddOnGlobalLayoutListener(layoutListener);
        }

        private class ButtonListLayoutListener : Java.Lang.Object, ViewTreeObserver.IOnGlobalLayoutListener
        {
            Act_CheckListBAK activity;
            LinearLayout layout;

            public ButtonListLayoutListener(Act_CheckListBAK activity, LinearLayout layout)
            {
                this.activity = activity;
                this.layout = layout;
            }

            public void OnGlobalLayout()
            {
                // Unregisters before acting so later layout passes do not repeat the restore.
                RemoveOnGlobalLayoutListener(layout, this);
                if (!activity.scrollOffset_Initialised)
                {
                    // With no pressed button, including after RestScrollOffset, no scrolling
                    // happens.
                    if (lastPressedButton != null)
                    {
                        Point bottomScrollPosition = new Point(0, scrollOffset);
                        if (!Act_CheckResult.UserBackedOutOfActivity())
                        {
                            // Are we near the bottom? if so just scroll to bottom
                            int index = (int)lastPressedButton.Tag;
                            // Null when the pressed button is the last one;
                            // IsButtonLastInScrolllView returns false for null.
                            Button nextButton = (index + 1) < activity.buttonList.Count ? (Button)activity.buttonList[index + 1] : null;

                            if (activity.IsButtonLastInScrolllView(lastPressedButton) || activity.IsButtonLastInScrolllView(nextButton))
                            {
                                bottomScrollPosition = new Point(0, lastPressedButton.Top);
                            }
                        }
                        if (activity.scrollView != null)
                        {
                            activity.scrollView.ScrollTo(bottomScrollPosition.X, bottomScrollPosition.Y);
                        }
                    }
                    activity.scrollOffset_Initialised = true;
                }
            }
        }

        private bool IsButtonLastInScrolllView(Button button)
        {
            bool result = false;
            if (button != null)
            {
                Point buttonPosition = GetButtonLocationOnScreen(button);
                int bottomOfButton = buttonPosition.Y + button.Height;

                // True when the button's screen bottom plus 25 px exceeds the scroll view's Bottom
                // plus the saved offset. Example: bottom 830, Bottom 800, offset 50: 855 > 850, so
                // true.
                if (bottomOfButton > scrollView.Bottom + scrollOffset || (bottomOfButton + 25) > scrollView.Bottom + scrollOffset)
                {
                    result = true;
                }
            }
            return result;
        }

        private static Point GetButtonLocationOnScreen(Button button)
        {
            int[] location = new int[2];
            button.GetLocationOnScreen(location);
            return new Point(location[0], location[1]);
        }

        /// <summary>
        /// lastPressedButton must be non-null, because the location lookup calls a method on it.
        /// </summary>
        public static Point GetLastTouchedButtonLocation()
        {
            return GetButtonLocationOnScreen(lastPressedButton);
        }

        /// <summary>
        /// Clears both statics so the next visit starts at the top with no target button.
        /// </summary>
        public static void RestScrollOffset()
        {
            scrollOffset = 0;
            lastPressedButton = null;
        }
    }
}
