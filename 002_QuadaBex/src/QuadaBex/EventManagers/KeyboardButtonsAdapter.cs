/*
 * Supplies an Android adapter that turns each string in a key array into a themed button 42 dp
 * tall, one per position. A button reports a press to OnKeyPress subscribers as soon as the finger
 * goes down, not on release, and then plays a click sound if clicks are enabled.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using com.QuadaBex.BridgeControls;
using com.QuadaBex.Utils;
using TelveTix;
using TsPlatform;

namespace com.QuadaBex
{
    public class KeyboardButtonsAdapter : BaseAdapter
    {
        public delegate void KeyPressHandler(Button btn);
        public event KeyPressHandler OnKeyPress;

        Context m_context;
        string[] m_keys;

        public KeyboardButtonsAdapter(Context context, string[] keys)
        {
            m_context = context;
            m_keys = keys;
        }

        public override int Count{ get { return m_keys.Length; } }
        public override Java.Lang.Object GetItem(int position) { return m_keys[position]; }
        /// <summary>
        /// Every position reports id 0, so ids cannot tell keys apart; a handler identifies the key
        /// from the Text of the button it receives.
        /// </summary>
        public override long GetItemId(int position) { return 0; }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            int pixels = (int)Converter.convertDpToPixel(42, m_context);
            Button btn = new Button(m_context);
            brgButton.ApplyButtonTheme(btn, TsDrawingEnums.enmButtonColor.Blue);
            btn.Text = m_keys[position];
            btn.LayoutParameters = new AbsListView.LayoutParams(ViewGroup.LayoutParams.MatchParent, pixels);
            btn.SetPadding(0, 0, 0, 0);
            btn.Touch += new EventHandler<View.TouchEventArgs>((sender, e) =>
            {
                if (e.Event.Action == MotionEventActions.Down)
                {
                    // The click sound is played only when someone is subscribed, and only after
                    // the handler has returned.
                    if (OnKeyPress != null)
                    {
                        OnKeyPress(btn);
                        if (TsPlaySound.clicksEnabled())
                            new PlatformSound().PlayClick();
                    }
                }
            });
            btn.Touch += brgButton.ButtonTouchHandler;
            // Android's own click sound is switched off, so the only click heard is the
            // PlatformSound one played above.
            btn.SoundEffectsEnabled = false;

            // SetAllCaps needs API level 14, and calling it keeps key labels in the case they were
            // given.
            if (PlatformDeviceDetails.getSDKVersion() >= 14)
                btn.SetAllCaps(false);

            return btn;
        }
    }
}
