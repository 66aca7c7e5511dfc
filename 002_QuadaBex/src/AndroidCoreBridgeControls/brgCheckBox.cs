/*
 * Keeps an Android CheckBox and a core TsCheckBox in step both ways. The constructor copies the
 * core legend, truncated to fit the native box, and the core visibility onto the native box, and
 * pushes every native check change back into the core object. Handlers registered on the core's
 * Click and VisibleChange events apply core-side changes on the current activity's UI thread.
 */
using Android.App;
using Android.Widget;
using TelveTix;
using TsPlatform;
using com.QuadaBex.Utils;
using com.QuadaBex.Activities;

namespace com.QuadaBex.BridgeControls
{
	class brgCheckBox
	{
        CheckBox mbrNativeCheckBox;

		public brgCheckBox(ref TsCheckBox coreCheckBox, CheckBox nativeCheckBox)
		{
            mbrNativeCheckBox = nativeCheckBox;

			nativeCheckBox.Text = com.QuadaBex.Utils.ControlUtil.TruncateText(coreCheckBox.TranslatedLegend, nativeCheckBox, null);
			nativeCheckBox.Visibility = coreCheckBox.Visible
				? Android.Views.ViewStates.Visible
				: Android.Views.ViewStates.Gone;

			// A ref parameter cannot be captured by an anonymous method, so the core box is copied
			// into a local that the CheckedChange handler can close over.
			TsCheckBox checkbox = coreCheckBox;
			nativeCheckBox.CheckedChange += delegate
			{
				checkbox.Checked = nativeCheckBox.Checked;
			};

			coreCheckBox.Click.AddEventHandler(new OnCheckBoxChange_Click(coreCheckBox), this);
			coreCheckBox.VisibleChange.AddEventHandler(new OnLabel_VisibilityChange(nativeCheckBox), this);
		}

		private class OnCheckBoxChange_Click : TsEvent.EventHandler
		{
			private TsCheckBox mbrCheckBox = null;

			public OnCheckBoxChange_Click(TsCheckBox checkbox)
			{
				mbrCheckBox = checkbox;
			}

			public override void EventFired()
			{
				base.EventFired();

				TsActivity.CurrentActivity.RunOnUiThread(() => {
                    // The native box is reached through ParentObject cast to brgCheckBox, and a
                    // null box means nothing is updated.
                    CheckBox nativeCheckBox = ((brgCheckBox)ParentObject).mbrNativeCheckBox;
                    if (nativeCheckBox != null)
                    {
                        nativeCheckBox.Checked = mbrCheckBox.Checked;
                    }
                });
			}
		}

		private class OnLabel_VisibilityChange : TsEvent.EventHandler
		{
			CheckBox mbrNativeCheckBox = null;

			public OnLabel_VisibilityChange(CheckBox nativeCheckBox)
			{
				this.mbrNativeCheckBox = nativeCheckBox;
			}

			public override void EventFired(ref object Param1, ref object Param2)
			{
				base.EventFired(ref Param1);
				// Param2 carries the new visibility, and a hidden box is set to Gone so it gives
				// up its layout space.
				bool visible = System.Convert.ToBoolean(Param2);
				TsActivity.CurrentActivity.RunOnUiThread(() => {
					this.mbrNativeCheckBox.Visibility = visible ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
				});
			}
		}
	}
}
