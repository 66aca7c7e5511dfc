/*
 * Shows the currently connected headset and lets the user pair a new one. The constructor hides
 * the parent form and queries the connected device behind a wait screen. The scan handler hides
 * this form, lists the found devices by name, and asks for a choice and a numeric PIN. It then
 * pairs the chosen device and updates the displayed name if pairing succeeds.
 */
using System;
using TsPlatform;

namespace TelveTix
{
	public class frmBluetoothSetup : TsForm
	{
		TsLabel mbrTopLabel = new TsLabel("mbrTopLabel", "Bluetooth Settings", 10, 10, 220, 40, true, 10);
		public TsNameValueLabel mbrExistingPairing = new TsNameValueLabel("mbrExistingPairing", 10, 60, 220, 60, "Current Headset", "");
		TsButton mbrScanButton = new TsButton("mbrScanButton", 10, 145, 220, 40, TsDrawingEnums.enmButtonColor.Blue, "Pair a New Headset", TsDrawingEnums.enmSymbol.None);
		TsButton mbrBackButton = new TsButton("mbrBackButton", 10, 270, 105, 40, TsDrawingEnums.enmButtonColor.Gray, "Back", TsDrawingEnums.enmSymbol.Up);

		PlatformBluetooth mbrBluetoothPlatform = new PlatformBluetooth();

		public frmBluetoothSetup(TsForm ParentForm) : base(ParentForm, "Bluetooth Setup")
		{
			//check if there is a paired device at the moment

			ParentForm.Hide();
			TsPleaseWaitForm.Show(null);
			// The lookup runs inside the constructor, so opening the form waits until the platform
			// answers.
			mbrExistingPairing.Value = mbrBluetoothPlatform.ConnectedDevice();
			TsPleaseWaitForm.Close();

			AddObject(mbrTopLabel);
			AddObject(mbrExistingPairing);
			AddObject(mbrScanButton);
			AddObject(mbrBackButton);

			mbrBackButton.Click.AddEventHandler(new mbrBackButton_Click(), this);
			mbrScanButton.Click.AddEventHandler(new mbrScanButton_Click(), this);
		}

		private class mbrBackButton_Click : TsEvent.EventHandler
		{
			public override void EventFired(ref Object Param1, ref Object Param2, ref Object Param3)
			{
				((TsForm)ParentObject).Close();
			}
		}

		private class mbrScanButton_Click : TsEvent.EventHandler
		{
			public override void EventFired(ref Object Param1, ref Object Param2, ref Object Param3)
			{
				frmBluetoothSetup Ptr = (frmBluetoothSetup)ParentObject;
				Ptr.Hide();
				TsPleaseWaitForm.Show(null);

				PlatformBluetooth.BtDevice[] FoundDevices = Ptr.mbrBluetoothPlatform.FindDevices();

				// GetUpperBound(0) is -1 for an empty result, so the array then has length zero
				// and the loop does nothing.
				String[] DeviceArray = new String[FoundDevices.GetUpperBound(0) + 1];

				for (Int32 Index = 0; Index <= FoundDevices.GetUpperBound(0); Index++)
				{
					DeviceArray[Index] = FoundDevices[Index].getName();
				}

				TsPleaseWaitForm.Close();

				// When no devices are found, the selection dialog is skipped and only a message is
				// shown.
				if (DeviceArray.GetLength(0) > 0)
				{
					String Selection = TsSelectDialog.Display(null, "Select Headset", DeviceArray, TsDrawingEnums.enmButtonColor.Green, "", TsDrawingEnums.enmButtonColor.Gray, "", TsDrawingEnums.enmButtonColor.Gray, TsDrawingEnums.enmSymbol.None, TsDrawingEnums.enmSymbol.None, TsPanel.enmBackoutOptions.EnableBackout);

					// Backing out of the selection dialog returns the text Back, which shows this
					// form again without pairing.
					if (Selection != "Back")
					{
						PlatformBluetooth.BtDevice FoundDevice = null;
						// Devices are matched by name. If several share the chosen name, the last
						// one found is used.
						foreach (PlatformBluetooth.BtDevice Device in FoundDevices)
						{
							if (Device.getName() == Selection)
							{
								FoundDevice = Device;
							}
						}

						String PIN = TsKeyboardDialog.Display(null, "", "Headset PIN", TsPersistentSetting.enmKeyBoardOption.Numeric);

						TsPleaseWaitForm.Show(null);

						Boolean UsePairDevice = false;

						String PairAddtionalMessage = "";
						if (UsePairDevice)
						{
							PairAddtionalMessage = ". Briefly press the pair button on your headset to connect";
						}

						// The wait screen is closed on both outcomes before any message appears,
						// and the failure message points the user at the PIN.
						if (Ptr.mbrBluetoothPlatform.PairDevice(FoundDevice, PIN, UsePairDevice))
						{
							Ptr.mbrExistingPairing.Value = FoundDevice.getName();
							TsPleaseWaitForm.Close();
							TsMessageDialog.DisplayOk(Ptr, "Pairing was successful" + PairAddtionalMessage, "Message");
						}
						else
						{
							TsPleaseWaitForm.Close();
							TsMessageDialog.DisplayInfo(Ptr, "Pairing was not successful. Please check the PIN");
						}
					}
					else
					{
						Ptr.Show();
					}
				}
				else
				{
					TsMessageDialog.DisplayInfo(Ptr, "No devices were found");
				}
			}
		}
	}
}
