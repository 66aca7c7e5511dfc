/*
 * Builds the secondary menu that opens from the main menu or from the rest and POA screen, and
 * sends each button tap to the matching feature form or outside app. The constructor adds buttons
 * one at a time, each shown only when its setting, menu-file entry, device type or installed
 * program allows it. It then wires the panel's back action and the list's click event to the two
 * nested handler classes. The click handler reads the menu type and the hide-or-close choice
 * stored on the form. The satnav timestamp field is shared across taps so that repeated launches
 * are held back. Most branches re-show the chosen return form when the user cancels a dialog.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using TsPlatform;


namespace TelveTix
{
    public class frmMainMenuMore : TsForm
    {
        private TsButtonList mbrButtonList;
        private TsPanel mbrPanel;
        /// <summary>
        /// Selects the layout and the back and click behaviour: RestPOA closes this form on a tap
        /// and rebuilds the main menu on back, while MainMenu only hides this form.
        /// </summary>
        private frmMainMenu.enmMenuTypes mbrMenuType;
        /// <summary>
        /// Kept so the back handler can rebuild the main menu on top of the same parent form.
        /// </summary>
        private TsForm mbrReturnForm;
        /// <summary>
        /// Starts at tick zero, so the first satnav tap is far more than 2000 ms after it and
        /// always gets through the repeat check.
        /// </summary>
        private PlatformDateTime mbrSatnavStartTimestamp = new PlatformDateTime(0L);
        /// <summary>
        /// The legend starts as the app name and is replaced only for the RestPOA menu, according
        /// to the current tacho mode.
        /// </summary>
        private TsLabel mbrTopLabel = new TsLabel("mbrTopLabel", TsCommunications.AppName, 10, 10, 220, 40, true, 10, 12, TsLabel.enmGravity.Default, false, false);
        /// <summary>
        /// Kept on the form rather than created per tap, so the Live Help branch reuses one
        /// instance for every connect.
        /// </summary>
        private PlatformLiveHelp mbrLiveHelp = new PlatformLiveHelp();

        /// <summary>
        /// Button order in the list follows the order of the checks below, and each feature appears
        /// only when all of its conditions hold.
        /// </summary>
        public frmMainMenuMore(TsForm ParentTsForm, frmMainMenu.enmMenuTypes MenuType)
            : base(ParentTsForm, "Zenvitec")
        {
            mbrMenuType = MenuType;
            mbrReturnForm = ParentTsForm;

            // The scrollable panel with backout is created only for these two menu types, and the
            // button list is placed inside it.
            if (mbrMenuType == frmMainMenu.enmMenuTypes.MainMenu || mbrMenuType == frmMainMenu.enmMenuTypes.RestPOA)
            {
                mbrPanel = new TsPanel("mbrPanel", 10, 60, 220, 200, 200, TsPanel.enmScrollOptions.Scrollable, TsPanel.enmBackoutOptions.EnableBackout, this, ref mbrTopLabel);
            }

            if ((mbrMenuType == frmMainMenu.enmMenuTypes.RestPOA))
            {
                // When the tacho mode is neither Rest nor POA, the label keeps the app name.
                if (TsTimeManagement.CurrentTachoMode().Value == TsTimeManagement.enmTachoStates.Rest)
                {
                    mbrTopLabel.setLegend("Rest Options");
                }
                else if (TsTimeManagement.CurrentTachoMode().Value == TsTimeManagement.enmTachoStates.POA)
                {
                    mbrTopLabel.setLegend(TsCommunications.POALegend() + " Options");
                }
            }

            AddObject(mbrTopLabel);
            AddObject(mbrPanel);

            mbrButtonList = new TsButtonList(mbrPanel, 5);
            if (TsJobData.TachoAndWorkingTimeEnabled() && !TsCommunications.isInJobPreviewMode())
            {
                mbrButtonList.Add("Fuel Entry", "Fuel Entry", TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.Fuel);
            }

            // Vehicle Checks needs five conditions: the feature is on, the user is not a
            // subcontractor, this is the main menu, job preview is off, and the menu file lists
            // it.
            if (TsJobData.DefectsAndMaintenanceEnabled() && !TsCommunications.isSubContractor && mbrMenuType == frmMainMenu.enmMenuTypes.MainMenu && !TsCommunications.isInJobPreviewMode() && TsMenuFile.IsInMenuFile("Vehicle Checks"))
            {
                mbrButtonList.Add("Vehicle Checks", "Vehicle Checks", TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.Truck);
            }

            // Skipped when the custom main menu list already names EquipmentChecks, and also
            // skipped when no equipment check text is configured, because the property then
            // returns null.
            if (TsCommunications.EquipmentChecksEnabled() && !TsStateSettings.CustomMainMenu.Contains("EquipmentChecks"))
            {
                TsButton button = EquipmentChecksButton;
                if (button != null)
                {
                    // The legend comes from the configured check text, and the tag is the fixed
                    // string "Equipment Checks", which the click handler matches on.
                    mbrButtonList.Add(button.getLegend(false), "Equipment Checks", TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.EquipmentChecks);
                }
            }

            if (TsMenuFile.IsInMenuFile("Pictures"))
            {
                mbrButtonList.Add("Pictures", "Pictures", TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.Camera);
            }

            if (TsJobData.TachoAndWorkingTimeEnabled() && !TsCommunications.isUsingVehicleBasedResourceAssignment())
            {
                mbrButtonList.Add("Holiday Entry", "Holiday Entry", TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.Holiday);
            }

            if (TsMenuFile.IsInMenuFile("Settings"))
            {
                mbrButtonList.Add("Settings", "Settings", TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.Spanner);
            }

            // The rest and POA start buttons appear only on the main menu, and never in the
            // RestPOA menu itself.
            if (TsJobData.TachoAndWorkingTimeEnabled() && !TsCommunications.isInJobPreviewMode() && mbrMenuType == frmMainMenu.enmMenuTypes.MainMenu && !TsCommunications.HideTachoButton())
            {
                if (TsMenuFile.IsInMenuFile("Start Rest"))
                {
                    mbrButtonList.Add("Start Rest", "Start Rest", TsDrawingEnums.enmButtonColor.Amber, TsDrawingEnums.enmSymbol.Bed);
                }

                // The POA legend is configurable, so both the menu-file lookup and the legend are
                // built from it. The click handler rebuilds the same string to recognise the tap.
                if (TsMenuFile.IsInMenuFile("Start " + TsCommunications.POALegend()))
                {
                    mbrButtonList.Add("Start " + TsCommunications.POALegend(), "Start " + TsCommunications.POALegend(), TsDrawingEnums.enmButtonColor.Amber, TsDrawingEnums.enmSymbol.POA);
                }
            }

            if (TsCommunications.ShowAccidentClaimForm() && !TsCommunications.isInJobPreviewMode())
            {
                mbrButtonList.Add("Accident Claim", "Accident Claim", TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.Accident);
            }

            // Live Help is the one entry added with no condition.
            mbrButtonList.Add("Live Help", "Live Help", TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.LiveHelp);

            PlatformCopilotInterface copilotInterface = new PlatformCopilotInterface();
            PlatformFile zenmeFenFile = new PlatformFile("\\Program Files\\Navigator\\ZenmeFen Navigator.exe", false);
            // The two navigation launchers exclude each other: the second is offered only when the
            // first reports no navigation available and its program file exists.
            if (copilotInterface.NavigationAvailable())
            {
                mbrButtonList.Add("Start CoPilot", "Start CoPilot", TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.Satellite);
            }
            else if (zenmeFenFile.Exists())
            {
                mbrButtonList.Add("Start ZenmeFen", "Start ZenmeFen", TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.Satellite);
            }

            if (new PlatformDirectory("\\Program Files\\GoogleMaps", TsDirectory.DirectoryFlag.NONE, false).Exists())
            {
                mbrButtonList.Add("Google Maps", "Google Maps", TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.Satellite);
            }

            if (new PlatformDirectory("\\Program Files\\ppwmobile", TsDirectory.DirectoryFlag.NONE, false).Exists())
            {
                mbrButtonList.Add("PPW Mobile", "PPW Mobile", TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.Satellite);
            }

            // Extra app buttons come from a list of "legend:target" strings. Each entry is split
            // at its colons, so "Tools : @x.y" gives legend "Tools" and target "@x.y".
            if (PlatformDeviceDetails.DeviceIsAndroid() || PlatformDeviceDetails.DeviceIsIPhone())
            {
                string[] unlockedApps = TsCommunications.GetUnlockedApps();

                if (unlockedApps != null && unlockedApps.Length > 0)
                {
                    foreach (string unlockedApp in unlockedApps)
                    {
                        string legend = unlockedApp.Split(':', StringSplitOptions.None)[0].Trim();
                        string target = unlockedApp.Split(':', StringSplitOptions.None)[1].Trim();

                        // On iPhone only targets starting with "@" are kept, which the click
                        // handler opens as web addresses. On Android every entry is kept.
                        if (!PlatformDeviceDetails.DeviceIsIPhone() || target.StartsWith("@"))
                        {
                            mbrButtonList.Add(legend, target, TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None);
                        }
                    }
                }
            }

            // Handlers are attached last, after every button exists. The form is passed as the
            // handler's parent object so the handlers can reach its fields.
            mbrPanel.BackOut.AddEventHandler(new mbrPanel_BackOut(), this);
            mbrButtonList.ButtonClicked.AddEventHandler(new mbrButtonList_ButtonClicked(), this);
        }

        /// <summary>
        /// Builds a fresh button on each read. It returns null when the configured equipment check
        /// text is null, empty or whitespace, and callers must check for that.
        /// </summary>
        public static TsButton EquipmentChecksButton
        {
            get
            {
                string equipmentCheckString = frmEquipmentChecks.GetEquipmentCheckString();
                if (string.IsNullOrWhiteSpace(equipmentCheckString))
                {
                    return null;
                }
                // The button name is a fixed placeholder. Callers use only its legend, which holds
                // the check text, and its tag, which marks it for the click dispatch.
                return new TsButton("placeholder", equipmentCheckString, true, TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.EquipmentChecks).setTag("Equipment Checks");
            }
        }

        /// <summary>
        /// Public and static so other menus can route the same button. The generic legend opens the
        /// full equipment checks form, and any other legend is passed on as an equipment type.
        /// </summary>
        public static void EquipmentChecksClick(TsForm returnForm, string buttonLegend)
        {
            if (buttonLegend == "Equipment Checks")
            {
                new frmEquipmentChecks(returnForm, TsPanel.enmBackoutOptions.EnableBackout, false).Show(false);
            }
            else
            {
                frmEquipmentChecks.EquipmentTypeClicked(buttonLegend, returnForm);
            }
        }

        /// <summary>
        /// Routes a tap by comparing the first event argument with the fixed legends. Equipment
        /// checks are found by the button's tag, and anything else goes to the unlocked-app
        /// handling at the end.
        /// </summary>
        private class mbrButtonList_ButtonClicked : TsEvent.EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2)
            {
                string buttonLegend = Param1.ToString();
                TsButton button = ((TsButton)Param2);
                frmMainMenuMore formMore = ((frmMainMenuMore)ParentObject);
                TsForm validForm = null;
                // In the RestPOA menu this form is closed, so new forms and cancel paths return to
                // its parent. In the main menu it is only hidden and becomes the return form
                // itself.
                if (formMore.mbrMenuType == frmMainMenu.enmMenuTypes.RestPOA)
                {
                    validForm = formMore.ParentForm;
                    formMore.CloseQuietly();
                }
                else
                {
                    formMore.Hide();
                    validForm = formMore;
                }

                // Both tacho-start legends enter this branch, and the POA check inside rebuilds
                // the configurable legend the same way it was added.
                if (buttonLegend == "Start Rest" || buttonLegend == "Start " + TsCommunications.POALegend())
                {
                    if (buttonLegend == "Start Rest")
                    {
                        // The tacho mode is changed only after the driver confirms. Declining just
                        // re-shows the return form.
                        if (TsMessageDialog.DisplayConfirm(null, "Please ensure that Rest is selected on the Tacho Mode Switch", "OK", TsDrawingEnums.enmButtonColor.Amber, TsDrawingEnums.enmSymbol.Bed))
                        {
                            TsTimeManagement.SetModeToRest();
                            new frmRestPOA(validForm, "Rest").Show(false);
                            return;
                        }

                        validForm.Show(false);
                        return;
                    }
                    else if (buttonLegend == ("Start " + TsCommunications.POALegend()))
                    {
                        // The confirm dialog is shown only when the configured legend contains
                        // "POA". With any other legend the mode is set straight away.
                        if (TsCommunications.POALegend().IndexOf("POA") == -1 || TsMessageDialog.DisplayConfirm(null, "Please ensure that POA is selected on the Tacho Mode Switch", "OK", TsDrawingEnums.enmButtonColor.Amber, TsDrawingEnums.enmSymbol.POA))
                        {
                            TsTimeManagement.SetModeToPOA();
                            new frmRestPOA(validForm, TsCommunications.POALegend()).Show(false);
                            return;
                        }

                        validForm.Show(false);
                        return;
                    }
                }
                else if (buttonLegend == "Live Help")
                {
                    // Only a Yes leads to a connect. Any exception from the connect closes the
                    // wait form quietly and shows an info message, and the menu form is not
                    // re-shown on that path.
                    if (TsMessageDialog.DisplayYesNo(null, "You must be in contact with the Zenvitec Helpdesk before proceeding. Do you want to continue?"))
                    {
                        TsPleaseWaitForm.Show(validForm, "");
                        try
                        {
                            // Upper-cases the company name and removes every " SUB" it contains.
                            // For example, "north sub" becomes "NORTH".
                            string companyName = TsPersistentSettings.Company.Value.ToUpper().Replace(" SUB", "");
                            string driverID = TsPersistentSettings.Username.Value;
                            formMore.mbrLiveHelp.Connect(companyName, driverID);
                            TsPleaseWaitForm.Close();
                        }
                        catch
                        {
                            TsPleaseWaitForm.CloseQuietly();
                            TsMessageDialog.DisplayInfo(validForm, "It was not possible to connect you to Live Help");
                        }
                    }
                    else
                    {
                        validForm.Show(false);
                        return;
                    }
                }
                else if (buttonLegend == "Settings")
                {
                    new frmSetupMenu(validForm).Show(false);
                    return;
                }
                else if (buttonLegend == "Vehicle Checks")
                {
                    // The same button leads to different screens: the main menu opens the check
                    // options form, while the RestPOA menu fetches defects at once and opens the
                    // results view.
                    if (formMore.mbrMenuType == frmMainMenu.enmMenuTypes.MainMenu)
                    {
                        new frmCheckOptions(validForm).Show(false);
                        return;
                    }
                    else if (formMore.mbrMenuType == frmMainMenu.enmMenuTypes.RestPOA)
                    {
                        TsPleaseWaitForm.Show(null, "");
                        TsCommunications.DefectStruct[] defectResponse = null;
                        string errorMessage = "";
                        // Runs the defect check for the stored cab and trailer with the wait form
                        // shown. The returned array and the stored driver name feed the view.
                        TsCommunications.VehicleDefectCheck(TsPersistentSettings.Cab.Value, TsPersistentSettings.Trailer.Value, ref defectResponse, ref errorMessage, true);
                        frmChecksView view = new frmChecksView(TsPanel.enmBackoutOptions.EnableBackout, validForm, defectResponse, TsPersistentSettings.ChecksDriverName.Value, TsPersistentSettings.Cab.Value, TsPersistentSettings.Trailer.Value);
                        TsPleaseWaitForm.Close();
                        view.Show(false);
                        return;
                    }
                }
                else if (button.Tag is string && ((string)button.Tag) == "Equipment Checks")
                {
                    EquipmentChecksClick(validForm, button.getLegend(false));
                    return;
                }
                else if (buttonLegend == "Pictures")
                {
                    new frmPictureOptions(validForm).Show(false);
                    return;
                }
                else if (buttonLegend == "Fuel Entry")
                {
                    new frmFuelEntry(validForm).Show(false);
                    return;
                }
                else if (buttonLegend == "Holiday Entry")
                {
                    // The holiday form is built while the wait form is up, so any delay in its
                    // constructor is covered, and it is shown only after the wait form closes.
                    TsPleaseWaitForm.Show(null, "");
                    frmHolidayOptions holidayForm = new frmHolidayOptions(validForm);
                    TsPleaseWaitForm.Close();
                    holidayForm.Show(false);
                    return;
                }
                else if (buttonLegend == "Accident Claim")
                {
                    new frmClaimForm(validForm).Show(false);
                    return;
                }
                else if (buttonLegend == "Start ZenmeFen")
                {
                    // Taps within 2000 ms of the previous satnav start are ignored. For example, a
                    // second tap 1.5 s after the first does nothing, not even re-showing the
                    // return form.
                    if (PlatformDateTime.Now().Subtract(formMore.mbrSatnavStartTimestamp).TotalMilliseconds() > 2000)
                    {
                        formMore.mbrSatnavStartTimestamp = PlatformDateTime.Now();
                        if (TsMessageDialog.DisplayConfirm(null, "When completed with ZenmeFen please Exit from the ZenmeFen application to return to Zenvitec", "OK", TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None))
                        {
                            TsPleaseWaitForm.Show(validForm, "");
                            PlatformZenmeFenInterface zenmeFenHandle = new PlatformZenmeFenInterface();
                            // The lockdown flag is set just before every hand-off to an outside
                            // program or web page in this handler.
                            TsStateSettings.TemporarilyUnlockLockdown = true;
                            zenmeFenHandle.StartZenmeFen();
                            TsPleaseWaitForm.Close();
                            return;
                        }
                        validForm.Show(false);
                        return;
                    }
                }
                else if (buttonLegend == "Start CoPilot")
                {
                    // Shares the same timestamp as the other navigation launcher, so a tap on
                    // either one holds back both for 2000 ms.
                    if (PlatformDateTime.Now().Subtract(formMore.mbrSatnavStartTimestamp).TotalMilliseconds() > 2000)
                    {
                        formMore.mbrSatnavStartTimestamp = PlatformDateTime.Now();
                        if (TsMessageDialog.DisplayConfirm(null, "When completed with CoPilot please Exit from the CoPilot application to return to Zenvitec", "OK", TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None))
                        {
                            PlatformCopilotInterface copilotHandle = new PlatformCopilotInterface();
                            TsPleaseWaitForm.Show(validForm, "");
                            TsStateSettings.TemporarilyUnlockLockdown = true;
                            copilotHandle.StartCoPilot(true);
                            TsPleaseWaitForm.Close();
                            return;
                        }
                        validForm.Show(false);
                        return;
                    }
                }
                else if (buttonLegend == "Google Maps")
                {
                    if (TsMessageDialog.DisplayConfirm(null, "When completed with Google Maps please Exit from the Google Maps application to return to Zenvitec", "OK", TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None))
                    {
                        TsPleaseWaitForm.Show(validForm, "");
                        PlatformProcessManager processManager = new PlatformProcessManager();
                        TsStateSettings.TemporarilyUnlockLockdown = true;
                        processManager.StartProcess("\\Program Files\\GoogleMaps\\GoogleMaps.exe");
                        TsPleaseWaitForm.Close();
                        return;
                    }
                    validForm.Show(false);
                    return;
                }
                else if (buttonLegend == "PPW Mobile")
                {
                    if (TsMessageDialog.DisplayConfirm(null, "When completed with PPW Mobile please Exit from the PPW Mobile application to return to Zenvitec", "OK", TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None))
                    {
                        TsPleaseWaitForm.Show(validForm, "");
                        PlatformProcessManager processManager = new PlatformProcessManager();
                        TsStateSettings.TemporarilyUnlockLockdown = true;
                        processManager.StartProcess("\\Program Files\\ppwmobile\\ppwmobile.exe");
                        TsPleaseWaitForm.Close();
                        return;
                    }
                    validForm.Show(false);
                    return;
                }
                else
                {
                    // Tags of unlocked apps hold the target from the "legend:target" entry. A dot
                    // plus a leading "@" means a web address, and a dot alone means an app
                    // identifier.
                    string title = button.getLegend(false);
                    string value = Convert.ToString(button.Tag);
                    PlatformApplication launcher = new PlatformApplication();
                    bool retry = false;

                    if (value.IndexOf(".") != -1 && value.IndexOf("@") == 0)
                    {
                        // Drops the leading "@" before opening the address, then pauses 2000 ms.
                        // Any exception from the pause is ignored.
                        string targetURL = value.Remove(0, 1);
                        TsStateSettings.TemporarilyUnlockLockdown = true;
                        PlatformApplication.openURLInWebBrowser(targetURL);
                        try
                        {
                            PlatformThread.Sleep(2000);
                        }
                        catch
                        {
                        }
                    }
                    else if (value.IndexOf(".") != -1)
                    {
                        // An installed app is launched only after the driver confirms. The return
                        // form is shown first and given 250 ms before the hand-off.
                        if (PlatformApplication.ApplicationIsInstalled(value))
                        {
                            if (TsMessageDialog.DisplayConfirm(null, ("When completed with {" + title + "} please press the return key below the screen to return to Zenvitec"), "OK", TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None))
                            {
                                validForm.Show(false);
                                System.Threading.Thread.Sleep(250);
                                TsStateSettings.TemporarilyUnlockLockdown = true;
                                launcher.LaunchApplication(value);
                                return;
                            }
                            validForm.Show(false);
                            return;
                        }
                        else
                        {
                            // One specific identifier gets an in-app download-and-install loop.
                            // Every other identifier is offered through the device app store.
                            if (value == "com.tbsl.ppwmobile")
                            {
                                if (TsMessageDialog.DisplayConfirm(null, ("{" + title + "} is currently not installed on this device."), "Install", TsDrawingEnums.enmButtonColor.Green, TsDrawingEnums.enmSymbol.None))
                                {
                                    retry = true;
                                    // Each attempt shows the wait form and pauses 2000 ms before
                                    // downloading. A failure asks the driver whether to retry, and
                                    // Cancel ends the loop.
                                    while (retry)
                                    {
                                        TsPleaseWaitForm.Show(null, "");
                                        PlatformThread.Sleep(2000);
                                        TsStateSettings.TemporarilyUnlockLockdown = true;
                                        if (new PlatformApplyNewVersion().DownloadAndInstallPELNEZAMobile())
                                        {
                                            TsPleaseWaitForm.CloseQuietly();
                                            retry = false;
                                            // After a successful install, waits in 500 ms steps
                                            // until the application reports it is visible again,
                                            // then falls through to re-show the return form.
                                            while (!PlatformSetupChecks.ApplicationVisibility)
                                            {
                                                PlatformThread.Sleep(500);
                                            }
                                        }
                                        else
                                        {
                                            TsPleaseWaitForm.CloseQuietly();
                                            retry = TsMessageDialog.DisplayRetryCancel(null, ("The download and installation of " + title + " was unsuccessful."));
                                        }
                                    }

                                }
                                validForm.Show(false);
                                return;
                            }
                            else
                            {
                                // The return form is shown again whatever the answer. The store is
                                // opened only on Yes, 250 ms after the form is shown.
                                bool download = TsMessageDialog.DisplayYesNo(null, title + " is not installed on this device. Would you like to download it from Google Play?");
                                validForm.Show(false);
                                System.Threading.Thread.Sleep(250);
                                if (download)
                                {
                                    TsStateSettings.TemporarilyUnlockLockdown = true;
                                    PlatformApplyNewVersion applyNewVersion = new PlatformApplyNewVersion();
                                    applyNewVersion.LaunchStore(value);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The back action depends on how the menu was opened: the RestPOA menu hides itself and
        /// builds a new main menu on the stored return form, and the main menu simply closes.
        /// </summary>
        private class mbrPanel_BackOut : TsEvent.EventHandler
        {
            public override void EventFired()
            {
                frmMainMenuMore formMore = ((frmMainMenuMore)ParentObject);
                if (formMore.mbrMenuType == frmMainMenu.enmMenuTypes.RestPOA)
                {
                    formMore.Hide();
                    new frmMainMenu(formMore.mbrReturnForm, formMore.mbrMenuType).Show(false);
                }
                else
                {
                    formMore.Close();
                }
            }
        }
    }
}
