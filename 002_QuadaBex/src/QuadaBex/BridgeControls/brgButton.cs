/*
 * Binds Android Button widgets to core TsButton or TsValueButton objects, so that the native view
 * mirrors the core control's colour, legend, icon and visibility, and taps go back to the core.
 * Both constructors call SyncNativeButton_WithCore. That method applies the starting state, hooks
 * the caller's OnClick, attaches touch feedback and registers handler objects on the core's
 * events, passing the caller along. The nested handler classes keep only the native views they
 * update. They make every change through TsActivity.CurrentActivity.RunOnUiThread.
 * ApplyButtonTheme and ButtonTouchHandler are public, and brgNameValueLabel uses them as well.
 */
using System;
using System.Linq;

using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Android.OS;
using com.QuadaBex.Activities;
using com.QuadaBex.Utils;
using TelveTix;
using TsPlatform;



namespace com.QuadaBex.BridgeControls
{
    class brgButton : ClickableObject
    {
        /// <summary>
        /// With enableFeedback false, the button gets no touch dimming and shows its legend without
        /// truncation.
        /// </summary>
        public brgButton(Activity parent, Android.Widget.Button nativeButton, ref TelveTix.TsButton coreButton, bool enableFeedback = true) : base(nativeButton)
        {
            SyncNativeButton_WithCore(parent, this,nativeButton, coreButton, enableFeedback);
        }

        /// <summary>
        /// Value buttons always get touch feedback, because the default enableFeedback of true is
        /// used.
        /// </summary>
        public brgButton(Activity parent, Android.Widget.Button nativeButton, ref TelveTix.TsValueButton coreButton) : base(nativeButton)
        {
            SyncNativeButton_WithCore(parent, this, nativeButton, coreButton);
        }

        /// <summary>
        /// The common text style is applied again on every call. Any colour other than Amber, Blue,
        /// Black, Green or Red, such as Gray, leaves the current background unchanged.
        /// </summary>
        public static void ApplyButtonTheme(Android.Widget.Button androidButton, TsDrawingEnums.enmButtonColor color)
        {
            androidButton.SetTextAppearance(Android.App.Application.Context, Resource.Style.TextStyleCommon);
            if (color == TsDrawingEnums.enmButtonColor.Amber)
            {
                androidButton.SetBackgroundResource(Resource.Drawable.ButtonAmber);
            }
            else if (color == TsDrawingEnums.enmButtonColor.Blue)
            {
                androidButton.SetBackgroundResource(Resource.Drawable.ButtonBlue);
            }
            else if (color == TsDrawingEnums.enmButtonColor.Black)
            {
                androidButton.SetBackgroundResource(Resource.Drawable.ButtonBlack);
            }
            else if (color == TsDrawingEnums.enmButtonColor.Green)
            {
                androidButton.SetBackgroundResource(Resource.Drawable.ButtonGreen);
            }
            else if (color == TsDrawingEnums.enmButtonColor.Red)
            {
                androidButton.SetBackgroundResource(Resource.Drawable.ButtonRed);
            }
        }

        /// <summary>
        /// The dispatch compares exact runtime types, so a subclass of TsButton or TsValueButton
        /// falls through to the exception.
        /// </summary>
        public static void SyncNativeButton_WithCore(Activity parent, ClickableObject caller, Android.Widget.Button androidButton, TsObject coreObject, bool enableFeedback = true)
        {
            if (coreObject.GetType() == typeof(TelveTix.TsButton))
            {
                TsButton coreButton = (TsButton)coreObject;

                ApplyButtonTheme(androidButton, coreButton.ButtonColor);
                // Later legend updates from OnCoreLegendChanged set the full legend without
                // truncating it.
                coreButton.ColourChanged.AddEventHandler(new OnCoreButtonColourChanged(androidButton), caller);
                coreButton.LegendChanged.AddEventHandler(new OnCoreLegendChanged(androidButton), caller);
                SetNativeButtonIcon(parent, androidButton, coreButton);
                // With feedback enabled, the legend is truncated through ControlUtil.TruncateText,
                // which is given the parent activity. Without feedback, the full legend is shown.
                androidButton.Text = (!enableFeedback) ? coreButton.getLegend(true) : ControlUtil.TruncateText(coreButton.getLegend(true), androidButton, parent);

                // Only a click whose sender is this native button is forwarded to the core as a
                // mouse-down.
                caller.OnClick += delegate (Android.Views.View sender)
                {
                    if (sender == androidButton)
                    {
                        coreButton.HandleMouseDown();
                    }
                };
            }
            else if (coreObject.GetType() == typeof(TelveTix.TsValueButton))
            {
                TsValueButton valueButton = (TsValueButton)coreObject;
                // Value buttons take their legend and colour from the inner mbrValueButton, and
                // this truncation call gets no activity. A tap shows the value button's info
                // instead of sending a mouse-down.
                androidButton.Text = ControlUtil.TruncateText(valueButton.mbrValueButton.getLegend(true), androidButton);
                ApplyButtonTheme(androidButton, valueButton.mbrValueButton.ButtonColor);

                caller.OnClick += delegate (Android.Views.View a)
                {
                    valueButton.displayInfo();
                };
            }
            else
            {
                throw new Exception("Unhandled button exception");
            }

            // Hidden core objects use Gone, so they take up no layout space.
            androidButton.Visibility = (coreObject.Visible) ? ViewStates.Visible : ViewStates.Gone;
            // SetAllCaps is only called on API level 14 (IceCreamSandwich) or later, so legends
            // keep their own letter case there.
            if (PlatformDeviceDetails.getSDKVersion() >= (int)BuildVersionCodes.IceCreamSandwich)
            {
                androidButton.SetAllCaps(false);
            }
            // Turns off the system click sound.
            androidButton.SoundEffectsEnabled = false;
            if (enableFeedback)
            {
                androidButton.Touch += ButtonTouchHandler;
            }
            // Both button kinds subscribe to visibility changes only after their starting state
            // has been written.
            coreObject.VisibleChange.AddEventHandler(new OnCoreButton_VisibilityChange(parent, androidButton, coreObject), caller);
        }
        /// <summary>
        /// An icon is considered when the button has a symbol, or when its untranslated legend
        /// mentions navigation or maps on Act_ButtonList.
        /// </summary>
        private static void SetNativeButtonIcon(Activity parent, Android.Widget.Button nativeButton, TsButton coreButton)
        {
            if (coreButton.Symbol != TsDrawingEnums.enmSymbol.None ||
                ((coreButton.getLegend(false).Contains("Navigat") || coreButton.getLegend(false).Contains("Maps")) && (parent.GetType() == typeof(Act_ButtonList))))
            {
                // The symbol's enum name in lower case becomes the drawable name.
                String drawableName = coreButton.Symbol.ToString().ToLower();
                Drawable nativeDrawable = null;
                // The icon is 32 dp, converted to pixels for this activity.
                int size = (int)Converter.convertDpToPixel(32, parent);
                // A navigation legend forces the "navigate" drawable whatever the symbol is. This
                // also happens outside Act_ButtonList when a symbol is set.
                if (coreButton.getLegend(false).Contains("Navigat") || coreButton.getLegend(false).Contains("Maps"))
                {
                    drawableName = "navigate";
                }
                // A custom job icon overrides both the symbol name and "navigate", and is loaded
                // from its path instead.
                if (coreButton.hasCustomJobIcon())
                {
                    drawableName = coreButton.getCustomIconPath();
                    nativeDrawable = brgPictureBox.GetCustomDrawable(drawableName, size);
                }
                else
                {
                    nativeDrawable = brgPictureBox.GetDrawable(drawableName, size);
                }

                // This branch catches names containing "back" (except exactly "backicon"), and
                // "up" or "down" outside Act_TimeEntry. Only the case below attaches an icon; all
                // the others get none.
                if ((drawableName != "backicon") &&
                    ((drawableName.Contains("back")) ||
                    ((drawableName == "up") && (parent.GetType() != typeof(Act_TimeEntry))) ||
                    (((drawableName == "down") && (parent.GetType() != typeof(Act_TimeEntry))))))
                {
                    if ((drawableName == "down") &&
                        string.IsNullOrWhiteSpace(coreButton.getLegend(false)) &&
                        coreButton.ButtonColor.Equals(TsDrawingEnums.enmButtonColor.Gray) &&
                        (parent.GetType() == typeof(Act_RegulationDialog)))
                    {
                        nativeButton.SetCompoundDrawables(nativeDrawable, null, null, null);

                        // The padding pushes the icon toward the middle of the screen. For
                        // example, a 1080-pixel-wide screen with a size of 96 and a 5 dp margin of
                        // 15 pixels adds 540 - 96 - 15 = 429 pixels.
                        int addPadding = (parent.Resources.DisplayMetrics.WidthPixels / 2) - size - (int)Converter.convertDpToPixel(5, parent);
                        nativeButton.SetPadding(nativeButton.PaddingLeft + addPadding, nativeButton.PaddingTop, nativeButton.PaddingRight, nativeButton.PaddingBottom);
                    }
                }
                else
                {
                    // If the drawable is null, the button keeps no icon.
                    if (nativeDrawable != null)
                    {
                        // On Act_TimeEntry, names containing up or down are shifted 60 dp further
                        // right.
                        if ((drawableName.Contains("up") || drawableName.Contains("down")) && (parent.GetType() == typeof(Act_TimeEntry)))
                        {
                            nativeButton.SetCompoundDrawables(nativeDrawable, null,null, null);
                            nativeButton.SetPadding(nativeButton.PaddingLeft + (int)Converter.convertDpToPixel(60, parent), nativeButton.PaddingTop, nativeButton.PaddingRight, nativeButton.PaddingBottom);

                        }
                        else
                        {
                            nativeButton.SetCompoundDrawables(nativeDrawable, null,null, null);
                            // The current padding is reapplied unchanged.
                            nativeButton.SetPadding(nativeButton.PaddingLeft, nativeButton.PaddingTop, nativeButton.PaddingRight, nativeButton.PaddingBottom);

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each read of this property builds a new delegate instance. On press, the button is
        /// dimmed; on release or cancel, it is restored.
        /// </summary>
        public static EventHandler<View.TouchEventArgs> ButtonTouchHandler
        {
            get { return new EventHandler<View.TouchEventArgs>(
                (object sender, View.TouchEventArgs e) =>
                    {
                        if (e.Event.Action == MotionEventActions.Down)
                        {
                            // Alpha fixed at 0.2 for 10 s keeps the button dimmed during a long
                            // press, until Up or Cancel clears the animation.
                            Android.Views.Animations.Animation animation = new Android.Views.Animations.AlphaAnimation(0.2f, 0.2f);
                            animation.Duration = 10000;
                            ((Android.Widget.Button)sender).StartAnimation(animation);
                        }
                        else if (e.Event.Action == MotionEventActions.Up || e.Event.Action == MotionEventActions.Cancel)
                        {
                            ((Android.Widget.Button)sender).ClearAnimation();
                        }
                        // Leaving Handled false lets the view's own touch handling run, so clicks
                        // still fire.
                        e.Handled = false;
                    }
                );
            }
        }
        /// <summary>
        /// Reapplies the theme when the core colour changes. The event parameter must be the
        /// TsButton itself.
        /// </summary>
        private class OnCoreButtonColourChanged : TsPlatform.TsEvent.EventHandler
        {
           private Android.Widget.Button mbrAndroidButton;
            public OnCoreButtonColourChanged(Android.Widget.Button androidButton)
            {
                mbrAndroidButton = androidButton;
            }
            public override void EventFired(ref object param)
            {
                TelveTix.TsButton button = (TelveTix.TsButton)param;

                // The update runs on whichever activity is current, not necessarily the one the
                // button was built in.
                TsActivity.CurrentActivity.RunOnUiThread(() => { brgButton.ApplyButtonTheme(mbrAndroidButton, button.ButtonColor); });
            }
        }
        /// <summary>
        /// Copies the new legend untruncated onto the native button.
        /// </summary>
        private class OnCoreLegendChanged : TsPlatform.TsEvent.EventHandler
        {
            private Android.Widget.Button mbrAndroidButton;
            public OnCoreLegendChanged(Android.Widget.Button androidButton)
            {
                mbrAndroidButton = androidButton;
            }
            public override void EventFired(ref object param)
            {
                TelveTix.TsButton button = (TelveTix.TsButton)param;

                TsActivity.CurrentActivity.RunOnUiThread(() => { mbrAndroidButton.Text = button.getLegend(true); });
            }
        }
        private class OnCoreButton_VisibilityChange : TsPlatform.TsEvent.EventHandler
        {
            private Android.Widget.Button mbrAndroidButton;
            private TelveTix.TsObject mbrCoreObject;

            public OnCoreButton_VisibilityChange(Activity parent, Android.Widget.Button androidButton, TelveTix.TsObject coreObject)
            {
                mbrAndroidButton = androidButton;
                this.mbrCoreObject = coreObject;
            }
            public override void EventFired(ref object Param1, ref object Param2)
            {
                base.EventFired(ref Param1);
                // Param2 carries the new visibility as a value convertible to bool.
                var visible = Convert.ToBoolean(Param2);

                TsActivity.CurrentActivity.RunOnUiThread(() => {
                    this.mbrAndroidButton.Visibility = (visible) ? ViewStates.Visible : ViewStates.Gone;
                    // When a TsButton that has a ParentOptionButton becomes visible, its legend is
                    // truncated again, without an activity.
                    if (visible && typeof(TsButton) == this.mbrCoreObject.GetType())
                    {
                        if (((TsButton)mbrCoreObject).ParentOptionButton != null)
                        {
                            this.mbrAndroidButton.Text = ControlUtil.TruncateText(((TsButton)mbrCoreObject).getLegend(true), this.mbrAndroidButton);
                        }
                    }
                });
            }
        }
    }
}
