/*
 * Bridges a core TsOptionButton to a main button, two option buttons and a back button held in one
 * container. The constructor wraps each native button in a brgButton tied to the matching core
 * sub-button, passing true only for the two options. When the core option button's visibility
 * changes, the whole container is shown or hidden on the UI thread.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using TelveTix;
using TsPlatform;
using com.QuadaBex.Utils;
using com.QuadaBex.Activities;

namespace com.QuadaBex.BridgeControls
{
	class brgOptionButton : ClickableObject
	{
		public brgOptionButton(Activity parentActivity, LinearLayout parentContainer, Button mainButton, 
			Button optionButton1, Button optionButton2, 
			Button backButton, ref TsOptionButton coreOptionButton) :base(mainButton, optionButton1, optionButton2)
		{
			// Properties cannot be passed as ref arguments, so each core sub-button is copied into
			// a local before being handed to brgButton.
			var coreMainButton = coreOptionButton.MainButton;
			var coreOption1 = coreOptionButton.Option1Button;
			var coreOption2 = coreOptionButton.Option2Button;
			var coreBackButton = coreOptionButton.BackButton;

			new brgButton(parentActivity, mainButton, ref coreMainButton, false);
			new brgButton(parentActivity, optionButton1, ref coreOption1, true);
			new brgButton(parentActivity, optionButton2, ref coreOption2, true);
			new brgButton(parentActivity, backButton, ref coreBackButton, false);

			coreOptionButton.VisibleChange.AddEventHandler(new mbrOptionButton_VisibilityChange(parentContainer), this);
		}

		private class mbrOptionButton_VisibilityChange : TsEvent.EventHandler
		{
			private View mbrAndroidContainer = null;

			public mbrOptionButton_VisibilityChange(View androidContainer)
			{
				mbrAndroidContainer = androidContainer;
			}

			public override void EventFired(ref object Param1, ref object Param2)
			{
				base.EventFired(ref Param1);
				bool visible = System.Convert.ToBoolean(Param2);
				TsActivity.CurrentActivity.RunOnUiThread(() => {
					// Hidden maps to Invisible rather than Gone, so the container keeps its layout
					// space.
					mbrAndroidContainer.Visibility = visible ? ViewStates.Visible : ViewStates.Invisible;
				});
			}
		}
	}
}
