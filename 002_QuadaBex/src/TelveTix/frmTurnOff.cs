/*
 * Shows a form telling the user the device can be turned off. Logon only closes the form. The Turn
 * Off button is added only when the platform reports that screen-off is available, and it closes
 * the form before turning the screen off.
 */
using System;
using static TelveTix.TsDrawingEnums;
using TsPlatform;

namespace TelveTix
{
	public class frmTurnOff : TsForm
	{
		private TsButton mbrTurnOffButton;
		private TsButton mbrLogonButton;

		public frmTurnOff(TsForm ParentForm) : base(ParentForm, "Turn Off")
		{
			AddObject(new TsLabel("mbrLabel", "The device can now be turned off. Ideally it should be left on charge until next required", 10, 10, 220, 245, true, 10, 12, TsLabel.enmGravity.Default, false, true));
			mbrTurnOffButton = new TsButton("mbrTurnOffButton", 10, 270, 105, 40, enmButtonColor.Blue, "Turn Off");
			mbrLogonButton = new TsButton("mbrLogonButton", 125, 270, 105, 40, enmButtonColor.Green, "Logon");

			if (PlatformPowerStatus.TurnScreenOffAvailable())
			{
				AddObject(mbrTurnOffButton);
			}

			AddObject(mbrLogonButton);

			mbrLogonButton.Click.AddEventHandler(() => { Close(); });
			// The handler is attached even when the button is not added, so it fires only if the
			// button was placed on the form.
			mbrTurnOffButton.Click.AddEventHandler(new mbrTurnOffButton_Click(), this);
		}

		private class mbrTurnOffButton_Click : TsEvent.EventHandler
		{
			public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
			{
				((frmTurnOff)ParentObject).Close();
				new PlatformPowerStatus().TurnScreenOff();
			}
		}
	}
}
