/*
 * Shows the current core form's controls as a vertical, scrolling list of native widgets and
 * remembers the scroll position between visits. OnCreate decides from the current core form's type
 * whether scroll memory applies. It clears the saved offset when a different form type appears.
 * BridgeCoreAndNativeControls builds a native widget for each supported core control through the
 * bridge classes. It then registers a one-shot layout listener that scrolls back to the saved
 * offset. OnPause stores the current offset. The offset, last form type and previous memory flag
 * are static, so they carry over from one activity instance to the next.
 */
using System;
using Android.App;
using Android.OS;
using TelveTix;
using Android.Widget;
using System.Drawing;
using com.QuadaBex.Utils;
using Android.Views;
using com.QuadaBex.BridgeControls;
using TsPlatform;
using Android.Content;
using Android.Preferences;

namespace com.QuadaBex.Activities
{
    [Activity]
    public class Act_ButtonList : TsActivity
    {
        /// <summary>
        /// Assigned only during bridging. It stays null if bridging never ran, which is why OnPause
        /// and the layout listener guard their use of it.
        /// </summary>
        private ScrollView mbrScrollView;

        /// <summary>
        /// Becomes false when there is no current form or the form is a SelectForm; offsets are
        /// then neither saved nor restored. It keeps its default of true when the service binder is
        /// null.
        /// </summary>
        private bool mbrScrollMemoryEnabled = true;

        /// <summary>
        /// Static type of the form shown on the previous visit, compared in OnCreate to detect a
        /// change of form.
        /// </summary>
        private static System.Type mbrLastFormType;

        /// <summary>
        /// Static scroll Y shared by all instances. OnPause writes it and the layout listener reads
        /// it.
        /// </summary>
        private static int scrollOffset = 0;

        /// <summary>
        /// The offset is reset only when both this visit and the previous one had memory enabled.
        /// Example: form A is scrolled to 300, then a SelectForm opens (memory off, no reset,
        /// nothing saved), then form A returns. The previous state was false, so 300 is kept and
        /// restored.
        /// </summary>
        private static bool mbrPreviousScrollMemoryState = true;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.buttonlist);

            // With no service binder, the statics are left untouched and scroll memory stays
            // enabled.
            if (TsActivity.mbrServiceBinder != null)
            {
                var currentForm = GetCurrentCoreForm();
                // A null current form gives false, so the type comparison below never runs on
                // null.
                mbrScrollMemoryEnabled = currentForm != null && currentForm.GetType() != typeof(TelveTix.TsSelectDialog.SelectForm);

                if (mbrLastFormType != currentForm?.GetType() && mbrScrollMemoryEnabled && mbrPreviousScrollMemoryState)
                {
                    scrollOffset = 0;
                }

                mbrLastFormType = currentForm?.GetType();
                mbrPreviousScrollMemoryState = mbrScrollMemoryEnabled;

                if (mbrLastFormType != null)
                {
                    // Returning to the job list, job day list or main menu calls the scroll-reset
                    // methods of the job details and on-site screens.
                    if (mbrLastFormType == typeof(TelveTix.frmJobList) || mbrLastFormType == typeof(TelveTix.frmJobDayList) || mbrLastFormType == typeof(TelveTix.frmMainMenu))
                    {
                        Act_JobDetails.resetScroll();
                        Act_OnSite.resetScroll();
                    }

                    // Returning to the "more" main menu clears the fuel entry screen's static
                    // offset.
                    if (mbrLastFormType == typeof(TelveTix.frmMainMenuMore))
                    {
                        Act_FuelEntry.RestScrollOffset();
                    }
                }
            }
        }

        protected override void BridgeCoreAndNativeControls(PlatformCollection coreControls)
        {
            TextView Message = (TextView)FindViewById(Resource.Id.Message);
            LinearLayout scrollableSection = (LinearLayout)FindViewById(Resource.Id.scrollableSection);
            mbrScrollView = FindViewById<ScrollView>(Resource.Id.mbrScrollView);

            // The layout's Message view is hidden; labels are instead added to the scrollable
            // section below.
            Message.Visibility = Android.Views.ViewStates.Gone;

            // Look for a separate button that goes at the bottom of the screen
            foreach (TsObject obj in coreControls)
            {
                // Only a control with this exact name is bound to the fixed native button in the
                // layout, and only if the layout contains that button.
                if (obj.Name == "mbrBottomRightButton")
                {
                    Button nativeButton = FindViewById<Button>(Resource.Id.mbrBottomRightButton);

                    if (nativeButton != null)
                    {
                        nativeButton.Visibility = Android.Views.ViewStates.Visible;
                        TsButton coreButton = (TsButton)obj;
                        new brgButton(this, nativeButton, ref coreButton, true);
                    }
                }
            }

            // Bridge rest of the automatic controls
            PlatformCollection autoBridgedControls = basicAutoBridge(coreControls, false);

            foreach (TsObject obj in autoBridgedControls)
            {
                if (obj.GetType() == typeof(TsButton))
                {
                    TsButton coreButton = (TsButton)obj;
                    Button nativeButton = new Button(this);
                    new brgButton(this, nativeButton, ref coreButton, true);
                    LinearLayout.LayoutParams buttonParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                    // 9 dp is converted to pixels because LayoutParams margins are in pixels.
                    buttonParams.BottomMargin = (int)Converter.convertDpToPixel(9f, this);
                    scrollableSection.AddView(nativeButton, buttonParams);

                    nativeButton.Click += (sender, e) =>
                    {
                        try
                        {
                            // When the clicked button is at or near the bottom edge of the scroll
                            // view, the view scrolls to the button's Top offset within its parent.
                            // Any error in this handler is caught and ignored.
                            if (IsButtonLastInScrollView(nativeButton))
                            {
                                Point bottomScrollPosition = new Point(0, nativeButton.Top);
                                this.mbrScrollView.ScrollTo(bottomScrollPosition.X, bottomScrollPosition.Y);
                            }
                        }
                        catch (System.Exception ex)
                        { }
                    };
                }
                else if (obj.GetType() == typeof(TsEntryButton) || obj.GetType() == typeof(TsNameValueLabel))
                {
                    // Create layout
                    LinearLayout nativeEntryButtonContainerLayout = new LinearLayout(this);
                    TextView nativeEntryButtonLabel = new TextView(this);
                    Button nativeEntryButton = new Button(this);

                    // bridge core and native
                    if (obj.GetType() == typeof(TsEntryButton))
                    {
                        TsEntryButton coreEntryButton = (TsEntryButton)obj;
                        new brgEntryButton(this, nativeEntryButtonContainerLayout, nativeEntryButtonLabel, nativeEntryButton, ref coreEntryButton);
                    }
                    else
                    {
                        TsNameValueLabel coreNameValueLabel = (TsNameValueLabel)obj;
                        new brgNameValueLabel(this, nativeEntryButtonContainerLayout, nativeEntryButtonLabel, nativeEntryButton, ref coreNameValueLabel);
                    }

                    // Set layouts
                    LinearLayout.LayoutParams containerParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent, 1f);
                    containerParams.BottomMargin = (int)Converter.convertDpToPixel(9f, this);
                    nativeEntryButtonContainerLayout.SetGravity(GravityFlags.Center);
                    nativeEntryButtonContainerLayout.Orientation = Orientation.Vertical;
                    LinearLayout.LayoutParams labelParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent, 1f);
                    nativeEntryButtonLabel.Gravity = GravityFlags.Center;
                    LinearLayout.LayoutParams buttonParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent, 1f);

                    // Add variables to layouts
                    nativeEntryButtonContainerLayout.AddView(nativeEntryButtonLabel, labelParams);
                    nativeEntryButtonContainerLayout.AddView(nativeEntryButton, buttonParams);
                    scrollableSection.AddView(nativeEntryButtonContainerLayout, containerParams);
                }
                else if (obj.GetType() == typeof(TsOptionButton))
                {
                    // Create layout
                    LinearLayout container = new LinearLayout(this);
                    Button nativeOptionButtonNext = new Button(this);
                    Button nativeOptionButtonPrev = new Button(this);
                    Button nativeOptionButtonLabel = new Button(this);
                    Button nativeOptionText = new Button(this);

                    // bridge core and native
                    TsOptionButton coreOptionButton = obj as TsOptionButton;
                    new brgOptionButton(this, container, nativeOptionButtonPrev, nativeOptionButtonLabel, nativeOptionButtonNext, nativeOptionText, ref coreOptionButton);

                    // Set layouts
                    LinearLayout.LayoutParams containerParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent, 1f);
                    containerParams.BottomMargin = (int)Converter.convertDpToPixel(9f, this);
                    container.SetGravity(GravityFlags.Center);
                    container.Orientation = Orientation.Horizontal;
                    // Prev wraps its content but takes a weight of 1. The text button has a fixed
                    // 52 dp width and no weight. Label and next share the remaining space by
                    // weight.
                    LinearLayout.LayoutParams buttonPrevParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent, 1f);
                    LinearLayout.LayoutParams textButtonParams = new LinearLayout.LayoutParams(Convert.ToInt32(Converter.convertDpToPixel(52f, Application.Context)), LinearLayout.LayoutParams.WrapContent);
                    LinearLayout.LayoutParams buttonLblParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent, 1f);
                    LinearLayout.LayoutParams buttonNextParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent, 1f);

                    // Add variables to layouts
                    container.AddView(nativeOptionButtonPrev, buttonPrevParams);
                    container.AddView(nativeOptionText, textButtonParams);
                    container.AddView(nativeOptionButtonLabel, buttonLblParams);
                    container.AddView(nativeOptionButtonNext, buttonNextParams);
                    scrollableSection.AddView(container, containerParams);

                    // Only the next button triggers the near-bottom scroll, and the check uses the
                    // whole row container rather than the button.
                    nativeOptionButtonNext.Click += (sender, e) =>
                    {
                        try
                        {
                            if (IsButtonLastInScrollView(container))
                            {
                                Point bottomScrollPosition = new Point(0, container.Top);
                                this.mbrScrollView.ScrollTo(bottomScrollPosition.X, bottomScrollPosition.Y);
                            }
                        }
                        catch (System.Exception ex)
                        { }
                    };
                }
                else if (obj.GetType() == typeof(TsLabel))
                {
                    TsLabel coreLabel = (TsLabel)obj;
                    TextView nativeLabel = new TextView(this);
                    // Labels are centred horizontally and added with the section's default layout
                    // params, so they get no bottom margin.
                    nativeLabel.Gravity = GravityFlags.CenterHorizontal;
                    new brgLabel(this, nativeLabel, ref coreLabel);
                    scrollableSection.AddView(nativeLabel);
                }
            }

            // Restores the saved offset after the generated views have been laid out and the
            // scroll range exists.
            var layoutListener = new ButtonListLayoutListener(this, scrollableSection);
            scrollableSection.ViewTreeObserver.AddOnGlobalLayoutListener(layoutListener);
        }

        /// <summary>
        /// One-shot listener that restores the static offset on the first global layout after
        /// bridging.
        /// </summary>
        private class ButtonListLayoutListener : Java.Lang.Object, ViewTreeObserver.IOnGlobalLayoutListener
        {
            Act_ButtonList activity;
            LinearLayout layout;

            public ButtonListLayoutListener(Act_ButtonList activity, LinearLayout layout)
            {
                this.activity = activity;
                this.layout = layout;
            }

            public void OnGlobalLayout()
            {
                // Unregisters first so the restore runs only on the first layout pass, not on
                // every later relayout.
                RemoveOnGlobalLayoutListener(layout, this);
                try
                {
                    // An offset of 0 means there is nothing to restore. A null scroll view is
                    // skipped, and any other error is caught.
                    if (activity.mbrScrollMemoryEnabled && scrollOffset > 0 && activity.mbrScrollView != null)
                    {
                        activity.mbrScrollView.ScrollTo(0, scrollOffset);
                    }
                }
                catch (System.Exception e)
                {
                }
            }
        }

        /// <summary>
        /// Returns true when the view's bottom edge (screen Y plus height) comes within 45 px of,
        /// or goes past, mbrScrollView.Bottom; the second test alone already covers the first.
        /// Example: screen Y 940 and height 120 give 1060, and 1060 + 45 = 1105 exceeds a Bottom of
        /// 1100, so the result is true. A null view gives false.
        /// </summary>
        private bool IsButtonLastInScrollView(View button)
        {
            if (button != null)
            {
                Point buttonPosition = GetButtonLocationOnScreen(button);
                int bottomOfButton = buttonPosition.Y + button.Height;

                if (bottomOfButton > mbrScrollView.Bottom || (bottomOfButton + 45) > mbrScrollView.Bottom)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// GetLocationOnScreen fills the array with the view's x and y in screen coordinates.
        /// </summary>
        private static Point GetButtonLocationOnScreen(View button)
        {
            int[] location = new int[2];
            button.GetLocationOnScreen(location);
            return new Point(location[0], location[1]);
        }

        protected override void OnPause()
        {
            try
            {
                // Saved only while memory is enabled. If bridging never ran, mbrScrollView is
                // null, and the exception that follows is caught and ignored.
                if (mbrScrollMemoryEnabled)
                {
                    scrollOffset = mbrScrollView.ScrollY;
                }
            }
            catch (System.Exception e)
            {
            }

			base.OnPause();
		}
    }
}
