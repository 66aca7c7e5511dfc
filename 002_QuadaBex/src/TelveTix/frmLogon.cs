/*
 * Shows the logon panel and runs the whole logon sequence. The constructor builds a normal or
 * helper layout, loads GDPR acceptance records and wires the button handlers. It can also start an
 * automatic PIN or password logon on a background thread. The logon, QR and PIN buttons all end in
 * doLogon, which authenticates through TsJobData.LogonAndGet, enforces lockdown, can open a nested
 * helper-mode frmLogon, and applies app or lockdown updates. It then asks for permissions and
 * consent, runs regulation checks, opens the next screen and queues a logon report. Persistent
 * settings carry values between the entry buttons and doLogon, and two static helpers refresh
 * locally stored blocklists from a server.
 */
using System;
using TsPlatform;

namespace TelveTix {
    /// <summary>
    /// Runs in two modes. Normal logon ends by opening the work screens. Helper logon is shown
    /// modally from another instance's doLogon and only reports a dialog result back to it.
    /// </summary>
    public class frmLogon : TsPanelForm {
        /// <summary>
        /// Set by the constructor. doLogon reads it through the parent form to pick the helper
        /// username setting and to stop after authentication. The Back button uses it to return a
        /// Back result instead of closing.
        /// </summary>
        public bool mbrHelperLogonMode;
        TsLabel mbrTopLabel = new TsLabel("mbrTopLabel", "Logon", 10, 10, 220, 40, true, 10, 12, TsLabel.enmGravity.Default, false, true);
        public TsEntryButton mbrUsernameEntryButton = new TsEntryButton("mbrUsernameEntryButton", 10, 60, 220, 60, TsPersistentSettings.Username);
        /// <summary>
        /// Uses a numeric keyboard. The constructor prefills it from LogonPassword or
        /// LogonHelperPassword, depending on the mode.
        /// </summary>
        public TsEntryButton mbrPasswordEntryButton = new TsEntryButton("mbrPasswordEntryButton", 10, 125, 220, 60, "Password", "", TsPersistentSetting.enmKeyBoardOption.Numeric);
        TsEntryButton mbrCompanyButton = new TsEntryButton("mbrCompanyButton", 10, 190, 220, 60, TsPersistentSettings.Company);
        TsButton mbrQRLogonButton = new TsButton("mbrQRLogonButton", "QR Logon", true, TsDrawingEnums.enmButtonColor.Amber, TsDrawingEnums.enmSymbol.None);
        TsButton mbrPinLogonButton = new TsButton("mbrPinLogonButton", "PIN Logon", true, TsDrawingEnums.enmButtonColor.Amber, TsDrawingEnums.enmSymbol.None);
        TsButton mbrCancelButton = new TsButton("mbrCancelButton", 10, 270, 105, 40, TsDrawingEnums.enmButtonColor.Gray, "Back", TsDrawingEnums.enmSymbol.Up, true);
        TsButton mbrLogonButton = new TsButton("mbrLogonButton", 125, 270, 105, 40, TsDrawingEnums.enmButtonColor.Green, "Logon", TsDrawingEnums.enmSymbol.None, true);
        /// <summary>
        /// When true, the constructor starts a delayed logon thread, and mbrLogonButton_Click keeps
        /// JobNumberFilter instead of clearing it.
        /// </summary>
        bool mbrAutoLogon;
        /// <summary>
        /// Passed by ref into LogonAndGet, then read near the end of doLogon for a consent message
        /// and the user's acceptance timestamp.
        /// </summary>
        private Gdpr mbrGdpr;

        /// <summary>
        /// HelperLogonMode swaps the username entry for one bound to HelperUsername and prefills
        /// the helper password. autoLogon starts a logon with no user input. The base is created
        /// with backout disabled, so the Back button is the way out.
        /// </summary>
        public frmLogon(TsForm ParentForm, bool HelperLogonMode=false,bool autoLogon=false)
            : base(ParentForm, "Zenvitec Logon",TsPanel.enmBackoutOptions.DisableBackout,true) {

            mbrHelperLogonMode = HelperLogonMode;
            mbrAutoLogon = autoLogon;

            // In normal mode the shared username entry goes on the panel, and its handler may
            // expand a shortcut username.
            if(!HelperLogonMode) {
                mbrTopLabel.setLegend("Logon");
                this.Panel.AddObject(this.mbrUsernameEntryButton);
                this.mbrUsernameEntryButton.ValueChanged.AddEventHandler( mbrUsernameEntryButton_ValueChanged);

                mbrPasswordEntryButton.Value = TsPersistentSettings.LogonPassword.Value;
            } else {
                mbrTopLabel.setLegend("Helper Logon");
                // The helper entry is a local object bound to HelperUsername, so no other member
                // reads it. Its handler only fills in a default server.
                TsEntryButton helperEntryButton = new TsEntryButton("helper",10,60,220,60,TsPersistentSettings.HelperUsername,false,true);
                helperEntryButton.ValueChanged.AddEventHandler( mbrHelperUsernameEntryButton_ValueChanged);
                this.Panel.AddObject(helperEntryButton);
                mbrPasswordEntryButton.Value = TsPersistentSettings.LogonHelperPassword.Value;
            }
            // The directory is created when absent so that GetFiles has something to read. Gdpr is
            // built from the file paths if there are any, otherwise empty. Failures are emailed as
            // diagnostics and do not stop the form from being built.
            try {
                PlatformDirectory gdprDirectory = new PlatformDirectory("Gdpr Accepted", TsDirectory.DirectoryFlag.NONE, false);
                gdprDirectory.CreateIfNotExists();
                string[] filepaths = gdprDirectory.GetFiles();
                if(filepaths.Length != 0) {
                    mbrGdpr = new Gdpr(filepaths);
                } else {
                     mbrGdpr = new Gdpr();
                }
            } catch (Exception e) {
                TsCommunications.QueueDiagnosticEmail(e, "Gdpr Error in frmLogon()");
            }
           

            // Stays hidden until CheckLogonButton finds the required values.
            this.mbrLogonButton.Visible = false;
            // The title and the two bottom buttons sit on the form itself, while the entry fields
            // and logon-mode buttons go into the inner Panel.
            this.AddObjects(new TsObject[]{
                this.mbrTopLabel,this.mbrLogonButton,this.mbrCancelButton
            });

            this.Panel.AddObject(this.mbrPasswordEntryButton);

            // The company entry is only offered when the package name matches, compared
            // case-insensitively by uppercasing both sides. Other packages use whatever company is
            // already stored in settings.
            if(PlatformApplication.PackageName.ToUpper() == "com.QuadaBex".ToUpper()) {
                this.Panel.AddObject(this.mbrCompanyButton);
            }
            
            this.Panel.AddObjects(new TsObject[]{this.mbrQRLogonButton,this.mbrPinLogonButton });

            // Computed once from the prefilled values before the change handlers are attached.
            CheckLogonButton();
            this.mbrLogonButton.Click.AddEventHandler( mbrLogonButton_Click);
            this.mbrCancelButton.Click.AddEventHandler( mbrCancelButton_Click);
            this.mbrQRLogonButton.Click.AddEventHandler(mbrQRLogonButton_Click);
            this.mbrPinLogonButton.Click.AddEventHandler(mbrPinLogonButton_Click);
            // A company change normalises the name and clears cached company data before
            // rechecking the logon button.
            this.mbrCompanyButton.ValueChanged.AddEventHandler(mbrCompanyButton_ValueChanged); ;
            this.mbrPasswordEntryButton.ValueChanged.AddEventHandler(CheckLogonButton);


            // The thread waits 150 ms and then logs on. If a PIN is stored, it boxes true so
            // mbrPinLogonButton_Click uses that PIN without prompting. Otherwise it takes the
            // password path with the prefilled password.
            if(mbrAutoLogon) {
                new System.Threading.Thread(new System.Threading.ThreadStart(delegate {
                    System.Threading.Thread.Sleep(150);
                    if(!string.IsNullOrWhiteSpace(TsPersistentSettings.PinLoginValue.Value)) {
                        object autoRef = mbrAutoLogon;
                        mbrPinLogonButton_Click(ref autoRef);
                    } else {
                        mbrLogonButton_Click();
                    }
                })).Start();
            }

        }

        /// <summary>
        /// Does nothing when no PIN is stored. Otherwise it runs the PIN logon at once on a new
        /// thread, passing true so the stored PIN is used instead of a keyboard prompt.
        /// </summary>
        public void performAutoPinLogon() {
            if(!string.IsNullOrWhiteSpace(TsPersistentSettings.PinLoginValue.Value)) {
                new System.Threading.Thread(new System.Threading.ThreadStart(delegate {
                    object autoRef = true;
                    mbrPinLogonButton_Click(ref autoRef);
                })).Start();
            }
        }
        /// <summary>
        /// In helper mode this sets Back, which the outer doLogon receives from ShowDialog; it then
        /// deletes the session marker and abandons the logon. In normal mode the form just closes.
        /// </summary>
        void mbrCancelButton_Click() {
            if(mbrHelperLogonMode) {
                mbrDialogResult = enmDialogResults.Back;
                return;
            }
            this.Close();
        }

        /// <summary>
        /// Shows the logon button only while the company and password entries hold text. It runs
        /// again after password changes, company changes and the shortcut-username expansion.
        /// </summary>
        void CheckLogonButton() {
            this.mbrLogonButton.Visible = !string.IsNullOrEmpty(this.mbrCompanyButton.Value)
                && !string.IsNullOrEmpty(this.mbrPasswordEntryButton.Value) &&
                !string.IsNullOrEmpty(this.mbrCompanyButton.Value);
        }


        /// <summary>
        /// Needs camera permission and returns silently if it is refused. Otherwise the QR setup
        /// runs off the UI thread. On success, TsQRCodeSetup.isQrPin picks a PIN logon with the
        /// stored PIN and an empty password, or a password logon with the stored password, and the
        /// result goes into mbrDialogResult.
        /// </summary>
        void mbrQRLogonButton_Click() {
            TsPermissionsCheck tsPermissionsCheck = new TsPermissionsCheck();
            if(!tsPermissionsCheck.checkPermission(Plugin.Permissions.Abstractions.Permission.Camera,this,"The QR scanner requires it to work")) {
                return;
            }
            new System.Threading.Thread(new System.Threading.ThreadStart(delegate {

                if(TsQRCodeSetup.processSetupQRCode(this)) {
                    if(TsQRCodeSetup.isQrPin) {
                        doLogon(this,"",ref mbrDialogResult,TsPersistentSettings.PinLoginValue.Value);
                    } else {
                        doLogon(this,TsPersistentSettings.LogonPassword.Value,ref mbrDialogResult);
                    }
                }

            })).Start();
        }

        /// <summary>
        /// Only a boxed true counts as an automatic logon; any other argument, including one passed
        /// by a click, is treated as manual.
        /// </summary>
        void mbrPinLogonButton_Click(ref object autoLogon) {
            bool isAutoLogon = (autoLogon is bool) ? (bool)autoLogon : false;
            // A PIN logon skips the company check in doLogon, so the stored company must already
            // be set here.
            if(string.IsNullOrWhiteSpace(TsPersistentSettings.Company.Value)) {
                TsMessageDialog.DisplayOk(this,"Please enter a company name before using the Pin logon feature","Message",true);
                return;
            }
            else {
                string pin = "";
                // The stored PIN is used only for automatic logons. Manual presses always prompt
                // on the keyboard, even when a PIN is stored.
                if(!string.IsNullOrWhiteSpace(TsPersistentSettings.PinLoginValue.Value) & isAutoLogon) {
                    pin = TsPersistentSettings.PinLoginValue.Value;
                } else {
                    pin = TsKeyboardDialog.Display(null,"","Pin",TsPersistentSetting.enmKeyBoardOption.AlphaNumeric,false,true,TsPersistentSetting.enmKeyBoardOption.None,false,true);
                }
                
                // A blank or cancelled entry skips the logon and redisplays the form.
                if(!string.IsNullOrWhiteSpace(pin)) {
                    doPinLogon(this,pin);
                } else {
                    Show(false);
                }
            }
            return;
        }

        /// <summary>
        /// A manual logon clears JobNumberFilter, which doLogon reads at the end to choose between
        /// a job list and the main menu. An automatic logon keeps the stored filter.
        /// </summary>
        void mbrLogonButton_Click() {
            if(!mbrAutoLogon) {
                TsPersistentSettings.JobNumberFilter.Value = "";
            }
            doLogon(this,mbrPasswordEntryButton.Value,ref mbrDialogResult);
        }


        /// <summary>
        /// Writes the outcome into this form's mbrDialogResult, even when theParent is another
        /// form.
        /// </summary>
        public void doPinLogon(TsForm theParent,string pin) {
            doLogon(theParent,"",ref mbrDialogResult,pin);
        }

        /// <summary>
        /// Runs the full logon and hides theParent first. A non-blank pin skips the company and
        /// username checks and is passed with an empty password. dialogeRequest is set to OK only
        /// in helper mode. Every abort path closes the please-wait form before showing its message.
        /// Some later steps can return with the parent still hidden, for example after a permission
        /// refusal.
        /// </summary>
        public void doLogon(TsForm theParent,string password,ref int dialogeRequest,string pin = "") {
            bool simpleLogon = false;

            theParent.Hide();

            if(!string.IsNullOrWhiteSpace(pin)) {
                // For PIN logons the please-wait text shows the translated label followed by the
                // PIN.
                TsPleaseWaitForm.Show(null,TsTranslation.translate("PIN Logon",true) + ": " + pin);
            } else {
                TsPleaseWaitForm.Show(null,"");
            }

            // Uses exact type equality, so a helper logon is only detected when theParent is a
            // frmLogon, not a subclass, and that form is in helper mode.
            bool mbrHelperLogin = (theParent.GetType() == typeof(frmLogon)) && ((frmLogon)theParent).mbrHelperLogonMode;

            string theCompany = TsPersistentSettings.Company.Value;
            string server =  TsPersistentSettings.Server.Value;
            string user   =  (mbrHelperLogin) ? TsPersistentSettings.HelperUsername.Value  : TsPersistentSettings.Username.Value;

            // Checked only for password logons. Each failure closes the wait form, shows a message
            // and stops.
            if(string.IsNullOrWhiteSpace(pin)) {
                if(string.IsNullOrEmpty(theCompany)) {
                    TsPleaseWaitForm.Close();
                    TsMessageDialog.DisplayInfo(theParent,"Please enter Company Name",true);
                    return;
                }
                if(string.IsNullOrEmpty(user)) {
                    TsPleaseWaitForm.Close();
                    TsMessageDialog.DisplayInfo(theParent,"Please enter Username",true);
                    return;
                }
                if(string.IsNullOrEmpty(theCompany) ) {
                    TsPleaseWaitForm.Close();
                    TsMessageDialog.DisplayInfo(theParent,"Please enter a Company name",true);
                    return;
                }
            }
            // An empty detection result leaves the network and voicemail settings untouched.
            // Otherwise the network is stored. If lockdown is installed and phone permission is
            // already held (checked without a prompt), the voicemail number is read from the
            // device or, failing that, derived from the network.
            string networkDetected = new PlatformDeviceDetails().getDetectedNetwork();
            if(!string.IsNullOrEmpty(networkDetected)) {
                TsPersistentSettings.Network.Value = networkDetected;
                if(PlatformDeviceDetails.LockdownIsInstalled() && new TsPermissionsCheck().checkPermissionWithoutMessage(Plugin.Permissions.Abstractions.Permission.Phone)) {
                    string foundVMN = new PlatformDeviceDetails().getDetectedVoicemailNumber();
                    if(foundVMN != null && !string.IsNullOrEmpty(foundVMN)) {
                        TsPersistentSettings.VoicemailNumber.Value = foundVMN;
                    } else {
                        TsConnectionManagement.SetVoicemailNumber(TsPersistentSettings.Network.Value);
                    }
                }
            }


            // Disables all vehicle checks for simple logon
            if(TsPersistentSettings.SimpleLogon.Value == "Yes") {
                // Forces LogonOdometer to "0", and simpleLogon later suppresses the defect check.
                simpleLogon = true;
                TsPersistentSettings.LogonOdometer.Value = "0";
            }


            // These are outputs of LogonAndGet; the defaults shown stay in force if the call
            // leaves them unchanged.
            bool mbrShowDefectCheckOnLogon = false;
            bool mbrShowBasicDetailsOnLogon = true;
            string mbrNewVersion = "";
            string mbrLockdownUpdate = "";
            string mbrLogonMessage = "";
            bool mbrHelperLogonRequired = false;
            bool mbrAccountZeroedOut = false;
            bool mbrNoUpdateRequired = false;
            string ntpServer = "";

            // Authenticates against the stored server. pin and mbrGdpr go by ref, and the outputs
            // drive every later step in this method.
            TsJobData.LogonAndGet(TsJobData.enmLogonAndGetModes.NotResuming,server,theCompany,user,password,ref mbrAccountZeroedOut,ref mbrLogonMessage,ref mbrShowDefectCheckOnLogon,
            ref mbrNewVersion,ref ntpServer,ref mbrHelperLogonRequired,mbrHelperLogin,ref mbrShowBasicDetailsOnLogon,ref mbrNoUpdateRequired,ref mbrLockdownUpdate,ref pin,ref mbrGdpr);
            // Logon continues only when mbrAccountZeroedOut comes back true. Otherwise the
            // server's message is shown and the method stops before any session marker exists.
            if(!mbrAccountZeroedOut) {
                TsPleaseWaitForm.Close();
                TsMessageDialog.DisplayOk(theParent,mbrLogonMessage,"Message",true);
                return;
            }
            // Creates an empty session marker. The lockdown and helper failure paths below delete
            // it again before returning.
            new PlatformFile("CtrTsSession.txt",false).CreateTextFileAndOpenForWrite().Close();

            // Either simple logon or the state setting turns off the logon defect check.
            if(simpleLogon | TsStateSettings.SkipLogonVehicleChecks) {
                mbrShowDefectCheckOnLogon = false;
            }
            // Android devices also get a first-logon marker file at the root path.
            if(PlatformDeviceDetails.DeviceIsAndroid()) {
                PlatformFile firstLogonFile = new PlatformFile("/CtrFirstLogon.txt",false);
                firstLogonFile.CreateTextFileAndOpenForWrite().Close();
            }
            // Privileged users get the resilient lock timer disabled and skip the lockdown
            // requirement. Everyone else gets the timer enabled and must have lockdown installed
            // and set as the home screen; otherwise the session marker is deleted and logon
            // aborts.
            if(TsCommunications.IsPrivilegedUser()) {
                PlatformDeviceLockdown.DisableResilientLockTimer();
            }else {
                PlatformFile sessionFile = new PlatformFile("CtrTsSession.txt",false);
                    PlatformDeviceLockdown.EnableResilientLockTimer();

                    if(!PlatformDeviceDetails.LockdownIsInstalled()) {
                        TsPleaseWaitForm.Close();
                        TsMessageDialog.DisplayInfo(theParent,"Logon failed. Please install and activate lockdown and retry.",true);
                    sessionFile.Delete();
                        return;
                    }
                    if(!PlatformDeviceDetails.LockdownIsHomeScreen()) {
                        TsPleaseWaitForm.Close();
                        TsMessageDialog.DisplayInfo(theParent,"Logon failed. Please activate lockdown and retry.",true);
                    sessionFile.Delete();

                        return;
                    }

            }



            // When the server requires a helper and this is not already a helper logon, a
            // helper-mode frmLogon is shown modally. Its own doLogon sets OK on success. Only a
            // Back result cancels: the session marker is deleted and the parent is shown again.
            // Any other result lets logon continue.
            if(mbrHelperLogonRequired && !mbrHelperLogin) {
                frmLogon tsForm = new frmLogon(null,true);
                TsPleaseWaitForm.Close();
                int helperModeResult = tsForm.ShowDialog(false);
                if(helperModeResult == TsForm.enmDialogResults.Back) {
                    PlatformFile sessionFile = new PlatformFile("CtrTsSession.txt",false);
                    sessionFile.Delete();
                    theParent.Show(false);
                    return;
                }
            }
            TsPleaseWaitForm.Close();


            // A helper logon stops after authentication with an OK result. Everything after this
            // point is done only by the outer logon.
            if(mbrHelperLogin) {
                dialogeRequest = TsForm.enmDialogResults.OK;
                return;
            }


            //Store the logon timestamp
            TsPersistentSettings.LogonTimestamp.Value = PlatformDateTime.Now().TicksAsString();

            // A non-empty ntpServer from LogonAndGet replaces the stored Server setting.
            if(!string.IsNullOrEmpty(ntpServer))
                TsPersistentSettings.Server.Value = ntpServer;


            // The whole update block is skipped when LogonAndGet reports that no update is needed.
            // An applicable app update always returns from doLogon, so the lockdown update and the
            // rest of the logon do not run in that case.
            if(!mbrNoUpdateRequired) {
                // App Update
                PlatformApplyNewVersion update = new PlatformApplyNewVersion();

                if(!string.IsNullOrEmpty(mbrNewVersion) && update.IsAvailable()) {

                    // On iPhone and Windows Phone, the update only opens the platform store and
                    // logon stops there.
                    if(PlatformDeviceDetails.DeviceIsIPhone()) {
                        TsMessageDialog.DisplayOk(theParent,"A new version of Zenvitec is avaliable. Press OK to update via App Store.","Message",true);
                        update.LaunchStore("http://itunes.apple.com/gb/app/Zenvitec/id<APP_STORE_ID>?mt=8");
                        return;
                    }

                    if(PlatformDeviceDetails.DeviceIsWindowsPhone()) {
                        TsMessageDialog.DisplayOk(theParent,"A new version of Zenvitec is avaliable. Press OK to update via Store.","Message",true);
                        update.LaunchStore("http://www.windowsphone.com/en-gb/store/app/quadabex/<STORE_APP_ID>");
                        return;
                    }

                    // mbrNewVersion holds "path~size". For example, "a/b/123A/app.apk~5000" gives
                    // the download "a/b/123A/app.apk" and totalBytes 5000. The second-to-last path
                    // segment "123A" becomes "123", which becomes NewVersion 123.0.
                    string[] strParts = mbrNewVersion.Split('~');
                    string download = strParts[0];
                    long totalBytes = long.Parse(strParts[1]);
                    // download is file path here
                    bool installSuccessful = false;

                    // Errors while parsing the version are logged and emailed, and the update
                    // still carries on to the user message and the install.
                    try {
                        // File separation of different path types
                        string[] splitArray = download.Split('/');
                        string versionCode = splitArray[splitArray.Length-2];
                        if(versionCode.Contains("A")) {
                            versionCode = versionCode.Replace("A","");
                        }

                        // add download version path
                        update.NewVersionFilePath = download;

                        update.NewVersion = TsUtils.toDouble(versionCode);
                    } catch (Exception exc) {
                        TsLogger.LogGeneralLog("Something went wrong with the Update in doLogon. Exception Message = " + exc.Message +" \nStack Trace = "+exc.StackTrace);
                        TsCommunications.QueueDiagnosticEmail(exc,"Extra Notes, Check the code the filePath = " +download + ". Something went wrong with the update in doLogon(). Exception Message = " +exc.Message +" \nStack Trace = "+exc.StackTrace);
                    }


                    // The update object's message is shown before any install or download starts.
                    TsMessageDialog.DisplayOk(null,update.UserMessage(),"Message",true);

                    TsPleaseWaitForm.Show(theParent,"");


                    // A background download is reused once. This needs a background result of
                    // "true" (case-insensitive), the same path, and no earlier attempt. The tried
                    // flag is set before install, so a failed or interrupted install is not
                    // retried from the background file.
                    if(TsPersistentSettings.BackgroundUpdateResult.Value.ToLower() == "true" && TsPersistentSettings.BackgroundDownloadedVersionPath.Value == download && TsPersistentSettings.BackgroundNewVersionInstallTried.Value == "false") {
                        TsBackgroundVersionUpdate.cancel();
                        TsPersistentSettings.BackgroundNewVersionInstallTried.Value = "true";
                        installSuccessful = update.install(download);
                    }

                    // If the background install was not tried or returned false, the background
                    // updater is cancelled and the update is downloaded and applied, with progress
                    // reported through UpdateDownloadProgressUpdater.
                    if(!installSuccessful) {
                        TsBackgroundVersionUpdate.cancel();
                        update.Apply(download,totalBytes,new UpdateDownloadProgressUpdater(),true);
                    }

                    // After an app update the logon is not completed.
                    TsPleaseWaitForm.Close();
                    return;
                }


                // Lockdown Update
                if(mbrLockdownUpdate.Trim() != "" && PlatformDeviceDetails.DeviceIsAndroid() && NorreLio.LockEnforcer.LockdownIsHomeScreen()) {
                    // The lockdown update uses the same "path~size" format. It is downloaded first
                    // and, only if the download succeeds, installed. Any failure, including
                    // parsing, is emailed as a diagnostic and logon continues.
                    try {
                        string[] strParts = mbrLockdownUpdate.Split('~');
                        string download = strParts[0];
                        long totalBytes = long.Parse(mbrLockdownUpdate.Split('~')[1]);

                        PlatformApplyNewVersion updatePlatform = new PlatformApplyNewVersion();
                        string localFile = "";


                        if(updatePlatform.download(download,new UpdateDownloadProgressUpdater(),ref localFile)) {
                            string previousVersion = PlatformApplication.GetApplicationVersion("com.NorreLio");
                            int installAttempts = 0;
                            // The post-increment compares 0, 1 and 2 against 3, so there are at
                            // most three install attempts. Each one waits 3 s and stops early once
                            // the reported version of the lockdown package is non-null and differs
                            // from the version before. Exceptions are swallowed so the next
                            // attempt still runs.
                            while(installAttempts++ < 3) {
                                try {
                                    updatePlatform.install(localFile);
                                    System.Threading.Thread.Sleep(3000);
                                    string latestversion = PlatformApplication.GetApplicationVersion("com.NorreLio");
                                    if(latestversion != null && previousVersion != latestversion) {
                                        break;
                                    }
                                } catch {
                                }
                            }
                        }
                    } catch (Exception e) {
                        TsCommunications.QueueDiagnosticEmail(new PlatformException(e, "Error updating lockdown (frmlogon)"));
                    }
                }
            }




            TsStorageMaintenance.PerformMaintenance();

            // The marker file makes the user-key message update one-time. It is only written after
            // a successful update, so a failure is retried at the next logon.
            PlatformFile markersFile = new PlatformFile("CtrMsgsHaveBeenUpdatedWithUserKey.txt",false);

            if(!markersFile.Exists()) {

                bool success = TsMessaging.UpdateAllMessagesWithUserKey(TsCommunications.UserKey());

                TsLogger.LogGeneralLog(string.Format("Attempted to Update Messages with Userkey. Success : {0}",success));
                if(success) {
                    markersFile.CreateTextFileAndOpenForWrite();
                    markersFile.Close();
                }
            }

            // On Android, non-privileged users get both blocklists refreshed on a background
            // thread, so logon does not wait for the network.
            if(PlatformDeviceDetails.DeviceIsAndroid() && (!TsCommunications.IsPrivilegedUser())) {
                new System.Threading.Thread(new System.Threading.ThreadStart(UpdateUnauthorisedProcessesList)).Start();
            }

            // The ignored-exceptions list is refreshed after a 5 s delay on its own thread, and
            // failures are emailed.
            new System.Threading.Thread(new System.Threading.ThreadStart(delegate {
                System.Threading.Thread.Sleep(5000);
                try {
                    TsIgnoredExceptions ignored = new TsIgnoredExceptions();
                    ignored.Update();
                } catch (System.Exception e) {
                    TsCommunications.QueueDiagnosticEmail(new PlatformException(e, ""));
                }
            })).Start();


            // On Android with lockdown installed and StoragePermissionQuadaBex false, storage
            // permission is requested. Refusal ends the method after the session marker and logon
            // timestamp are already stored. When granted, a marker file is created if it is
            // missing.
            if(PlatformDeviceDetails.LockdownIsInstalled() && PlatformDeviceDetails.DeviceIsAndroid()) {
                if (!NorreLio.LockdownOverlayService.StoragePermissionQuadaBex)
                {
                    TsPermissionsCheck permissionsCheck = new TsPermissionsCheck();
                    if (!permissionsCheck.checkPermission(Plugin.Permissions.Abstractions.Permission.Storage, theParent, "Storage Permission Require for Lockdown"))
                    {
                        return;
                    }
                    PlatformFile permissionMarkerFile = new PlatformFile("/Storage Card/Lockdown/CtrStoragePermissionMobile.txt", true);
                    if (!permissionMarkerFile.Exists())
                    {
                        permissionMarkerFile.CreateTextFileAndOpenForWrite().Close();
                    }
                }
            }


            // With tracking enabled, location permission is required, and refusal ends the logon
            // here.
            if(TsJobData.TrackingModuleEnabled()) {
                TsPermissionsCheck locationPermissionCheck = new TsPermissionsCheck();
                if(!locationPermissionCheck.checkPermission(Plugin.Permissions.Abstractions.Permission.Location,theParent,"")) {
                    return;
                }
            }


            // Only on Android runtimes other than "ART". A frmInstruction is shown for each
            // required setting until doSetupChecks returns NA. The first check passes false and
            // the repeats pass true. There is no other way out of the loop.
            if(PlatformDeviceDetails.DeviceIsAndroid() && PlatformDeviceDetails.getRuntime() != "ART") {

                TsSetupChecks setupChecks = new TsSetupChecks("com.QuadaBex");
                if(TsJobData.TrackingModuleEnabled()) {
                    PlatformGps.Instance.completeCheckLocationSettings();
                }
                TsSetupChecks.SettingType setting = setupChecks.doSetupChecks(false);
                while(setting != TsSetupChecks.SettingType.NA) {
                    TsForm settingsForm = new frmInstruction(theParent,"Setting Required",setting);
                    settingsForm.ShowDialog(false);
                    setting = setupChecks.doSetupChecks(true);
                }
            }

            // Tracking starts GPS reporting and records the logon time. The logoff timestamp is
            // cleared in every case.
            if(TsJobData.TrackingModuleEnabled()) {
                PlatformGps.Instance.StartReporting();
                TsContinuousTracking.StoreContinuousTrackingLogonTimestamp(DateTime.Now);
            }
            TsContinuousTracking.DeleteLogoffTimestamp();

            // Keeps the marker in step with LogonToAccessContactsEnabled: it is created when the
            // feature is enabled and the file is missing, and deleted when the feature is disabled
            // and the file is present.
            PlatformFile contactsMarkerFile = new PlatformFile(@"\Storage Card\CtrLogonToAccessContacts.txt",false);

            if(TsCommunications.LogonToAccessContactsEnabled() && !contactsMarkerFile.Exists()) {
                contactsMarkerFile.CreateTextFileAndOpenForWrite().Close();
            } else if (!TsCommunications.LogonToAccessContactsEnabled() && contactsMarkerFile.Exists()) {
                contactsMarkerFile.Delete();
            }

            new System.Threading.Thread(new System.Threading.ThreadStart(PlatformContactList.initContacts)).Start();

            PlatformPowerStatus.WhitelistZenvitecFromBatteryOptimiser(this);

            bool enabledSms = false;
            // EnableSMS reports through the ref flag whether it turned SMS on. If so, logs are
            // committed, the user confirms, and a soft reset is requested.
            PlatformPhone.EnableSMS(ref enabledSms);
            if (enabledSms)
            {
                TsLogger.CommitLogs();
                theParent.Hide();
                TsMessageDialog.DisplayOk(null, "SMS enabled. Press OK to soft reset.", "Message", true);
                new PlatformPowerStatus().SoftReset();
            }

            TsTimeManagement.Initialise(TsTimeManagement.enmInitialiseOptions.NewLogon);

            // An existing but empty defect category file turns off the logon defect check.
            if(TsDefectCategories.getCategory(TsPersistentSettings.DefectCheckType.Value).FileExists() && !TsDefectCategories.getCategory(TsPersistentSettings.DefectCheckType.Value).FileHasContent()) {
                mbrShowDefectCheckOnLogon = false;
            }

            theParent.Hide();

            // Specific GhostMode values overwrite LogonOdometer with a fixed value, which later
            // goes into the logon report.
            if(TsPersistentSettings.GhostMode.Value == "23" || TsPersistentSettings.GhostMode.Value == "24") {
                TsPersistentSettings.LogonOdometer.Value = "23";
            } else if (TsPersistentSettings.GhostMode.Value == "25") {
                TsPersistentSettings.LogonOdometer.Value = "25";
            }

            // A non-blank consent message must be accepted. Declining ends the logon with no
            // report. Accepting records a timestamp for the user.
            if(!string.IsNullOrWhiteSpace(mbrGdpr.Message)) {
                bool denied = !TsMessageDialog.DisplayConfirm(this,mbrGdpr.Message,"Accept",TsDrawingEnums.enmButtonColor.Green,TsDrawingEnums.enmSymbol.None,true);
                if(denied)
                    return;
                mbrGdpr.updateTimestamp(user,DateTime.Now);
            }

            // -1 means no new acceptance during this logon. Otherwise the ticks are passed on to
            // the defect check or the logon report, and the flag is reset so they are passed only
            // once.
            long regulationTimestamp = -1;
            if(mbrGdpr.timestampUpdated) {
                regulationTimestamp = mbrGdpr.lastTimestamp(user).Ticks;
                mbrGdpr.timestampUpdated = false;
            }

            bool skipNextCheck = false;


            var regulationChecks = TsStateSettings.RequiredRegulationChecks;

            // A list that is empty or starts with a blank entry goes straight on. Otherwise each
            // check opens a frmCheckList. Back closes it and ends the logon. skipNextCheck is set
            // only when the re-read first entry is blank after a check. If it never is, no further
            // screen is opened here.
            if(regulationChecks.Length != 0 && !string.IsNullOrWhiteSpace(regulationChecks[0])) {
                foreach(string check in regulationChecks) {
                    var cl = new frmCheckList(this,CheckTypes.Regulation,new TsCommunications.DefectStruct[0],"","",check,null);
                    if(string.IsNullOrWhiteSpace(TsStateSettings.RequiredRegulationChecks[0]))
                        skipNextCheck = true;
                    if(cl.GetDialogResult() == enmDialogResults.Back) {
                        // If cancel was pressed, we must force log off (the user has to be presented with it
                        cl.Close();
                        return;
                    }
                }
            } else {
                skipNextCheck = true;
            }

            if(skipNextCheck) {
                //Show the main menu
                theParent.Hide();
                // Non-subcontractors with the defect check enabled go to frmCheckStart. This
                // branch then skips the fuel gauge, the registration prompt, the screen choice and
                // the logon report below.
                if(mbrShowDefectCheckOnLogon && !TsCommunications.isSubContractor) {
                    (new frmCheckStart(null,CheckTypes.Logon,TsPanel.enmBackoutOptions.DisableBackout,false,false,true,true,false,regulationTimestamp)).ShowDialog(false);
                } else {
                    string reg = "";
                    string trailer = "";

                    if(TsCommunications.OutgoingDataEnabled() && TsCommunications.FuelGaugeEnabled()) {
                        new frmFuelGauge(null,true).ShowDialog(false);
                    }

                    // Registration is prompted when SimpleLogon is exactly "No" and either the
                    // registration prompt or the basic details option is on, and always for
                    // subcontractors. A trailer is required when the registration prompt is on and
                    // the user is not a subcontractor, or the company name contains a fixed
                    // marker.
                    if((TsPersistentSettings.SimpleLogon.Value == "No" && (TsCommunications.PromptForRegistration() | mbrShowBasicDetailsOnLogon)) || TsCommunications.isSubContractor) {
                        bool requiresTrailer = TsCommunications.PromptForRegistration() && (!TsCommunications.isSubContractor || theCompany.ToUpper().Contains("JALTEDOR"));
                        var checkStart = new frmCheckStart(null,CheckTypes.Logon,TsPanel.enmBackoutOptions.DisableBackout,true,false,requiresTrailer,true,false,-1,"",requiresTrailer);

                        checkStart.ShowDialog(false);
                        reg = checkStart.getRegistration();
                        trailer = checkStart.getTrailer();
                    }

                    // A non-blank JobNumberFilter opens a job list, old or simple depending on
                    // OldPinLogon. Otherwise the main menu opens.
                    if(TsPersistentSettings.JobNumberFilter.Value.Trim() != "") {
                        if(TsStateSettings.OldPinLogon) {
                            new frmJobList(null,false,null,false).Show(false);
                        }
                        else {
                            new frmSimpleJobList(null,false).Show(false);
                        }
                    } else {
                        new frmMainMenu(null,frmMainMenu.enmMenuTypes.MainMenu).Show(false);
                    }

                    PlatformDeviceDetails deviceDetails = new PlatformDeviceDetails();
                    // Defaults an empty odometer to "0" so that the int.Parse in the report call
                    // has a number.
                    if(TsPersistentSettings.LogonOdometer.Value == null || string.IsNullOrEmpty(TsPersistentSettings.LogonOdometer.Value)) {
                        TsPersistentSettings.LogonOdometer.Value = "0";
                    }

                    string resource = "";
                    // For vehicle-based resource assignment and subcontractors, the report names
                    // the driver stored by the checks.
                    if(TsCommunications.isUsingVehicleBasedResourceAssignment() || TsCommunications.isSubContractor) {
                        resource = TsPersistentSettings.ChecksDriverName.Value;
                    }

                    TsCommunications.QueueLogonReport(PlatformDateTime.Now(),int.Parse(TsPersistentSettings.LogonOdometer.Value),deviceDetails.DeviceDetailsString(),reg,trailer,resource,"","",true,new string[0],frmCheckList.CurrentCheckIdentifier,"",gdprTimestamp: regulationTimestamp);
                }
                // The contacts update runs only for non-PIN logons with outgoing data enabled.
                if(TsCommunications.OutgoingDataEnabled() && string.IsNullOrWhiteSpace(pin)) {
                    new TsContacts().PerformUpdate();
                }
                new PlatformPowerStatus().SetPowerMode(PlatformPowerStatus.enmPowerMode.ZenvitecPowerMode);
            }
        }

        /// <summary>
        /// Fills in a default server when none is stored. The shortcut username "T" becomes "TEST":
        /// this is written to the setting and to the ref argument so the entry shows it, a fixed
        /// password is filled in, and the logon button is rechecked.
        /// </summary>
        void mbrUsernameEntryButton_ValueChanged(ref object username) {
            string uname = username.ToString();
            if(string.IsNullOrEmpty(TsPersistentSettings.Server.Value))
                TsPersistentSettings.Server.Value = "www1.fleetlink.example";
            if(uname == "T") {
                TsPersistentSettings.Username.Value = "TEST";
                username = "TEST";
                mbrPasswordEntryButton.Value = "<TEST_PASSWORD>";
                CheckLogonButton();
            }
        }
        /// <summary>
        /// The helper username only triggers the default-server fill-in.
        /// </summary>
        void mbrHelperUsernameEntryButton_ValueChanged() {
            if(string.IsNullOrEmpty(TsPersistentSettings.Server.Value))
                TsPersistentSettings.Server.Value = "www1.fleetlink.example";
        }

        /// <summary>
        /// Normalises the company name: it is uppercased and trimmed, runs of spaces are collapsed,
        /// and a known short code is swapped for its full name. The result goes to the setting and
        /// back through the ref argument. For example, " ab   cd " becomes "AB CD", which is not a
        /// key and is stored as is. Cached defect categories and the session marker are then
        /// removed, and NPServer is cleared.
        /// </summary>
        void mbrCompanyButton_ValueChanged(ref object companyName) {
            string str = companyName.ToString().ToUpper().Trim();
            // Rebuilt on every call. Keys are matched exactly against the normalised uppercase
            // text, so lookups are effectively case-insensitive.
            System.Collections.Generic.Dictionary<string,string> mbrMap = new System.Collections.Generic.Dictionary<string,string>();
            mbrMap.Add("GS","JALTEDORFXT SUB");
            mbrMap.Add("GF","JALTEDORFXT");
            mbrMap.Add("AMD","FENNOTO");
            mbrMap.Add("CL","ZENVINOR");
            mbrMap.Add("DL","DFDSLOG");
            mbrMap.Add("GG","VALRORA");
            mbrMap.Add("TD","ZENVITECDEMO");
            mbrMap.Add("MD","MOBILEDEMO");
            mbrMap.Add("MD1","MOBILEDEMO1");
            mbrMap.Add("MD2","MOBILEDEMO2");
            mbrMap.Add("ST","SYMEZO");
            mbrMap.Add("DFDSL0G","DFDSLOG");
            mbrMap.Add("AT","ANTTEST");

            // Only runs of two or more spaces are collapsed; the ends were already trimmed.
            str = System.Text.RegularExpressions.Regex.Replace(str,@"[ ]{2,}"," ");

            str = (mbrMap.ContainsKey(str)) ? mbrMap[str] : str;
            TsPersistentSettings.Company.Value = str;
            companyName = str;

            // The directory object is built with DELETE_IF_EXISTS and is not kept.
            new PlatformDirectory(@"\Storage Card\Defect Categories\",TsDirectory.DirectoryFlag.DELETE_IF_EXISTS,false);
            new PlatformFile(@"\Storage Card\CtrTsSession.txt",false).DeleteIfExists();
            TsPersistentSettings.NPServer.Value = "";
            CheckLogonButton();
        }


        /// <summary>
        /// Enables lockdown update mode if it is off and restores it afterwards, since the catch
        /// keeps exceptions from skipping the restore. The list is replaced only when the trimmed
        /// local version file differs from the server's LastModified text. It then refreshes the
        /// website blocklist in the same way.
        /// </summary>
        public static void UpdateUnauthorisedProcessesList() {
            bool wasEnabled = PlatformDeviceLockdown.UpdateModeEnabled();
            if(!wasEnabled) {
                PlatformDeviceLockdown.EnableUpdateMode();
            }
            try {
                PlatformCommunication communication = new PlatformCommunication();

                PlatformFile processesFile = new PlatformFile(@"\Storage Card\LDV2\CtrUP.txt",false);
                PlatformFile versionFile = new PlatformFile(@"\Storage Card\LDV2\CtrUPV.txt",false);

                string localVersion = "";
                string remoteVersion = "";

                if(versionFile.Exists()) {
                    versionFile.OpenTextFileForRead();
                    localVersion = versionFile.TextFileContents().Trim();
                    versionFile.Close();
                }

                // Legacy mode switches the download scheme to http; otherwise https is used.
                string scheme = TsCommunications.IsLegacyMode() ? "http" : "https";
                remoteVersion = communication.ReadTextFileFromServer(scheme+"://download.fleetlink.example/MobileUnauthorisedProcesses/LastModified.txt").Trim();

                // Any difference triggers a download, not only a newer version. A missing local
                // version file reads as empty, so the list is fetched unless the server text is
                // also empty.
                if(localVersion != remoteVersion) {
                    processesFile.Delete();
                    communication.GetFileFromServer(scheme + "://download.fleetlink.example/MobileUnauthorisedProcesses/Processes.txt",processesFile.GetFullPathName());
                    versionFile.Delete();
                    versionFile.CreateTextFileAndOpenForWrite();
                    versionFile.WriteLine(remoteVersion);
                    versionFile.Close();
                }
            } catch (System.Exception e) {
                TsCommunications.QueueDiagnosticEmail(new PlatformException(e,""));
            }
            if(!wasEnabled) {
                PlatformDeviceLockdown.DisableUpdateMode();
            }
            //update website blocklist
            UpdateBlockWebsitesList();
        }

        /// <summary>
        /// Works like the processes list but writes the website files, without touching update
        /// mode. Errors are emailed as diagnostics.
        /// </summary>
        private static void UpdateBlockWebsitesList() {
            try {
                PlatformCommunication communication = new PlatformCommunication();

                PlatformFile websitesFile = new PlatformFile(@"\Storage Card\LDV2\CtrBW.txt",false);
                PlatformFile versionFile = new PlatformFile(@"\Storage Card\LDV2\CtrBWV.txt",false);

                string localVersion = "";
                string remoteVersion = "";

                if(versionFile.Exists()) {
                    versionFile.OpenTextFileForRead();
                    localVersion = versionFile.TextFileContents().Trim();
                    versionFile.Close();
                }

                string scheme = TsCommunications.IsLegacyMode() ? "http" : "https";

                remoteVersion = communication.ReadTextFileFromServer(scheme + "://download.fleetlink.example/MobileUnauthorisedWebsites/LastModified.txt").Trim();

                if(localVersion != remoteVersion) {
                    websitesFile.Delete();
                    communication.GetFileFromServer(scheme + "://download.fleetlink.example/MobileUnauthorisedWebsites/Websites.txt",websitesFile.GetFullPathName());
                    versionFile.Delete();
                    versionFile.CreateTextFileAndOpenForWrite();
                    versionFile.WriteLine(remoteVersion);
                    versionFile.Close();
                }
            } catch (System.Exception e) {
                TsCommunications.QueueDiagnosticEmail(new PlatformException(e,""));
            }
        }

        /// <summary>
        /// Receives download progress as an integer percentage and shows it in the please-wait
        /// text. The parameterless invoke does nothing.
        /// </summary>
        public class UpdateDownloadProgressUpdater : PlatformDelegate {
            public override void invoke() {
            }
            public override void invoke(int iii) {
                TsPleaseWaitForm.SetText("Downloading update: " + iii.ToString() + "%");
            }
        }
    }
}
