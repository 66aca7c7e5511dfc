/*
 * Connects TsLabel models to Android text views in three ways: a display TextView, an editable
 * EditText, or a TextView with fixed text and no model. The TextView form subscribes to the
 * model's LegendChanged and VisibleChange events, and the EditText form subscribes only to
 * VisibleChange. Updates from both are applied on the parent activity's UI thread. In the EditText
 * form, data also flows back to the model: each edit is filtered by keyboard type and written with
 * setLegend.
 */
using Android.App;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;
using com.QuadaBex.Utils;
using TelveTix;
using TsPlatform;
using static Android.Widget.TextView;

namespace com.QuadaBex.BridgeControls
{
    class brgLabel
    {
        Activity mbrParent;
        TextView mbrTextView;
        LinearLayout mbrTextViewContainer;
        EditText mbrEditText;
        TsLabel mbrLabel;

        public brgLabel(Activity parentActivity, TextView textView, ref TsLabel label, LinearLayout textViewContainer = null)
        {
            mbrParent = parentActivity;
            mbrTextView = textView;
            mbrTextViewContainer = textViewContainer;
            mbrLabel = label;
            // A legend containing the exact text "<HTML>" is rendered as spannable HTML and is not
            // truncated. Any other legend goes through TruncateText, which measures it after
            // layout.
            if (label.getLegend(true).Contains("<HTML>"))
            {
                mbrTextView.SetText(Html.FromHtml(label.getLegend(true)), BufferType.Spannable);
            }
            else
            {
                mbrTextView.Text = ControlUtil.TruncateText(label.getLegend(true), mbrTextView);
            }
            mbrTextView.SetTextAppearance(parentActivity, Resource.Style.kpiText);

            if (label.ChangeFont)
            {//Not all platforms such as android currently support all font weights properly, e.g. Arial Bold doesn't work (Ref: BZ1105)
                var font = Typeface.CreateFromAsset(parentActivity.Assets, "Roboto.ttf");
                textView.Typeface = font;
            }

            // Only Center is mapped. Any other Gravity value leaves the view's existing gravity as
            // it is.
            if (label.Gravity == TsLabel.enmGravity.Center)
            {
                textView.Gravity = GravityFlags.CenterHorizontal;
            }

            mbrLabel.LegendChanged.AddEventHandler(new OnLabel_LegendChanged(mbrParent, mbrTextView), this);



            if (label.Visible)
            {
                textView.Visibility = ViewStates.Visible;
            }
            else
            {
                textView.Visibility = ViewStates.Gone;
            }

            // The optional container copies the resolved visibility, so a hidden label also
            // collapses its wrapper with Gone.
            if (mbrTextViewContainer != null)
            {
                mbrTextViewContainer.Visibility = textView.Visibility;
            }

            mbrLabel.VisibleChange.AddEventHandler(new OnLabel_VisibilityChange(mbrParent, mbrTextView, mbrTextViewContainer), this);
        }

        public brgLabel(Activity parent, EditText editText, ref TsLabel label, TsPersistentSetting.enmKeyBoardOption keyboardType = TsPersistentSetting.enmKeyBoardOption.None, System.Action keyboardDoneEvent = null)
        {
            if (label.ChangeFont)
            {//Not all platforms such as android currently support all font weights properly, e.g. Arial Bold doesn't work (Ref: BZ1105)
                var font = Typeface.CreateFromAsset(parent.Assets, "Roboto.ttf");
                editText.Typeface = font;
            }
            mbrParent = parent;
            mbrEditText = editText;
            mbrLabel = label;

            // getLegend(false) is checked for the "Enter" prefix, while getLegend(true) is what
            // gets displayed. A matching legend becomes a hint that disappears once the user
            // types, and any other legend becomes editable text.
            if (label.getLegend(false).StartsWith("Enter")) mbrEditText.Hint = label.getLegend(true);
            else mbrEditText.Text = label.getLegend(true);

            // Only the Done IME action calls keyboardDoneEvent. With a null callback, Done does
            // nothing here.
            mbrEditText.EditorAction += (object sender, TextView.EditorActionEventArgs e) =>
            {
                if (e.ActionId == Android.Views.InputMethods.ImeAction.Done)
                {
                    if (keyboardDoneEvent != null) keyboardDoneEvent();
                }
            };

            // Runs on every change and filters the text according to keyboardType. None, and any
            // option not listed, leaves the text as typed. When the filter changes the text,
            // assigning it raises TextChanged again, and the cursor is moved to the end so typing
            // continues after the filtered text.
            mbrEditText.TextChanged += (object a, TextChangedEventArgs b) =>
            {
                string newText = mbrEditText.Text;
                if (keyboardType == TsPersistentSetting.enmKeyBoardOption.AlphaNumeric)
                {
                    newText = PlatformRegex.alphaNumericOnly(editText.Text);
                }
                else if (keyboardType == TsPersistentSetting.enmKeyBoardOption.Numeric)
                {
                    newText = PlatformRegex.digitsAndDecimalOnly(editText.Text);
                }
                else if (keyboardType == TsPersistentSetting.enmKeyBoardOption.NumericNoDecimal)
                {
                    newText = PlatformRegex.digitsOnly(editText.Text);
                }
                else if (keyboardType == TsPersistentSetting.enmKeyBoardOption.Email)
                {
                    newText = PlatformRegex.emailOnly(editText.Text);
                }
                if (editText.Text != newText)
                {
                    editText.Text = newText;
                    this.mbrEditText.SetSelection(this.mbrEditText.Text.Length);
                }
                // setLegend receives editText.Text after any replacement, so the model gets the
                // filtered text, not the raw input.
                mbrLabel.setLegend(editText.Text);
            };

            // This form does not subscribe to LegendChanged, so later legend changes from the
            // model do not rewrite the field.
            mbrLabel.VisibleChange.AddEventHandler(new OnLabel_VisibilityChange(mbrParent, editText), this);
        }

        /// <summary>
        /// Fixed-text form: shows the given text in the kpiText style and subscribes to no model
        /// events, so it never updates or hides itself afterwards.
        /// </summary>
        public brgLabel(Activity parent, TextView textView, string text)
        {
            mbrParent = parent;
            mbrTextView = textView;
            mbrTextView.Text = text;
            mbrTextView.SetTextAppearance(parent, Resource.Style.kpiText);
        }


        /// <summary>
        /// Applies a changed legend. It writes to the TextView when one was given and to the
        /// EditText otherwise.
        /// </summary>
        private class OnLabel_LegendChanged : TsPlatform.TsEvent.EventHandler
        {
            Activity mbrParent;
            EditText mbrEditText;
            TextView mbrTextView;

            public OnLabel_LegendChanged(Activity parent, TextView textView)
            {
                mbrParent = parent;
                mbrTextView = textView;
            }

            public OnLabel_LegendChanged(Activity parent, EditText editText)
            {
                mbrParent = parent;
                mbrEditText = editText;
            }

            public override void EventFired(ref object Param1)
            {
                base.EventFired(ref Param1);

                // Convert.ToString turns a null argument into an empty string, which is then
                // translated before being posted.
                string text = System.Convert.ToString(Param1);
                string newLegend = TelveTix.TsTranslation.translate(text);
                this.mbrParent.RunOnUiThread(() =>
                {
                    if (mbrTextView != null)
                    {
                        mbrTextView.Text = newLegend;
                    }
                    else
                    {
                        mbrEditText.Text = newLegend;
                    }
                });
            }
        }

        /// <summary>
        /// When hiding, this handler uses Invisible, which keeps the view's space in the layout,
        /// whereas the constructor uses Gone for the initial state.
        /// </summary>
        private class OnLabel_VisibilityChange : TsPlatform.TsEvent.EventHandler
        {
            Activity mbrParent;
            private EditText mbrEditText;
            private TextView mbrTextView;
            LinearLayout mbrTextViewContainer;

            public OnLabel_VisibilityChange(Activity parent, TextView textView, LinearLayout textViewContainer = null)
            {
                mbrParent = parent;
                mbrTextView = textView;
                mbrTextViewContainer = textViewContainer;
            }

            public OnLabel_VisibilityChange(Activity parent, EditText editText)
            {
                mbrParent = parent;
                mbrEditText = editText;
            }

            public override void EventFired(ref object Param1, ref object Param2)
            {
                base.EventFired(ref Param1);

                bool visible = System.Convert.ToBoolean(Param2);
                this.mbrParent.RunOnUiThread(() =>
                {
                    if (visible)
                    {
                        if (mbrTextView != null)
                        {
                            mbrTextView.Visibility = ViewStates.Visible;
                        }
                        else mbrEditText.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        if (mbrTextView != null)
                        {
                            mbrTextView.Visibility = ViewStates.Invisible;
                        }
                        else mbrEditText.Visibility = ViewStates.Invisible;
                    }
                    // Only the TextView constructor sets a container, so whenever the container is
                    // non-null, mbrTextView is also set.
                    if (mbrTextViewContainer != null)
                    {
                        mbrTextViewContainer.Visibility = mbrTextView.Visibility;
                    }
                });
            }
        }
    }
}
