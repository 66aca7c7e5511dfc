/*
 * Mirrors a core TsProgressBar onto an Android ProgressBar. The current maximum and progress are
 * copied once. Later progress, maximum and visibility changes from the core are applied through
 * the parent activity's RunOnUiThread.
 */
using System;
using Android.App;
using Android.Widget;
using Android.Runtime;
using com.QuadaBex.Utils;
using TelveTix;
using TsPlatform;

namespace com.QuadaBex.BridgeControls
{
	
	public class brgProgressBar
	{
		public brgProgressBar(Activity parent, ProgressBar nativeProgressBar, TsProgressBar coreProgressBar)
		{
			// Max is set before Progress because ProgressBar clamps progress to its maximum: with
			// a core maximum of 200 and progress of 150, setting progress first against the
			// default maximum of 100 would leave it at 100.
			nativeProgressBar.Max = coreProgressBar.Maximum;
			nativeProgressBar.Progress = coreProgressBar.Progress;

			coreProgressBar.ProgressChanged += delegate (int value) {
				parent.RunOnUiThread(() => nativeProgressBar.Progress = value);
			};

			coreProgressBar.MaximumValueChanged += delegate (int value) {
				parent.RunOnUiThread(() => nativeProgressBar.Max = value);
			};

			coreProgressBar.VisibleChange.AddEventHandler(new VisibilityChanged(parent, nativeProgressBar), this);
		}

		private class VisibilityChanged : TsEvent.EventHandler
		{
			Activity parentActivity;
			ProgressBar nativeProgressBar;

			public VisibilityChanged(Activity parent, ProgressBar progressbar)
			{
				this.parentActivity = parent;
				this.nativeProgressBar = progressbar;
			}

			public override void EventFired(ref object Param1, ref object Param2)
			{
				base.EventFired(ref Param1);
				bool visible = Convert.ToBoolean(Param2);
				parentActivity.RunOnUiThread(() => {
					nativeProgressBar.Visibility = visible ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
				});
			}
		}
	}
}
