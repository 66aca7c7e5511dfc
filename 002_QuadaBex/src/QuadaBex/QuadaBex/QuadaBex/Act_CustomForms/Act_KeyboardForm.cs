using Android.App;
using Android.OS;
using Android.Widget;

using com.QuadaBex.BridgeControls;

using TelveTix;
using TsPlatform;

namespace com.QuadaBex.Activities
{
    [Activity]
    public class Act_KeyboardForm : TsActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Act_KeyboardForm);
        }

        // The device's own keyboard types into the value field; the core key buttons are not shown
        protected override void BridgeCoreAndNativeControls(PlatformCollection coreControls)
        {
            TsKeyboardDialog.KeyboardForm form = (TsKeyboardDialog.KeyboardForm)GetCurrentCoreForm();
            EditText valueText = FindViewById<EditText>(Resource.Id.MbrValueLabel);
            FindViewById<TextView>(Resource.Id.tv_ScreenTitle).Text = form.GetTitle(true);

            bool forEmail = false;
            foreach (TsObject obj in coreControls) forEmail |= obj is TsButton key && key.getLegend(false) == "@";
            foreach (TsObject obj in coreControls)
            {
                if (obj.Name == "MbrValueLabel")
                {
                    TsLabel coreLabel = (TsLabel)obj;
                    new brgLabel(this, valueText, ref coreLabel, forEmail ? TsPersistentSetting.enmKeyBoardOption.Email : form.CurrentMode());
                }
                else if (obj.Name == "mbrBackButton" || obj.Name == "mbrOkButton")
                {
                    TsButton coreButton = (TsButton)obj;
                    new brgButton(this, (Button)viewFromName(obj.Name), ref coreButton, true);
                }
            }

            valueText.TextChanged += (sender, e) => form.SetCurrentValue(valueText.Text);
        }
    }
}
