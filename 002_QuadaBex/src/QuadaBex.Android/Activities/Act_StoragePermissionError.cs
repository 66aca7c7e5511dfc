/*
 * Shows a permission error layout until storage access is granted, then hands off to the top
 * screen. OnStart stops ZenvitecService and asks PlatformPermissions to request storage access if
 * it is missing. OnResume checks the same permission on every resume and launches Act_Top only
 * once it is granted.
 */
using System.Timers;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using TsPlatform;

using Plugin.Permissions.Abstractions;

using com.QuadaBex.Service;

namespace com.QuadaBex.Activities
{
	[Activity(Label = "Act_StoragePermissionError", Theme = "@android:style/Theme.NoTitleBar.Fullscreen", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	public class Act_StoragePermissionError : Activity
	{
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			//ビュー画面を配置する
			SetContentView(Resource.Layout.LY_Permission_Error);
		}

		protected override void OnStart()
		{
			// ZenvitecService is stopped each time this screen becomes visible, before any
			// permission check runs.
			global::Android.Content.Intent intent = new global::Android.Content.Intent(this, typeof(ZenvitecService));
			this.StopService(intent);

			base.OnStart();

			PlatformPermissions platformPermissions = new PlatformPermissions();

			//ストレージアクセス権限設定チェック
			if (platformPermissions.hasPermission(Permission.Storage) == false)
			{
				//権限設定画面起動
				platformPermissions.requestPermission(Permission.Storage);
			}
		}

		protected override void OnResume()
		{
			base.OnResume();

			PlatformPermissions platformPermissions = new PlatformPermissions();

			//ストレージアクセス権限設定チェック
			if (platformPermissions.hasPermission(Permission.Storage) == false)
			{
				//権限設定画面起動
				platformPermissions.requestPermission(Permission.Storage);

				// Returning here keeps this screen open, and the check runs again on the next
				// resume.
				return;
			}

			Intent intent;

			//TOP画面起動
			intent = new Intent(Android.App.Application.Context, typeof(Act_Top));
			intent.AddFlags(ActivityFlags.NoAnimation);
			// Act_Top receives the orientation as the string extra "orientation".
			intent.PutExtra("orientation", "Portrait");
			// Finishing after the launch removes this error screen from the back stack.
			StartActivity(intent);

			//終了
			this.Finish();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}
	}
}
