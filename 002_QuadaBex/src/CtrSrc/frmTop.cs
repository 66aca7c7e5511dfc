/*
 * Serves as the start screen, with a safety message, a language flag, an Options button and a
 * Logon button. Logon runs Android setup checks. It then resumes the stored session when the
 * session file and logged-on flag allow, and otherwise opens frmLogon. Resuming happens in two
 * steps: ResumeSession hides the form and registers RunSessionResumeAction for the next
 * form-loaded event. That action logs on again in resuming mode, may apply a new app version,
 * starts tracking and opens the job list or main menu. With quick QR setup enabled, Options acts
 * as QR Setup until a company is stored.
 */
namespace TelveTix;

using System;
using System.Threading;
using TsPlatform;
using ZXing.Rendering;
using static TelveTix.TsPersistentSettings;

public class frmTop : TsForm
{
    private const string WELCOME_MESSAGE = "Please take great care when using this device and never allow it to distract you from driving safely. All data entry operations must be performed when stationary";
    private readonly TsLabel mbrMessageLabel = new TsLabel("mbrMessageLabel", WELCOME_MESSAGE, 10, 75, 220, 180, true, 10, 12);
    private readonly TsButton mbrOptionsButton = new TsButton("mbrOptionsButton", 10, 270, 105, 40, TsDrawingEnums.enmButtonColor.Blue, "Options", TsDrawingEnums.enmSymbol.None);
    private readonly TsButton mbrLogonButton = new TsButton("mbrLogonButton", 125, 270, 105, 40, TsDrawingEnums.enmButtonColor.Green, "Logon", TsDrawingEnums.enmSymbol.None);
    private readonly PlatformPowerStatus PowerStatus = new PlatformPowerStatus();
    /// <summary>
    /// Set only while PerformAutoLogon fires the logon click. The logon handler reads it to open
    /// frmLogon in auto-logon mode, and it also prevents a nested auto logon.
    /// </summary>
    private bool mbrAutoLogonInProgress;

    public override void Show(bool quietly = false)
    {
        // Camera and translation start-up work run on background threads that are not awaited, so
        // the form shows at once.
        new Thread(() => { PlatformCamera.startOpenCV(); }).Start();

        new Thread(() => { TsTranslation.doFirstStartupCheck(this); }).Start();
        base.Show(quietly);
    }

    #region public constructors
    public frmTop(PlatformPanel ParentPanel)
        : base(ParentPanel, "Zenvitec")
    {
        var TheZenvitecLogo = new TsPictureBox("mbrZenvitecLogo", "\\style\\" + TsCommunications.Logo);
        var flag = new TsPictureBox("mbrFlag", TsLanguages.getFlagResource(""));
        SetDefaultKeyboardType();
        // Subscribes to a static event, so each constructed instance keeps its own flag image
        // current when languages change.
        frmLanguageSetup.LanguagesChanged += () =>
        {
            flag.ImageName = TsLanguages.getFlagResource("");
        };

        this.AddObjects(TheZenvitecLogo, this.mbrMessageLabel, flag.Click.AddEventHandler(flagClick));
        this.AddObject(this.mbrOptionsButton.Click.AddEventHandler(new mbrOptionsButton_Click(), this));
        this.AddObject(this.mbrLogonButton.Click.AddEventHandler(new mbrLogonButton_Click(), this));

        PlatformPowerStatus.IsPowerSaving();

        TheZenvitecLogo.Visible = true;

        // In quick-setup mode the message and the Options legend switch to QR wording. The options
        // handler later tests that legend to choose the QR path.
        if (TsQRCodeSetup.showQRQuickSetUP)
        {
            var mess = "Welcome to {" + PlatformApplication.AppName + "}. If you have a quick setup QR code please press QR Setup below. Otherwise press Logon below and enter the username, password and company details you have been provided with.";
            this.mbrMessageLabel.setLegend(mess);
            this.mbrOptionsButton.setLegend("QR Setup");

                new Thread(() =>
                {
                    // Polls every two seconds, with no limit, until a company value is stored,
                    // then restores the Options legend, colour and welcome text.
                    while (TsPersistentSettings.Company.Value == "")
                    {
                        Thread.Sleep(2000);
                    }

                    this.mbrOptionsButton.setLegend("Options");
                    this.mbrOptionsButton.ButtonColor = TsDrawingEnums.enmButtonColor.Blue;
                    mbrMessageLabel.setLegend(WELCOME_MESSAGE);
                }).Start();
        }
    }
    #endregion

    #region private methods

    private void flagClick()
    {
        var form = new frmLanguageSetup(this);
        form.showLanguageOptions(this);
    }

    public void ResumeSession(string StoredOdometer, PlatformDateTime StoredLogonTime, string StoredPassword)
    {
        // Pauses the privileged form timer before resuming. Each path through
        // RunSessionResumeAction that starts tracking or opens a menu resumes it afterwards.
        TsSystemTimers.PrivilegedFormTimer.Pause(999999);
        TsLogger.LogGeneralLog("Resuming session");

        this.Hide();

        // The actual resume runs once the next form finishes loading; the wait form shown below
        // covers the gap.
        TsForm.OnFormLoaded.AddEventHandler(this.RunSessionResumeAction);

        TsPleaseWaitForm.Show(null, "");
    }

    private void RunSessionResumeAction()
    {
        // Clears every form-loaded handler first, so this action does not run again on later
        // loads.
        TsForm.OnFormLoaded.ClearEventHandlers();

        var processed = false;
        var DispMess = "";
        var NewVersion = "";
        var Vehicle = "";
        var ChangeOfPassword = false;
        var spcLogmeIn = true;
        var ActivationRequired = false;
        var NewPassword = "";
        string status = TsPersistentSettings.PinLoginValue.Value;
        Gdpr GdprSettings = null;
        var terminalType = false;

        // Logs on again with the stored credentials. The results come back through the ref
        // variables: success, message, new version, vehicle, terminal type, activation and GDPR
        // data.
        TsJobData.LogonAndGet(TsJobData.enmLogonAndGetModes.Resuming, TsPersistentSettings.Server.Value, TsPersistentSettings.Company.Value, TsPersistentSettings.Username.Value, TsPersistentSettings.LogonPassword.Value,
                              ref processed, ref DispMess, ref ChangeOfPassword, ref NewVersion, ref Vehicle, ref terminalType, false, ref spcLogmeIn, ref ActivationRequired, ref NewPassword, ref status, ref GdprSettings);
        // For a terminal-type result with a stored helper username, a second logon runs for the
        // helper. It overwrites the shared ref results, except for change-of-password, which goes
        // to its own flag.
        if (terminalType && !string.IsNullOrEmpty(TsPersistentSettings.HelperUsername.Value))
        {
            var helperChangeOfPassword = false;
            TsJobData.LogonAndGet(TsJobData.enmLogonAndGetModes.Resuming, TsPersistentSettings.Server.Value, TsPersistentSettings.Company.Value, TsPersistentSettings.HelperUsername.Value, TsPersistentSettings.LogonHelperPassword.Value,
                                  ref processed, ref DispMess, ref helperChangeOfPassword, ref NewVersion, ref Vehicle, ref terminalType, true, ref spcLogmeIn, ref ActivationRequired, ref NewPassword, ref status, ref GdprSettings);
        }

        TsPleaseWaitForm.Close();
        if (processed)
        {
            PowerStatus.SetPowerMode(PlatformPowerStatus.enmPowerMode.ZenvitecPowerMode);

            // A non-empty vehicle value returned by the logon replaces the stored Server setting.
            if (!string.IsNullOrEmpty(Vehicle))
            {
                TsPersistentSettings.Server.Value = Vehicle;
            }

            // Updates are considered only when activation is not required and large files can be
            // sent.
            if (!ActivationRequired && TsCommunications.CanSendLargeFiles())
            {
                var updater = new PlatformApplyNewVersion();

                if (!string.IsNullOrEmpty(NewVersion) && updater.IsAvailable())
                {
                    // On iPhone and Windows Phone, only a store message is shown, and the method
                    // returns before tracking starts or a menu opens.
                    if (PlatformDeviceDetails.DeviceIsIPhone())
                    {
                        TsMessageDialog.Display(null, "A new version of Zenvitec is avaliable. Press OK to update via App Store.", "", TsDrawingEnums.enmButtonColor.Gray, "", TsDrawingEnums.enmButtonColor.Gray, TsDrawingEnums.enmSymbol.None, TsDrawingEnums.enmSymbol.None, TsDrawingEnums.enmSymbol.None, "Message", true);
                        return;
                    }
                    else if (PlatformDeviceDetails.DeviceIsWindowsPhone())
                    {
                        TsMessageDialog.Display(null, "A new version of Zenvitec is avaliable. Press OK to update via Store.", "", TsDrawingEnums.enmButtonColor.Gray, "", TsDrawingEnums.enmButtonColor.Gray, TsDrawingEnums.enmSymbol.None, TsDrawingEnums.enmSymbol.None, TsDrawingEnums.enmSymbol.None, "Message", true);
                        return;
                    }
                    else
                    {
                        // NewVersion is expected as "path~size". In an example path
                        // "a/b/5.12A/app.apk", the second-to-last segment "5.12A" loses every "A"
                        // and becomes version 5.12. The size is parsed outside the try block.
                        string[] StringParts = NewVersion.Split('~');
                        string dowloadPath = StringParts[0];
                        Int64 apkSize = Int64.Parse(StringParts[1]);
                        var symphonyVersionUpdated = false;
                        try
                        {
                            string[] StringParts2 = dowloadPath.Split('/');
                            string sNewVersion = StringParts2[StringParts2.Length - 2];
                            if (sNewVersion.Contains("A")) { sNewVersion = sNewVersion.Replace("A", ""); }
                            updater.NewVersionFilePath = dowloadPath;
                            updater.NewVersion = TsUtils.toDouble(sNewVersion);
                        }
                        catch (Exception ex)
                        {
                            TsLogger.LogGeneralLog("Something went wrong with the Update in doLogon. Exception Message = " +
                                                   ex.Message + " \nStack Trace = " + ex.StackTrace);
                            TsCommunications.QueueDiagnosticEmail("Something went wrong with the update in doLogon(). Exception Message = " +
                                                   ex.Message + " \nStack Trace = " + ex.StackTrace);
                        }

                        TsMessageDialog.DisplayOk(null, updater.UserMessage(), "Message", true);

                        TsPleaseWaitForm.Show(null, "");

                        // A background-downloaded package is installed only if the background
                        // result was "true", its path matches this download, and no install has
                        // been tried yet. The tried flag is set before installing, so this route
                        // is attempted at most once per download.
                        if (TsPersistentSettings.BackgroundUpdateResult.Value.ToLower() == "true" && TsPersistentSettings.BackgroundDownloadedVersionPath.Value == dowloadPath
                            && TsPersistentSettings.BackgroundNewVersionInstallTried.Value == "false")
                        {
                            TsBackgroundVersionUpdate.cancel();
                            TsPersistentSettings.BackgroundNewVersionInstallTried.Value = "true";

                            symphonyVersionUpdated = updater.install(dowloadPath);
                        }
                        // If the background install was skipped or failed, any background download
                        // is cancelled and the package is fetched with a progress display.
                        if(!symphonyVersionUpdated)
                        {
                            TsBackgroundVersionUpdate.cancel();
                            updater.Apply(dowloadPath, apkSize, new frmLogon.UpdateDownloadProgressUpdater());
                        }
                    }
                }
            }

            // update the table of ignored exceptions, if the server has new ones available
            new Thread(() =>
            {
                try
                {
                    new TsIgnoredExceptions().Update();
                }
                catch (Exception ex)
                {
                    TsCommunications.QueueDiagnosticEmail(ex);
                }
            }).Start();

            // Time management is initialised in resuming mode once the logon has succeeded.
            TsTimeManagement.Initialise(TsTimeManagement.enmInitialiseOptions.Resuming);

            if (TsJobData.TrackingModuleEnabled())
            {
                // Without location permission, the timer resumes and the method returns without
                // opening any menu.
                if (new TsPermissionsCheck().checkPermission(Plugin.Permissions.Abstractions.Permission.Location, this))
                {
                    // On Android with a runtime other than ART, the instruction screen repeats
                    // until every required setting reports NA. The re-checks pass true.
                    if (PlatformDeviceDetails.DeviceIsAndroid() && PlatformDeviceDetails.getRuntime() != "ART")
                    {
                        TsSetupChecks spc;
                        TsSetupChecks.SettingType type;

                        spc = new TsSetupChecks("com.QuadaBex");
                        PlatformGps.Instance.completeCheckLocationSettings();
                        type = spc.doSetupChecks();

                        while (type != TsSetupChecks.SettingType.NA)
                        {
                            new frmInstruction(null, "Setting Required", type).ShowDialog();
                            type = spc.doSetupChecks(true);
                        }
                    }

                    PlatformGps.Instance.StartReporting();
                }
                else
                {
                    TsSystemTimers.PrivilegedFormTimer.ResumeFromPause();
                    return;
                }
            }

            // A non-blank job number filter opens a job list, the older frmJobList when
            // OldPinLogon is set. Otherwise the main menu opens.
            if (TsPersistentSettings.JobNumberFilter.Value.Trim() != "")
            {
                if (TsStateSettings.OldPinLogon)
                {
                    new frmJobList((TsForm)null, false, (PlatformDateTime)null, false).Show(false);
                }
                else
                {
                    new frmSimpleJobList(null, false).Show(false);
                }
            }
            else
            {
                var frm = new frmMainMenu(null, frmMainMenu.enmMenuTypes.MainMenu);
                frm.Show(false);
            }

            TsSystemTimers.PrivilegedFormTimer.ResumeFromPause();
            // Contacts are cached only when permission is already held; no request is made here.
            if (new TsPermissionsCheck().hasPermission(Plugin.Permissions.Abstractions.Permission.Contacts))
            {
                PlatformContactList.cahceContacts();
            }
        }
        else
        {
            // These failure messages delete the session file and clear the logged-on flag, so the
            // next Logon press opens frmLogon instead of resuming. The first match is
            // case-sensitive; the other two are checked in lower case.
            if (DispMess.IndexOf("you have remained logged on for too long") != -1 ||
                DispMess.ToLower().IndexOf("the user name or company name supplied was invalid") != -1 ||
                DispMess.ToLower().IndexOf("the password supplied was incorrect") != -1)
            {
                new PlatformFile("CtrTsSession.txt", false).Delete();
                TsLogonFlag.LoggedOn = false;
            }

            TsMessageDialog.DisplayInfo(this, DispMess, true);
        }
    }

    /// <summary>
    /// Fires the logon click with the flag set, so the handler sees an auto logon. A call made
    /// while one is running is ignored.
    /// </summary>
    public void PerformAutoLogon()
    {
        if (!mbrAutoLogonInProgress)
        {
            mbrAutoLogonInProgress = true;
            object obj = mbrLogonButton;
            object par = null;
            this.mbrLogonButton.Click.Fire(ref obj, ref par, ref par);
            mbrAutoLogonInProgress = false;
        }
    }

    public void SetDefaultKeyboardType()
    {
        // A stored keyboard type of "2" becomes "0" when lockdown is installed and "1" otherwise;
        // other values are left alone.
        if (TsPersistentSettings.KeyboardType.Value == "2")
        {
            if (PlatformDeviceDetails.LockdownIsInstalled())
            {
                TsPersistentSettings.KeyboardType.Value = "0";
            }
            else
            {
                TsPersistentSettings.KeyboardType.Value = "1";
            }
        }
    }

    #endregion

    #region class mbrLogonButton_Click

    private class mbrLogonButton_Click : TsEvent.EventHandler
    {
        public override void EventFired(ref object SenderObject, ref object xObject, ref object yObject)
        {
            var Form = (frmTop)this.ParentObject;
            Form.Hide();
            TsSetupChecks spc;
            TsSetupChecks.SettingType type;
            // On Android with a runtime other than ART, the instruction screen repeats until the
            // setup checks report NA. Location settings are checked only when tracking is enabled.
            if (PlatformDeviceDetails.DeviceIsAndroid() && PlatformDeviceDetails.getRuntime() != "ART")
            {
                spc = new TsSetupChecks("com.QuadaBex");
                if (TsJobData.TrackingModuleEnabled())
                {
                    PlatformGps.Instance.completeCheckLocationSettings();
                }
                type = spc.doSetupChecks();

                while (type != TsSetupChecks.SettingType.NA)
                {
                    new frmInstruction(Form, "Setting Required", type).ShowDialog();
                    type = spc.doSetupChecks();
                }
            }

            var SessionFile = new PlatformFile("CtrTsSession.txt", false);

            // A session is resumed only if the session file exists, the logged-on flag is set, a
            // full name is stored or the vehicle is a DLS vehicle, and a logon timestamp is
            // stored. Any other case falls through to frmLogon.
            if (SessionFile.Exists() && TsLogonFlag.LoggedOn)
            {
                if (!string.IsNullOrEmpty(TsPersistentSettings.LogonFullName.Value) || TsCommunications.isDLSVehicle())
                {
                    if (!string.IsNullOrEmpty(TsPersistentSettings.LogonTimestamp.Value))
                    {
                        Form.ResumeSession(TsPersistentSettings.LogonOdometer.Value, new PlatformDateTime(TsPersistentSettings.LogonTimestamp.Value),
                                           TsPersistentSettings.LogonPassword.Value);
                        return;
                    }
                }
            }

            var AutoLogon = (Form == null) ? false : Form.mbrAutoLogonInProgress;
            new frmLogon(Form, false, AutoLogon).Show(false);
        }
    }

    #endregion

    #region class mbrOptionsButton_Click

    private class mbrOptionsButton_Click : TsEvent.EventHandler
    {
        public override void EventFired(ref object SenderObject, ref object xObject, ref object yObject)
        {
            var theParent = (frmTop)this.ParentObject;
            // QR mode is detected from the legend text. Without camera permission, the handler
            // stops.
            if (theParent.mbrOptionsButton.getLegend(false).Contains("QR"))
            {
                if (!new TsPermissionsCheck().checkPermission(Plugin.Permissions.Abstractions.Permission.Camera, theParent, "The QR scanner requires it to work"))
                {
                    return;
                }
                // Scanning runs on a background thread. On success, a throwaway button wired to
                // the logon handler is fired with this form as parent. This reuses the normal
                // logon path, with the auto-logon flag still false.
                new Thread(() =>
                {
                    if (TsQRCodeSetup.processSetupQRCode(theParent))
                    {
                        var button = new TsButton("dummy", "QR setup auto", false, TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None);
                        button.Click.AddEventHandler(new mbrLogonButton_Click(), theParent);
                        var blank = new object();
                        button.Click.Fire(ref blank, ref blank, ref blank);
                    }
                }).Start();
            }
            else
            {
                // Outside QR mode, Options opens the pre-logon menu.
                var frm = new frmMainMenu(theParent, frmMainMenu.enmMenuTypes.PreLogon);
                frm.Show(false);
            }
        }
    }

    #endregion
}
