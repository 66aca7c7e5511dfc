/*
 * Runs as a background job that downloads a newer app version. It waits an hour, then polls every
 * two hours until large files can be sent and a new version is reported. It then tries the
 * download at most three times per ten-day window. Static flags are shared by every instance:
 * mbrRunning blocks overlapping runs and mbrCancelFlag, set by cancel, stops further attempts.
 * Progress is kept in persistent settings, so counts and results carry across restarts.
 */
using System;
using static TelveTix.TsDrawingEnums;
using TsPlatform;

namespace TelveTix
{
	public class TsBackgroundVersionUpdate : PlatformDelegate
	{
		private string mbrCompany;
		private string mbrNewVersionPath;
		private static bool mbrCancelFlag;
		private static bool mbrRunning;

		public static void cancel()
		{
			mbrCancelFlag = true;
			PlatformApplyNewVersion.cancelBackgroundDownload();
		}

		public static bool isRunning()
		{
			return mbrRunning;
		}

		public override void invoke()
		{
			//If- an update is already running- stop
			if (mbrRunning)
			{
				return;
			}

			//Mark as running
			mbrRunning = true;

			//get current company and version
			mbrCompany = TsPersistentSettings.Company.Value;
			string currentVersion = PlatformApplication.CurrentVersion;

			//sleep 1 hour to let the app settle
			PlatformThread.Sleep(3600000);
			// mbrNewVersionPath is filled by ref from the version check and used as the download
			// target below.
			while (!TsCommunications.CanSendLargeFiles() || !TsCommunications.IsNewVersionAvailable(mbrCompany, currentVersion, ref mbrNewVersionPath))
			{
				PlatformThread.Sleep(7200000);
			}

			//if an update was already downloaded successfully, do nothing
			if (TsPersistentSettings.BackgroundDownloadedVersionPath.Value == mbrNewVersionPath && TsPersistentSettings.BackgroundUpdateResult.Value == "true")
			{
				mbrRunning = false;
				return;
			}

			//Try 3 times to download, with a 30 minute wait in between, 
			PlatformApplyNewVersion anApplyNewVersion = new PlatformApplyNewVersion();

			//persistent version of datetime of last attempt, 
			if (string.IsNullOrEmpty(TsPersistentSettings.LastBackgroundUpdateAttempt.Value))
			{
				TsPersistentSettings.LastBackgroundUpdateAttempt.Value = "0";
			}

			long lastBackgroundUpdateAttempt = long.Parse(TsPersistentSettings.LastBackgroundUpdateAttempt.Value);
			PlatformDateTime dtNow = PlatformDateTime.Now();
			// 10 days in 100-nanosecond ticks: 10 × 24 × 3600 × 10,000,000 = 8,640,000,000,000.
			long i10DaysInTicks = 10L * 24L * 3600L * 10000000L;
			long lDateTimeNow = dtNow.Ticks();

			// Attempts older than ten days reset the count; a stored "0" always counts as older.
			if (lastBackgroundUpdateAttempt < lDateTimeNow - i10DaysInTicks)
			{
				TsPersistentSettings.BackgroundUpdateAttempts.Value = "0"; //resets the backgrounupdateattempts 
			}

			int backGroundUpdateAttempts = int.Parse(TsPersistentSettings.BackgroundUpdateAttempts.Value);
			// The count is saved before each try, so after a restart a stored "2" allows only one
			// more attempt.
			while (backGroundUpdateAttempts < 3 && !mbrCancelFlag)
			{
				++backGroundUpdateAttempts;
				TsPersistentSettings.BackgroundUpdateAttempts.Value = Convert.ToString(backGroundUpdateAttempts);
				TsLogger.LogGeneralLog("Background update:(" + Convert.ToString(backGroundUpdateAttempts) + ")" + mbrNewVersionPath + "@" + PlatformDateTime.Now().TicksAsString());
				// Result is set to "false" first, so a download cut short is not taken as success
				// by the check above.
				TsPersistentSettings.BackgroundUpdateResult.Value = "false";
				TsPersistentSettings.BackgroundDownloadedVersionPath.Value = mbrNewVersionPath;
				TsPersistentSettings.LastBackgroundUpdateAttempt.Value = Convert.ToString(dtNow.Ticks());


				if (anApplyNewVersion.downloadNewVersionInBackground(mbrNewVersionPath))
				{
					TsPersistentSettings.BackgroundUpdateResult.Value = "true";
					TsPersistentSettings.BackgroundNewVersionInstallTried.Value = "false";
					break;
				}
				else
				{
					// Waits 30 minutes after a failed try, including the third, before the loop
					// ends.
					PlatformThread.Sleep(1800000);
				}
			}

			//Unmark as running
			mbrRunning = false;
		}

		public override void invoke(int @int)
		{
		}
	}
}
