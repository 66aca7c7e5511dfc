/*
 * Provides the settings screens. A menu form builds its button list from the device type, lockdown
 * state and logon state. Its single click handler either opens a sub-form parented to the menu or
 * runs an action, chosen by the clicked button's legend. A screensaver form's entry buttons edit
 * persistent settings and push the display timeout to the device, and a one-control form edits the
 * lockdown-required setting. Event handlers are nested classes registered with their owning form,
 * which they reach through ParentObject to read fields or call Show and Hide.
 */
using System;
using static TelveTix.TsCommunications;
using static TelveTix.TsDrawingEnums;
using TsPlatform;
using TelveTix;

namespace TelveTix {
	/// <summary>
	/// Entry buttons here are bound directly to persistent settings, so a choice is stored as soon
	/// as it changes.
	/// </summary>
	public class frmScreenSaverSetup : TsPanelForm {
		#region instance variables
		private TsEntryButton
			mbrTimeoutOption = new TsEntryButton("mbrTimeoutOption", 0, 0, 220, 60, TsPersistentSettings.ScreensaverTimeout, false, true);
		private TsEntryButton
			mbrTimeOption = new TsEntryButton("mbrTimeOption", 0, 65, 220, 60, TsPersistentSettings.ScreenSaverTime, false, true);
		private TsEntryButton
			mbrScreenTimeout = new TsEntryButton("mbrScreenTimeout", 0, 65, 220, 60, TsPersistentSettings.DisplayTimeout, false, true);
		private TsPlatform.PlatformGps
			mbrPlatformGps = TsPlatform.PlatformGps.Instance;
		#endregion
		
		#region constructors
		/// <summary>
		/// Only the screensaver timeout is always shown. The time option appears when the current
		/// GPS option is anything but "NO GPS", and the display timeout appears only on Android,
		/// where its changes are applied to the device.
		/// </summary>
		public frmScreenSaverSetup (TsForm ParentForm) : base(ParentForm, "Screensaver Settings", TsPanel.enmBackoutOptions.EnableBackout, true) {
			Panel.AddObject(mbrTimeoutOption);
			mbrTimeoutOption.ValueChanged.AddEventHandler(new mbrScreensaverTimeout_ValueChanged(), this);
			if (mbrPlatformGps.CurrentGpsOption() != "NO GPS") {
				Panel.AddObject(mbrTimeOption);
				// The display timeout shares the time option's top of 65, so it is moved down 65
				// whenever the time option is also on the panel.
				mbrScreenTimeout.Top = mbrScreenTimeout.Top + 65;
			}
			if (TsPlatform.PlatformDeviceDetails.DeviceIsAndroid()) {
				Panel.AddObject(mbrScreenTimeout);
				mbrScreenTimeout.ValueChanged.AddEventHandler(new mbrScreenTimeout_ValueChanged(), this);
			}
		}
		#endregion
		
		#region event handlers
		/// <summary>
		/// Keeps the display timeout longer than the screensaver timeout. It reads the number in
		/// the second word of the display setting ("After 2 Minutes" gives 2) and compares it with
		/// a level from the screensaver choice: 1 for "After 60 Seconds", 5 for "After 5 Minutes",
		/// and 10 for any other value.
		/// </summary>
		private class mbrScreensaverTimeout_ValueChanged : TsPlatform.TsEvent.EventHandler {
			public override void EventFired(ref object Param1) {
				int entrySeconds = System.Convert.ToInt32(TsPersistentSettings.DisplayTimeout.Value.Split(" ".ToCharArray())[1]);
				int screensaveSeconds = 10;
				if (TsPersistentSettings.ScreensaverTimeout.Value == "After 60 Seconds") {
					screensaveSeconds = 1;
				}
				else if (TsPersistentSettings.ScreensaverTimeout.Value == "After 5 Minutes") {
					screensaveSeconds = 5;
				}
				// When the display number is not above the level, the display is raised one step
				// past it and the device timeout is set in seconds. Example: screensaver "After 5
				// Minutes" with display "After 2 Minutes" gives 2 <= 5, so the display becomes
				// "After 10 Minutes" and the device gets 600.
				if (entrySeconds <= screensaveSeconds) {
					if (screensaveSeconds == 1) {
						TsPersistentSettings.DisplayTimeout.Value = "After 2 Minutes";
						TsPlatform.PlatformSetupChecks.setScreenTimeout(120);
					} else if (screensaveSeconds == 5) {
						TsPersistentSettings.DisplayTimeout.Value = "After 10 Minutes";
						TsPlatform.PlatformSetupChecks.setScreenTimeout(600);
					} else if (screensaveSeconds == 10) {
						TsPersistentSettings.DisplayTimeout.Value = "After 20 Minutes";
						TsPlatform.PlatformSetupChecks.setScreenTimeout(1200);
					}
				}
			}
		}
		
		/// <summary>
		/// Takes the second word as minutes and multiplies by 60, so "After 10 Minutes" sends 600.
		/// A value with fewer than two words, or a non-numeric second word, changes nothing because
		/// the conversion error is caught.
		/// </summary>
		private class mbrScreenTimeout_ValueChanged : TsPlatform.TsEvent.EventHandler {
			public override void EventFired(ref object Param1) {
				string[] timeArr = TsPersistentSettings.DisplayTimeout.Value.Split(" ".ToCharArray());
				if (timeArr.Length >= 2) {
					try {
						TsPlatform.PlatformSetupChecks.setScreenTimeout(System.Convert.ToInt32(timeArr[1]) * 60);
					} catch {
					}
				}
			}
		}
		#endregion
	}
	#region frmSetupMenu
	/// <summary>
	/// The click handler matches on legend text, so the strings it compares must stay in step with
	/// the buttons added in this constructor.
	/// </summary>
	public class frmSetupMenu : TsPanelForm
	{
		#region interface variables
		private TsButtonList
			mbrButtonList;
		private TsPlatform.PlatformGps
			mbrPlatformGps = TsPlatform.PlatformGps.Instance;
		#endregion
		
		#region constructors
		public frmSetupMenu (TsForm ParentForm) : base(ParentForm, "Settings", TsPanel.enmBackoutOptions.EnableBackout, true) {
			mbrButtonList = new TsButtonList(Panel);
			/* add the buttons */
			TsPlatform.PlatformDeviceLockdown
				lockDownCheck = new TsPlatform.PlatformDeviceLockdown();
			mbrButtonList.Add("Connection", "Logon", TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.Connection, true);
			// Bluetooth and Release Lockdown share one condition: the device is neither an iPhone
			// nor a Windows Phone, and the lockdown is the home screen.
			if (!TsPlatform.PlatformDeviceDetails.DeviceIsIPhone() && !TsPlatform.PlatformDeviceDetails.DeviceIsWindowsPhone() && TsPlatform.PlatformDeviceDetails.LockdownIsHomeScreen()) {
				mbrButtonList.Add("Bluetooth", "Bluetooth", TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.Bluetooth, true);
			}
			mbrButtonList.Add("Sound", "Sound", TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.NewSound, true);
			if (!TsPlatform.PlatformDeviceDetails.DeviceIsIPhone()) {
				mbrButtonList.Add("Screensaver", "Screensaver", TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.Screensaver, true);
			}
			mbrButtonList.Add("Language", "Language", TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.Language, true);
			if (!TsPlatform.PlatformDeviceDetails.DeviceIsIPhone() && !TsPlatform.PlatformDeviceDetails.DeviceIsWindowsPhone() && TsPlatform.PlatformDeviceDetails.LockdownIsHomeScreen()) {
				mbrButtonList.Add("Release Lockdown", "Release Lockdown", enmButtonColor.Blue, enmSymbol.Unlock, true);
			}
			TsPlatform.PlatformFile ctrSessionPlatformFile = new TsPlatform.PlatformFile("CtrTsSession.txt");
			// Simple Logon and Lockdown Required appear only when the system is unlocked and
			// either nobody is logged on or CtrTsSession.txt is absent.
			if (lockDownCheck.SystemIsUnlocked()) {
				if (TsLogonFlag.LoggedOn == false || ctrSessionPlatformFile.Exists() == false) {
					mbrButtonList.Add("Simple Logon", "Simple Logon", TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.KeySymbol, true);
					mbrButtonList.Add("Lockdown Required", "Lockdown Required", TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.Lockdown, true);
				}
			}
			if (TsPlatform.PlatformDeviceDetails.DeviceIsAndroid()) {
				mbrButtonList.Add("POD Settings", "POD Settings", TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.SignatureOrientation, true);
			}
			mbrButtonList.Add("Version", "Version", TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.VersionIcon, true);
			// Android labels the reset button Restart and other devices label it Soft Reset. The
			// click handler treats both legends alike.
			if (TsPlatform.PlatformPowerStatus.SoftResetAvailable()) {
				if (TsPlatform.PlatformDeviceDetails.DeviceIsAndroid()) {
					mbrButtonList.Add("Restart", "Restart", TsDrawingEnums.enmButtonColor.Red, TsDrawingEnums.enmSymbol.None, true);
				} else {
					mbrButtonList.Add("Soft Reset", "Soft Reset", TsDrawingEnums.enmButtonColor.Red, TsDrawingEnums.enmSymbol.None, true);
				}
			}
			mbrButtonList.Add("Auto Turn Off", "Auto Turn Off", TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None, true);
			// The red reset and push actions are offered only while the system is unlocked.
			if (lockDownCheck.SystemIsUnlocked()) {
				mbrButtonList.Add("Reset Session", "Reset Session", TsDrawingEnums.enmButtonColor.Red, TsDrawingEnums.enmSymbol.None, true);
				mbrButtonList.Add("Reset Files", "Reset Files", TsDrawingEnums.enmButtonColor.Red, TsDrawingEnums.enmSymbol.None, true);
				mbrButtonList.Add("Push Files", "Push Files", TsDrawingEnums.enmButtonColor.Red, TsDrawingEnums.enmSymbol.None, true);
			}
			// Registering with this form makes the menu the handler's ParentObject.
			mbrButtonList.ButtonClicked.AddEventHandler(new mbrButtonList_ButtonClicked(), this);
		}
		#endregion
		
		#region event handlers
		/// <summary>
		/// Param2 is the clicked button and ParentObject is the menu. Release Lockdown and Soft
		/// Reset/Restart hide the menu first and show it again when the user backs out.
		/// </summary>
		private class mbrButtonList_ButtonClicked : TsPlatform.TsEvent.EventHandler {
			public override void EventFired(ref object ByValtheTag, ref object Param2) {
				TsButton
					ClickedButton = (TsButton)Param2;
				frmSetupMenu
					theForm = (frmSetupMenu)ParentObject;
				if (ClickedButton.getLegend(false) == "Connection") {
					frmNetworkSetup
						Form = new frmNetworkSetup(theForm);
					Form.Show(false);
				} else if (ClickedButton.getLegend(false) == "Language") {
					frmLanguageSetup
						LanguageForm = new frmLanguageSetup(theForm);
					LanguageForm.Show(false);
				} else if (ClickedButton.getLegend(false) == "Bluetooth") {
					if (TsPlatform.PlatformDeviceDetails.DeviceIsAndroid()) {
						// On Android the user is first told how to return, and the system
						// Bluetooth settings open only if they confirm.
						if (TelveTix.TsMessageDialog.DisplayConfirm(theForm, "When completed with Bluetooth settings please press the return key below the screen to return to Zenvitec", "OK", TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None, true)) {
							TsPlatform.PlatformBluetooth.DisplaySettingsDirectly();
						}
					} else {
						// Elsewhere the system settings are tried first. If that returns false,
						// the in-app Bluetooth form opens; otherwise the menu is shown again.
						if (TsPlatform.PlatformBluetooth.DisplaySettingsDirectly() == false) {
							frmBluetoothSetup
								btSetup = new frmBluetoothSetup(theForm);
							btSetup.Show(false);
						} else {
							theForm.Show(false);
						}
					}
				} else if (ClickedButton.getLegend(false) == "Sound") {
					frmSoundSetup
						soundSetup = new frmSoundSetup(theForm);
					soundSetup.Show(false);
				} else if (ClickedButton.getLegend(false) == "Simple Logon") {
					frmSimpleLogonSetup
						displaySimpleLogonSetup = new frmSimpleLogonSetup(theForm);
					displaySimpleLogonSetup.Show(false);
				} else if (ClickedButton.getLegend(false) == "Lockdown Required") {
					frmLockdownRequiredSetup
						displayLockDownRequired = new frmLockdownRequiredSetup(theForm);
					displayLockDownRequired.Show(false);
				} else if (ClickedButton.getLegend(false) == "Screensaver") {
					frmScreenSaverSetup
						displayScreendsaverSetup = new frmScreenSaverSetup(theForm);
					displayScreendsaverSetup.Show(false);
				} else if (ClickedButton.getLegend(false) == "Release Lockdown") {
					theForm.Hide();
					// An empty token means the prompt was cancelled, so the menu returns without
					// an unlock attempt. A wrong code shows a message, and the menu is reshown in
					// both outcomes.
					string theToken = TsKeyboardDialog.Display(null, "", TsLockdownCheck.GetUnlockMessage(), TsPlatform.TsPersistentSetting.enmKeyBoardOption.Numeric, false, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, false, true);
					if (string.IsNullOrEmpty(theToken)) {
						theForm.Show(false);
					} else {
						if (TsLockdownCheck.checkAndUnlock(theToken, false, theForm.mbrParentTsForm) == false) {
							TelveTix.TsMessageDialog.DisplayInfo(theForm.mbrParentTsForm, "The unlock code you have entered is incorrect", true);
						}
						theForm.Show(false);
					}
				} else if (ClickedButton.getLegend(false) == "POD Settings") {
					frmPODSettings PODSettingsForm = new frmPODSettings(theForm);
					PODSettingsForm.Show(false);
				} else if (ClickedButton.getLegend(false) == "Version") {
					// Builds a suffix from the package name: upper-case it, strip the upper-cased
					// fixed prefix, dots and "()", then wrap any remainder in brackets. A package
					// equal to the prefix gives no suffix; the prefix followed by ".test" gives
					// "(TEST)".
					string packageNameBit = TsPlatform.PlatformApplication.PackageName.ToUpper().Replace("com.QuadaBex".ToUpper(), "").Replace(".", "").Replace("()", "");
					if (packageNameBit != "") {
						packageNameBit = "(" + packageNameBit + ")";
					}
					TelveTix.TsMessageDialog.DisplayInfo(theForm, TsPlatform.PlatformApplication.CurrentVersion + " " + packageNameBit, true);
				} else if (ClickedButton.getLegend(false) == "Soft Reset" || ClickedButton.getLegend(false) == "Restart") {
					theForm.Hide();
					string theMessage = "This will reset your device. Are you sure you want to proceed?";
					if (TsPlatform.PlatformDeviceDetails.DeviceIsAndroid()) {
						theMessage = "This will close Zenvitec and start it again, any recent entered data will be lost. Are you sure you want to proceed?";
					}
					// Logs are committed behind a please-wait form before the soft reset.
					// Answering no simply reshows the menu.
					if (TelveTix.TsMessageDialog.DisplayYesNo(null, theMessage, true)) {
						TelveTix.TsPleaseWaitForm.Show(null, "");
						TsLogger.CommitLogs();
						TsPlatform.PlatformPowerStatus
							lPowerStatus = new TsPlatform.PlatformPowerStatus();
						lPowerStatus.SoftReset();
					} else {
						theForm.Show(false);
					}
				} else if (ClickedButton.getLegend(false) == "Auto Turn Off") {
					frmAutoTurnOffSetup AutoSetupForm = new frmAutoTurnOffSetup(theForm);
					AutoSetupForm.Show(false);
				} else if (ClickedButton.getLegend(false) == "Reset Files") {
					resetFiles();
				} else if (ClickedButton.getLegend(false) == "Reset Session") {
					resetSession();
				} else if (ClickedButton.getLegend(false) == "Push Files") {
					pushFilesNow(theForm);
				}
			}
			/// <summary>
			/// After confirmation, deletes the directory with all its contents and soft-resets the
			/// device.
			/// </summary>
			private void resetFiles() {
				if (TsMessageDialog.DisplayConfirm((TsForm)ParentObject, "Are you sure you want to reset the Zenvitec folder?", "Reset Files", TsDrawingEnums.enmButtonColor.Red, TsDrawingEnums.enmSymbol.None, true)) {
					TsPlatform.PlatformDirectory
						DirToDel = new TsPlatform.PlatformDirectory("");
					DirToDel.DeleteNonEmptyDir();
					TsPlatform.PlatformPowerStatus
						PowerStatus = new TsPlatform.PlatformPowerStatus();
					PowerStatus.SoftReset();
				}
			}
			/// <summary>
			/// After confirmation, removes the session, cached logon and logon files. The device is
			/// soft-reset only when a user is logged on.
			/// </summary>
			private void resetSession() {
				if (TsMessageDialog.DisplayConfirm((TsForm)ParentObject, "Are you sure you want to reset your Zenvitec session files?", "Reset Session", TsDrawingEnums.enmButtonColor.Red, TsDrawingEnums.enmSymbol.None, true)) {
					new TsPlatform.PlatformFile("CtrTsSession.txt").DeleteIfExists();
					new TsPlatform.PlatformFile("CtrCachedLogonAndGet.txt").DeleteIfExists();
					new TsPlatform.PlatformFile("CtrLogon.txt").DeleteIfExists();
					if (TsLogonFlag.LoggedOn) {
						new TsPlatform.PlatformPowerStatus().SoftReset();
					}
				}
			}
			/// <summary>
			/// Runs on Android only, and does nothing elsewhere. With storage permission it pushes
			/// files and shows the boolean result in a long toast; without it, it asks for the
			/// permission to be turned on.
			/// </summary>
			private void pushFilesNow(TsForm theParent) {
				if (TsPlatform.PlatformDeviceDetails.DeviceIsAndroid()) {
					TsPlatform.PlatformToast myToast = new TsPlatform.PlatformToast();
					if (new TsPermissionsCheck().checkPermission(Plugin.Permissions.Abstractions.Permission.Storage, theParent) == false) {
						myToast.showToastMessageLong("Need to turn Storage Permission on.");
					} else {
						bool intRes = TsPlatform.PlatformFile.pushFiles();
						myToast.showToastMessageLong("Push Result : " + intRes.ToString());
					}
				}
			}
		}
		#endregion
	}
	#endregion
	// frmSetupMenu
	
	public class frmLockdownRequiredSetup : TsPanelForm {
		#region constants and privates
		/// <summary>
		/// The only control on this form, bound to the LockdownRequired setting.
		/// </summary>
		private TsEntryButton
			SoundEntryButton = new TsEntryButton("TsEntryButton", 0, 0, 220, 60, TsPersistentSettings.LockdownRequired, false, true);
		#endregion
		
		#region constructors
		public frmLockdownRequiredSetup (TsForm ParentForm) : base(ParentForm, "Lockdown Required", TsPanel.enmBackoutOptions.EnableBackout, true) {
			Panel.AddObject(SoundEntryButton);
		}
		#endregion
	} // frmLockdownRequiredSetup
} // TelveTix
