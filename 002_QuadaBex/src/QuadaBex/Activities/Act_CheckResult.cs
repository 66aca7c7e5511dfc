/*
 * Defect selection screen. Each core control is matched by name to a fixed button or label in the
 * layout, and every unmatched one becomes a new full-width button stacked in the categories
 * container. The existing-defect and defect buttons are hidden when the core form did not supply
 * them. Once the selection container is laid out, a one-shot listener calls TidyLayout, which
 * places the container vertically around the last touched check-list button, kept above the
 * sub-category scroll view. A static flag records whether the back button was pressed, for other
 * code to query.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using com.QuadaBex.BridgeControls;
using com.QuadaBex.Utils;
using System.Drawing;
using System.Threading;
using NorreLio;
using TelveTix;
using TsPlatform;

namespace com.QuadaBex.Activities
{
    [Activity()]
    public class Act_CheckResult : TsActivity
    {
        private Button existingDefectsButton;
        private Button defectButton;
        private LinearLayout selectionContainer;
        private LinearLayout defectCategoriesContainer;
        private ScrollView subCategoriesScrollView;

        /// <summary>
        /// Set to true during bridging. Any button left false is hidden by HideUnbrigedControls.
        /// </summary>
        private bool isExistingButtonBridged = false;
        private bool isDefectButtonBridged = false;

        /// <summary>
        /// Guards TidyLayout so it runs at most once per instance.
        /// </summary>
        private bool layoutTidied = false;
        /// <summary>
        /// Static, so UserBackedOutOfActivity can still be read after this screen has closed. It is
        /// cleared in each OnCreate and set only by a click on the back button.
        /// </summary>
        private static bool backedOutOfActivity = false;


        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.CheckResult);

            backedOutOfActivity = false;

            existingDefectsButton = (Button)FindViewById(Resource.Id.mbrExistingButton);
            defectButton = (Button)FindViewById(Resource.Id.mbrDefectButton);
            selectionContainer = (LinearLayout)FindViewById(Resource.Id.selectionContainer);
            defectCategoriesContainer = (LinearLayout)FindViewById(Resource.Id.defectCategoriesContainer);
            subCategoriesScrollView = (ScrollView)FindViewById(Resource.Id.subCategoriesScrollView);
        }

        protected override void BridgeCoreAndNativeControls(PlatformCollection coreControls)
        {
            foreach (TsObject tsObject in coreControls)
            {
                if (tsObject.Name == "mbrLabel")
                {
                    TextView textView = (TextView)FindViewById(Resource.Id.mbrLabel);
                    TsLabel label = (TsLabel)tsObject;
                    new BridgeControls.brgLabel(this, textView, ref label);
                }
                else if (tsObject.Name == "mbrDefectButton")
                {
                    isDefectButtonBridged = true;
                    TsButton button = (TsButton)tsObject;
                    new BridgeControls.brgButton(this, defectButton, ref button);
                }
                else if (tsObject.Name == "mbrExistingButton")
                {
                    isExistingButtonBridged = true;
                    TsButton button = (TsButton)tsObject;
                    new BridgeControls.brgButton(this, existingDefectsButton, ref button);
                }
                else if (tsObject.Name == "mbrOkButton")
                {
                    Button okButton = (Button)FindViewById(Resource.Id.mbrOkButton);
                    TsButton button = (TsButton)tsObject;
                    new BridgeControls.brgButton(this, okButton, ref button);
                }
                else if (tsObject.Name == "mbrBackButton")
                {
                    Button backButton = (Button)FindViewById(Resource.Id.mbrBackButton);
                    TsButton button = (TsButton)tsObject;
                    new BridgeControls.brgButton(this, backButton, ref button);

                    // This handler is the only place the static back-out flag is set.
                    backButton.Click += (a, b) =>
                    {
                        backedOutOfActivity = true;
                    };
                }
                else
                {
                    // Every unmatched name is cast to TsButton, so the core form must supply only
                    // buttons beyond the named controls.
                    Button button = new Button(this);
                    TsButton btn = (TsButton)tsObject;
                    // -1 and -2 are match_parent and wrap_content: full width and natural height,
                    // with a 5 dp gap below each button.
                    LinearLayout.LayoutParams layoutParameters = new LinearLayout.LayoutParams(-1, -2);
                    layoutParameters.BottomMargin = (int)Converter.convertDpToPixel(5f, this);
                    defectCategoriesContainer.AddView(button, layoutParameters);
                    new BridgeControls.brgButton(this, button, ref btn);
                }
            }

            HideUnbrigedControls();
            selectionContainer.ViewTreeObserver.AddOnGlobalLayoutListener(new SelectionLayoutListener(this));
        }

        public static bool UserBackedOutOfActivity()
        {
            return backedOutOfActivity;
        }

        private void TidyLayout()
        {
            Point loc = Act_CheckListBAK.GetLastTouchedButtonLocation();
            Display display = WindowManager.DefaultDisplay;


            // Centres the container on the touched point. For a Y of 400 and a measured height of
            // 200, the top offset is 300.
            int selectionContainerYOffset = loc.Y - (selectionContainer.MeasuredHeight / 2);

            // The offset is clamped to at least 5 px from the top and otherwise kept 10 px above
            // the scroll view. For a scroll view top of 600 and a container height of 200, any
            // offset above 390 becomes 390.
            if (selectionContainerYOffset < 5)
                selectionContainerYOffset = 5;
            else if (selectionContainerYOffset + selectionContainer.Height > subCategoriesScrollView.Top - 10)
                selectionContainerYOffset = subCategoriesScrollView.Top - selectionContainer.Height - 10;

            // This is where the container's top would sit 15 px above the scroll view. Zero or
            // less means the container is taller than the space above the scroll view.
            int viewTop = subCategoriesScrollView.Top - (selectionContainer.Height + 15);

            // In that case the container is pinned at 5 px, and the scroll view's top margin is
            // pushed down to the container height plus 15 px instead.
            if (viewTop <= 0)
            {
                selectionContainerYOffset = 5;

                RunOnUiThread(() => {
                    RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)subCategoriesScrollView.LayoutParameters;

                    layoutParams.SetMargins(layoutParams.LeftMargin,
                                            selectionContainer.Height + 15,
                                            layoutParams.RightMargin,
                                            layoutParams.BottomMargin);
                    subCategoriesScrollView.LayoutParameters = layoutParams;
                });
            }

            Thread.Sleep(1);

            RunOnUiThread(() => {
                // The container is made visible only here, after its final offset is applied. It
                // fills the width, with 5 px side margins.
                RelativeLayout.LayoutParams layoutParameters = new RelativeLayout.LayoutParams(-1, -2);
                layoutParameters.SetMargins(5, selectionContainerYOffset, 5, 0);
                selectionContainer.LayoutParameters = layoutParameters;
                selectionContainer.Visibility = ViewStates.Visible;
            });
        }

        private void HideUnbrigedControls()
        {
            HideViewIfNotBridged(existingDefectsButton, isExistingButtonBridged);
            HideViewIfNotBridged(defectButton, isDefectButtonBridged);
        }

        private class SelectionLayoutListener : Java.Lang.Object, ViewTreeObserver.IOnGlobalLayoutListener
        {
            Act_CheckResult activity;

            public SelectionLayoutListener(Act_CheckResult activity)
            {
                this.activity = activity;
            }

            public void OnGlobalLayout()
            {
                // The listener is removed at once, so the layout changes made by TidyLayout do not
                // fire it again.
                TsActivity.RemoveOnGlobalLayoutListener(activity.selectionContainer, this);

                if(!activity.layoutTidied)
                {
                    activity.TidyLayout();
                    activity.layoutTidied = true;
                }
            }
        }
    }
}
