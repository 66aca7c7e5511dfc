/*
 * Static please-wait overlay: Show builds a fresh form holding two shared labels, sets the busy
 * cursor and pushes the last-click time ahead, and Close reverses that only if Show ran since the
 * last Close.
 */
using TelveTix;
using static TelveTix.TsDrawingEnums;
using TsPlatform;

namespace TelveTix
{
	public static class TsPleaseWaitForm
	{
        private static TsForm mbrForm;
	    private static bool isCurrentlyShowing = false;
	    private static TsLabel mbrCenterLabel =new TsLabel("mbrCenterLabel", "", 10, 270, 220, 40, true, 10, 12, TsLabel.enmGravity.Default, false, true);
        private static TsLabel mbrBottomLabel =new TsLabel("mbrBottomLabel", "Please Wait", 10, 270, 220, 40, true, 10, 12, TsLabel.enmGravity.Default, false, true);
		
		public static void Show(TsForm ParentForm = null, string text = "")
		{
            mbrForm = new TsForm(ParentForm, "Please Wait");
            mbrCenterLabel.setLegend(text);
            mbrForm.AddObject(mbrCenterLabel);
            mbrForm.AddObject(mbrBottomLabel);
            mbrForm.Show(false);
            
			PlatformCursor oPlatformCursor = new PlatformCursor();
			oPlatformCursor.SetCurrentCursor(true);
			// Moving the last-click time 60 seconds into the future keeps the screen saver and the
			// idle test in the alert manager from firing while work runs.
			TsObject.LastClickTime =PlatformDateTime.Now().AddSeconds(60);
			isCurrentlyShowing = true;
		}
		
		public static void SetText(string value)
		{
			mbrCenterLabel.setLegend(value);
		}
		
		public static void Close()
		{
		    if (isCurrentlyShowing)
		    {
                mbrForm.Close();

                PlatformCursor oPlatformCursor = new PlatformCursor();
                oPlatformCursor.SetCurrentCursor(false);
                TsObject.LastClickTime =PlatformDateTime.Now();
                isCurrentlyShowing = false;
		    }
		}
		
		/// <summary>
		/// Restores the cursor and click time like Close, but runs whether or not the form is
		/// marked as showing and leaves that flag as it was.
		/// </summary>
		public static void CloseQuietly()
		{
			mbrForm.CloseQuietly();
			
			PlatformCursor oPlatformCursor = new PlatformCursor();
		    oPlatformCursor.SetCurrentCursor(false);
		    TsObject.LastClickTime =PlatformDateTime.Now();
		}
	}
}
