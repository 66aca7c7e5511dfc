/*
 * Bridges a core TsSplitButton to two native buttons inside a LinearLayout. Each native button is
 * synced with its core half by brgButton.SyncNativeButton_WithCore, with this bridge passed as
 * owner. Visibility changes of the core split button show or collapse the whole layout on the UI
 * thread.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using TelveTix;
using TsPlatform;
using com.QuadaBex.Utils;

namespace com.QuadaBex.BridgeControls
{
	class brgSplitButton : ClickableObject
	{
		public brgSplitButton(Activity parent, LinearLayout container,
			Button leftNativeButton, Button rightNativeButton,
			TsSplitButton coreButton) : base(leftNativeButton, rightNativeButton)
		{
			brgButton.SyncNativeButton_WithCore(parent, this, leftNativeButton, coreButton.GetLeftButton(), true);
			brgButton.SyncNativeButton_WithCore(parent, this, rightNativeButton, coreButton.GetRightButton(), true);

			coreButton.VisibleChange.AddEventHandler(new CoreButtonVisibilityChange(parent, container), this);
		}

		private class CoreButtonVisibilityChange : TsEvent.EventHandler
		{
			Activity parent;
			LinearLayout layout;

			public CoreButtonVisibilityChange(Activity parent, LinearLayout layout)
			{
				this.parent = parent;
				this.layout = layout;
			}
			public override void EventFired(ref object param1, ref object param2)
			{
				base.EventFired(ref param1);
				// Convert.ToBoolean turns a null parameter into false, so a missing value hides
				// the layout.
				bool visible = Convert.ToBoolean(param2);
				parent.RunOnUiThread(() => {
					layout.Visibility = visible ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
				});
			}
		}
	}
}
