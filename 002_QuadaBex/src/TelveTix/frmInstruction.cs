/*
 * Shows a panel telling the user to change one device setting, with a button that opens that
 * setting's menu. A background thread checks the setting once a second until it reaches the wanted
 * state. The constructor fills the label with the non-repeat instruction message, adds both
 * objects, starts the watcher and then wires the button. When the watcher sees the wanted state,
 * it sets the form's dialog result to OK and launches the application package. A setting type with
 * no check here sets OK at once and launches nothing. While it waits, the watcher may reopen the
 * settings menu or show the instruction again natively.
 */
using System;
using static TelveTix.TsDrawingEnums;
using TsPlatform;
using static TelveTix.TsSetupChecks;

namespace TelveTix {
	public class frmInstruction : TsPanelForm {

		SettingType mbrSetting;
		TsButton mbrSettingsButton = new TsButton("mbrSettingsButton", 0, 60, 220, 40, enmButtonColor.Blue, "Settings", enmSymbol.None, true);
		TsLabel mbrMessageLabel = new TsLabel("mbrMessageLabel", "", 0, 20, 220, 100, false);

		public frmInstruction(TsForm ParentTsForm, string title, SettingType setting) : base(ParentTsForm, title, TsPanel.enmBackoutOptions.DisableBackout, true) {
			mbrSetting = setting;
			mbrMessageLabel.setLegend(PlatformSetupChecks.getSettingInstructionMessage(mbrSetting.ToString(),false).ToString());
			Panel.AddObject(mbrMessageLabel);
			Panel.AddObject(mbrSettingsButton);
			// IsPrivilegedUser decides whether the watcher keeps forcing the settings menu back
			// open while the application is not visible.
			PlatformThread checkThread = new PlatformThread(new SettingsChangeWatcher(this, TsCommunications.IsPrivilegedUser()), false);
			checkThread.Run();
			mbrSettingsButton.Click.AddEventHandler(new mbrSettingsButton_Click(), this);
		}
		public class mbrSettingsButton_Click : TsEvent.EventHandler {
			public override void EventFired(ref object Param1, ref object Param2, ref object Param3) {
				PlatformSetupChecks.openSettingMenu(((frmInstruction)ParentObject).mbrSetting.ToString());
			}
		}
		class SettingsChangeWatcher : PlatformDelegate {
			private frmInstruction mbrParent;
			private bool mbrEnforceLockdown;
			public SettingsChangeWatcher(frmInstruction parentForm, bool enforceLockdown) {
				mbrParent = parentForm;
				mbrEnforceLockdown = enforceLockdown;
			}
			public override void invoke() {
				//	Wait until the setting is correct
				int i = 0;
				while(true) {
					// FlightMode and PlayServicesInstalled wait for their check to become false.
					// Every other listed setting waits for its check to become true.
					if (mbrParent.mbrSetting == SettingType.UnknownSources) {
						if (PlatformSetupChecks.isUnknownSourcesEnabled()) {
							break;
						}
					} else if (mbrParent.mbrSetting == SettingType.GPS) {
						if (PlatformSetupChecks.isGPSEnabled()) {
							break;
						}
					} else if (mbrParent.mbrSetting == SettingType.FlightMode) {
						if (!PlatformSetupChecks.isFlightModeEnabled()) {
							break;
						}
					} else if (mbrParent.mbrSetting == SettingType.PacketData) {
						if (PlatformSetupChecks.isPacketDataEnabled()) {
							break;
						}
					} else if (mbrParent.mbrSetting == SettingType.LockdownAsHomeScreen) {
						if (PlatformDeviceDetails.LockdownIsHomeScreen()) {
							break;
						}
					} else if (mbrParent.mbrSetting == SettingType.LockdownNotInstalled) {
						if (PlatformDeviceDetails.LockdownIsInstalled()) {
							break;
						}
					} else if (mbrParent.mbrSetting == SettingType.PlayServicesInstalled) {
						if (!PlatformApplication.ApplicationIsInstalled(PlatformApplication.GooglePlayServicesPackage)) {
							break;
						}
					} else {
						// Any other setting has no check, so the form is released at once without
						// relaunching the application.
						mbrParent.mbrDialogResult = (int)System.Windows.Forms.DialogResult.OK;
						return;
					}
					// With lockdown enforced and the app hidden, the menu reopens when i reaches
					// 10, about ten seconds in. The reset to 0 and the increment after it give
					// roughly ten seconds between later reopenings.
					if (mbrEnforceLockdown && !PlatformSetupChecks.ApplicationVisibility && (i >= 10)) {
						PlatformSetupChecks.openSettingMenu(mbrParent.mbrSetting.ToString());
						i = 0;
					}
					//	show it again if we can
					if((i == 5) && !PlatformSetupChecks.ApplicationVisibility) {
						PlatformSetupChecks.displayNativeMessageOnScreen(PlatformSetupChecks.getSettingInstructionMessage(mbrParent.mbrSetting.ToString(),true).ToString(), "");
					}
					i = i + 1;
					PlatformThread.Sleep(1000);
				}

				// Reached only through a break, once the required state has been seen.
				mbrParent.mbrDialogResult = (int)System.Windows.Forms.DialogResult.OK;
				PlatformApplication app = new PlatformApplication();
				app.LaunchApplication(PlatformApplication.PackageName);
			}
			public override void invoke(int Parameter) {
			}
		}
	}
}
