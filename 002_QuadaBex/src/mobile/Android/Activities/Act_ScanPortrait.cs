using Android.App;
using Android.Content.PM;

namespace com.QuadaBex.Activities
{
	/* The default scanner: Act_ScanLandscape's scanner held in portrait. ScreenWidth/ScreenHeight are Act_ScanLandscape's, set in its OnCreate */
	[Activity (Label = "Act_Scan", Theme = "@android:style/Theme.NoTitleBar.Fullscreen", ScreenOrientation = ScreenOrientation.Portrait)]
	public class Act_ScanPortrait : Act_ScanLandscape
	{
	}
}
