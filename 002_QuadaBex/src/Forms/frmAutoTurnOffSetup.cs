/*
 * Lets the user choose auto turn-off and backlight timeout from two entry buttons bound to
 * persistent settings. Each change is applied at once through this form's PlatformPowerStatus. The
 * option strings map to seconds: 5, 3 and 1 minutes become 300, 180 and 60, and Never disables the
 * feature.
 */
using TsPlatform;

namespace TelveTix
{
	public class frmAutoTurnOffSetup : TsPanelForm
	{

		TsEntryButton mbrTurnOffOption = new TsEntryButton("TsEntryButton", 0, 0, 220, 60, TsPersistentSettings.AutoTurnOff, false, true);
		TsEntryButton mbrBacklightOption = new TsEntryButton("TsEntryButton", 0, 65, 220, 60, TsPersistentSettings.BacklightTimeout, false, true);

		PlatformPowerStatus PowerStatus = new TsPlatform.PlatformPowerStatus();


		public frmAutoTurnOffSetup(TsForm ParentForm) : base(ParentForm, "Auto Turn Off Settings", TsPanel.enmBackoutOptions.EnableBackout)
		{
			Panel.AddObject(mbrTurnOffOption);
			Panel.AddObject(mbrBacklightOption);

			mbrTurnOffOption.ValueChanged.AddEventHandler(new AutoTurnOff_ValueChanged(), this);
			mbrBacklightOption.ValueChanged.AddEventHandler(new BacklightTimeout_ValueChanged(), this);
		}

		private class AutoTurnOff_ValueChanged : TsEvent.EventHandler
		{
			public override void EventFired(ref System.Object Param1)
			{
				// A value that matches none of the four strings changes nothing on the device, but
				// the soft-reset prompt below still appears.
				string Value = Param1.ToString();
				var ParentForm = (frmAutoTurnOffSetup)ParentObject;


				if (Value == "After 5 Minutes")
				{
					ParentForm.PowerStatus.EnableAutoTurnOff(300);

				}
				else if (Value == "After 3 Minutes")
				{
					ParentForm.PowerStatus.EnableAutoTurnOff(180);
				}
				else if (Value == "After 1 Minute")
				{
					ParentForm.PowerStatus.EnableAutoTurnOff(60);
				}
				else if (Value == "Never")
				{
					ParentForm.PowerStatus.DisableAutoTurnOff();
				}

				// Turn-off changes take effect only after a soft reset. Logs are committed first,
				// so pending entries are written before the device restarts.
				if (TsMessageDialog.DisplayConfirm(null, "This change will be applied after a soft reset.", "Soft reset", TsDrawingEnums.enmButtonColor.Red, TsDrawingEnums.enmSymbol.None, true))
				{
					TsPleaseWaitForm.Show(null);

					TsLogger.CommitLogs();

					PlatformPowerStatus power = new PlatformPowerStatus();
					power.SoftReset();
				}
			}
		}

		private class BacklightTimeout_ValueChanged : TsEvent.EventHandler
		{
			public override void EventFired(ref System.Object Param1)
			{

				string Value = Param1.ToString();
				var ParentForm = (frmAutoTurnOffSetup)ParentObject;


				// Backlight changes are applied without any reset prompt.
				if (Value == "After 5 Minutes")
				{
					ParentForm.PowerStatus.EnableBacklightTimeout(300);

				}
				else if (Value == "After 3 Minutes")
				{
					ParentForm.PowerStatus.EnableBacklightTimeout(180);
				}
				else if (Value == "After 1 Minute")
				{
					ParentForm.PowerStatus.EnableBacklightTimeout(60);
				}
				else if (Value == "Never")
				{
					ParentForm.PowerStatus.DisableBacklightTimeout();
				}

			}
		}
	}
}
