/*
 * Builds and runs a menu form in three modes: the logged-on main menu, a rest/POA menu, and a
 * pre-logon options menu. The constructor sets the top label and calls one of two setup methods
 * chosen by the menu type. It then wires a button-list click handler and a five-second timer check
 * that recolours the Messages button. Logged-on menus add fixed TsButton objects, in the order
 * given by TsStateSettings.CustomMainMenu, each with its own nested click-handler class. The
 * pre-logon menu adds labelled entries to a TsButtonList, and a single handler dispatches on the
 * clicked entry's text. Every handler casts ParentObject back to frmMainMenu, and getReturnForm
 * decides which form the next screen returns to.
 */
using System;
using Android.Views;
using Android.Widget;
using TsPlatform;
using static TsPlatform.TsSystemTimers;
using EventHandler = TsPlatform.TsEvent.EventHandler;
using ZXing.QrCode;

namespace TelveTix
{
    public class frmMainMenu : TsPanelForm
    {
        /// <summary>
        /// Jobs, Messages, Contacts and Logoff share x 10, width 220 and height 40, and step y by
        /// 50 (65, 115, 165, 215). Which of them are added, and in what order, is decided by
        /// CustomMainMenu in LoggedOnMenuSetup.
        /// </summary>
        private TsButton mbrJobsButton = new TsButton("mbrJobsButton", 10, 65, 220, 40, TsDrawingEnums.enmButtonColor.Blue, "Jobs", TsDrawingEnums.enmSymbol.Collect);
        private TsButton mbrMessagesButton = new TsButton("mbrMessagesButton", 10, 115, 220, 40, TsDrawingEnums.enmButtonColor.Blue, "Messages", TsDrawingEnums.enmSymbol.PhoneEnvelope);
        private TsButton mbrContactsButton = new TsButton("mbrContactsButton", 10, 165, 220, 40, TsDrawingEnums.enmButtonColor.Blue, "Contacts", TsDrawingEnums.enmSymbol.Phone);
        private TsButton mbrLogoffButton = new TsButton("mbrLogoffButton", 10, 215, 220, 40, TsDrawingEnums.enmButtonColor.Blue, "Logoff", TsDrawingEnums.enmSymbol.Logoff);
        /// <summary>
        /// The full-width More button only gets a click handler in the MainMenu mode.
        /// </summary>
        private TsButton mbrMoreButtonFullWidth = new TsButton("mbrMoreButtonFullWidth", 10, 270, 220, 40, TsDrawingEnums.enmButtonColor.Gray, "More", TsDrawingEnums.enmSymbol.None);
                
        /// <summary>
        /// The two half-width buttons share y 270 and split the 220 width: Back covers 10 to 115
        /// and More covers 125 to 230, leaving a 10-pixel gap. They are hidden in MainMenu and
        /// wired in the RestPOA mode.
        /// </summary>
        private TsButton mbrBackButtonHalfWidth = new TsButton("mbrBackButtonHalfWidth", 10, 270, 105, 40, TsDrawingEnums.enmButtonColor.Gray, "Back", TsDrawingEnums.enmSymbol.Up);
        private TsButton mbrMoreButtonHalfWidth = new TsButton("mbrMoreButtonHalfWidth", 125, 270, 105, 40, TsDrawingEnums.enmButtonColor.Gray, "More", TsDrawingEnums.enmSymbol.Down);
 
        /// <summary>
        /// Both setup methods assign this list, and the constructor covers all three enum values,
        /// so the list exists before ButtonClicked is attached.
        /// </summary>
        private TsButtonList mbrButtonList;
        private enmMenuTypes mbrMenuType;        
        private PlatformLiveHelp mbrLiveHelp = new PlatformLiveHelp();

        /// <summary>
        /// This field is static, so it is shared by every menu instance. Each new menu removes the
        /// handler stored by the previous one before storing its own, so only the most recently
        /// built menu keeps a message check registered through this field.
        /// </summary>
        private static TsEvent.EventHandler newMessageCheckEventHandler;

        public frmMainMenu(TsForm ParentTsForm, enmMenuTypes MenuType) :
                    base(ParentTsForm, "Zenvitec", TsPanel.enmBackoutOptions.DisableBackout, false)
        {
            // Label priority is job preview, then "Testing" when outgoing data is disabled, then
            // the app name. The setup methods below may still overwrite it for the RestPOA and
            // PreLogon modes.
            if (TsCommunications.isInJobPreviewMode())
            {
                mbrTopLabel.setLegend("Job Preview");
            }
            else if (!TsCommunications.OutgoingDataEnabled())
            {
                mbrTopLabel.setLegend("Testing");
            }
            else
            {
                mbrTopLabel.setLegend(TsCommunications.AppName);
            }

            // The menu type must be stored before setup, because both LoggedOnMenuSetup and the
            // handlers branch on mbrMenuType.
            mbrMenuType = MenuType;

            // MainMenu and RestPOA menus cannot be backed out of, while the pre-logon menu can.
            if (mbrMenuType == enmMenuTypes.MainMenu || mbrMenuType == enmMenuTypes.RestPOA)
            {
                SetBackOutOption(TsPanel.enmBackoutOptions.DisableBackout);
                LoggedOnMenuSetup();
            }
            else if (mbrMenuType == enmMenuTypes.PreLogon)
            {
                SetBackOutOption(TsPanel.enmBackoutOptions.EnableBackout);
                PrelogonMenuSetup();
            }

            // The form is registered as the parent so the handler's ParentObject casts back to
            // this frmMainMenu.
            mbrButtonList.ButtonClicked.AddEventHandler(new mbrButtonList_ButtonClicked(), this);

            if (newMessageCheckEventHandler != null)
            {
                FormTimer.FiveSecondTick.RemoveEventHandler(newMessageCheckEventHandler);
            }
            // Each handler instance starts with no state of its own, but it shares
            // NewMessageCheck's static tick counter with every other instance.
            newMessageCheckEventHandler = new NewMessageCheck();
            
            FormTimer.FiveSecondTick.AddEventHandler(newMessageCheckEventHandler, this);

            // GhostMode "23" or "24" sets LogonOdometer to "23", and "25" sets it to "25". Any
            // other value leaves LogonOdometer unchanged.
            if (TsPersistentSettings.GhostMode.Value == "23" || TsPersistentSettings.GhostMode.Value == "24")
            {
                TsPersistentSettings.LogonOdometer.Value = "23";
            }
            else if (TsPersistentSettings.GhostMode.Value == "25")
            {
                TsPersistentSettings.LogonOdometer.Value = "25";
            }
        }

        /// <summary>
        /// Used for both MainMenu and RestPOA, and relies on mbrMenuType already being set. Buttons
        /// are placed with AddObject, not added to mbrButtonList, so their clicks go to the
        /// per-button handler classes attached at the end.
        /// </summary>
        private void LoggedOnMenuSetup()
        {
            if (mbrMenuType == enmMenuTypes.MainMenu)
            {
                // Only MainMenu gets the single full-width More; the half-width pair is hidden so
                // the two layouts do not overlap at y 270.
                AddObject(mbrMoreButtonFullWidth.Click.AddEventHandler(new mbrMore_Click(), this));
                
                mbrMoreButtonHalfWidth.Visible = false;
                mbrBackButtonHalfWidth.Visible = false;
            }
            else
            {
                // RestPOA gets both More and Back side by side; Back closes the form through
                // mbrBack_Click.
                AddObject(mbrMoreButtonHalfWidth.Click.AddEventHandler(new mbrMore_Click(), this));
                AddObject(mbrBackButtonHalfWidth.Click.AddEventHandler(new mbrBack_Click(), this));
            }

            if (mbrMenuType == enmMenuTypes.RestPOA)
            {
                // Tacho mode 0 gives "Rest Options" and mode 3 gives the POA legend plus "
                // Options". Any other mode keeps the label the constructor set.
                if (TsTimeManagement.CurrentTachoMode().Value == 0)
                {
                    mbrTopLabel.setLegend("Rest Options");
                }
                else if (TsTimeManagement.CurrentTachoMode().Value == 3)
                {
                    mbrTopLabel.setLegend(TsCommunications.POALegend() + " Options");
                }
            }
            
            mbrButtonList = new TsButtonList(Panel, 5);
            
            // The Jobs legend changes only outside MainMenu, that is in RestPOA.
            // mbrJobButton_Click passes this legend to frmJobOptions, so the renamed text reaches
            // the next form.
            if (TsJobData.TrafficPlanningEnabled() && mbrMenuType != enmMenuTypes.MainMenu)
            {
                mbrJobsButton.setLegend("View Jobs");
            }

            // The Messages button is replaced by a green copy at the same position rather than
            // recoloured. This happens before the loop adds it and before its click handler is
            // attached, so the added and wired button is the new object.
            if (NewMessagesAvaliable())
            {
                mbrMessagesButton = new TsButton("mbrMessagesButton", 10, 115, 220, 40, TsDrawingEnums.enmButtonColor.Green, "Messages", TsDrawingEnums.enmSymbol.PhoneEnvelope);
            }

            if (TsCommunications.isInJobPreviewMode())
            {
                mbrLogoffButton.setLegend("End Job Preview");
            }

            // Entries are taken in array order. Any text that matches no case leaves buttonToAdd
            // null and is skipped. The index still counts skipped entries, so names can have gaps;
            // for example "Jobs", "Foo", "Logoff" names the buttons mbrMenuOption0 and
            // mbrMenuOption2.
            for (int menuOptionsLooper = 0; menuOptionsLooper < TsStateSettings.CustomMainMenu.Length; menuOptionsLooper++)
            {
                TsButton buttonToAdd = null;
                switch (TsStateSettings.CustomMainMenu[menuOptionsLooper])
                {
                    case "Jobs":
                        buttonToAdd = mbrJobsButton;
                        break;
                    case "Messages":
                        buttonToAdd = mbrMessagesButton;
                        break;
                    case "Contacts":
                        buttonToAdd = mbrContactsButton;
                        break;
                    case "Logoff":
                        buttonToAdd = mbrLogoffButton;
                        break;
                    case "EquipmentChecks":
                        // The equipment checks button is the static one owned by frmMainMenuMore.
                        // Its Click gets a lambda that reads the legend at click time. If the
                        // button or its Click is null, nothing is registered and the null check
                        // below skips adding it.
                        buttonToAdd = frmMainMenuMore.EquipmentChecksButton;
                        buttonToAdd?.Click?.AddEventHandler(new Action(() => frmMainMenuMore.EquipmentChecksClick(this, buttonToAdd.getLegend(false))));
                        break;
                }

                if (buttonToAdd != null)
                {
                    // A repeated entry adds the same button instance again and renames it, so the
                    // last index wins.
                    buttonToAdd.Name = string.Format("mbrMenuOption{0}", menuOptionsLooper);
                    AddObject(buttonToAdd);
                }
            }

            // These handlers are attached to all four buttons after the loop, whether or not
            // CustomMainMenu added them.
            mbrJobsButton.Click.AddEventHandler(new mbrJobButton_Click(), this);
            mbrContactsButton.Click.AddEventHandler(new mbrContacts_Click(), this);
            mbrMessagesButton.Click.AddEventHandler(new mbrMessage_Click(), this);
            mbrLogoffButton.Click.AddEventHandler(new mbrLogoff_Click(), this);
        }

        /// <summary>
        /// Builds entries in the shared button list. The ButtonClicked handler dispatches on the
        /// selection text it receives, which it compares against these same labels, so a label
        /// change must be matched there.
        /// </summary>
        private void PrelogonMenuSetup()
        {
            mbrTopLabel.setLegend("Options");

            mbrButtonList = new TsButtonList(Panel, 5);

            TsDrawingEnums.enmButtonColor messageButtonColor = TsDrawingEnums.enmButtonColor.Blue;

            // The colour is fixed when the entry is built. The timer check recolours the
            // mbrMessagesButton field, which is a separate object from this list entry.
            if (NewMessagesAvaliable())
            {
                messageButtonColor = TsDrawingEnums.enmButtonColor.Green;
            }

            mbrButtonList.Add("QR Logon", "QR Logon", TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.QrCode);

            // When this file exists, both Messages and Contacts are left out of the pre-logon
            // list; its existence is checked once for each entry.
            TsPlatform.PlatformFile logonToAccessFile = new TsPlatform.PlatformFile("\\Storage Card\\CtrLogonToAccessContacts.txt", false);

            if (!logonToAccessFile.Exists())
            {
                mbrButtonList.Add("Messages", "Messages", messageButtonColor, TsDrawingEnums.enmSymbol.PhoneEnvelope);
            }

            if (!logonToAccessFile.Exists())
            {
                mbrButtonList.Add("Contacts", "Contacts", TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.Phone);
            }

            mbrButtonList.Add("Settings", "Settings", TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.Spanner);
            mbrButtonList.Add("Pictures", "Pictures", TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.Camera);
            
            // Live Help is listed only when the helper reports that it is available.
            if (mbrLiveHelp.IsAvailable())
            {
                mbrButtonList.Add("Live Help", "Live Help", TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.LiveHelp);
            }
        }

        /// <summary>
        /// The contact form is not opened when the contacts permission is refused. The same
        /// returnForm is used for the permission prompt and as the contact form's return target.
        /// </summary>
        public void openContacts(TsForm returnForm)
        {
            if (!(new TsPermissionsCheck()).checkPermission(Plugin.Permissions.Abstractions.Permission.Contacts, returnForm, "This is required to open and display a list of your company contacts"))
            {
                return;
            }
            new frmContactOptions(returnForm, frmContactList.enmListOptions.AllOptions).Show(false);
        }
        
        /// <summary>
        /// Has a side effect on every call. For RestPOA it quietly closes this menu and returns the
        /// parent, so the next form returns past it. Otherwise it hides this menu and returns it,
        /// so the next form comes back here. Handlers that call it twice hide or close the menu
        /// twice.
        /// </summary>
        public TsForm getReturnForm()
        {
            if (mbrMenuType == enmMenuTypes.RestPOA)
            {
                this.CloseQuietly();
                return ParentForm;
            }
            else
            {
                Hide();
                return this;
            }
        }

        public enmMenuTypes getMainMenuType()
        {
            return mbrMenuType;
        }

        /// <summary>
        /// True when any one of new messages, voicemails or missed calls is reported.
        /// </summary>
        public bool NewMessagesAvaliable()
        {
            return (TsMessaging.NewMessages()
                || TsMessaging.Voicemails()
                || TsMessaging.MissedCalls());
        }

        public enum enmMenuTypes
        {
            MainMenu,
            RestPOA,
            PreLogon
        }

        public enum Options
        {
            Jobs,
            Messages,
            Contacts,
            Logoff,
            EquipmentChecks,
            VehicleChecks
        }

        /// <summary>
        /// Timer handler that keeps the Messages button colour in line with NewMessagesAvaliable.
        /// </summary>
        private class NewMessageCheck : TsEvent.EventHandler
        {
            private static int limiter = 0;

            /// <summary>
            /// The static limiter is shared by all instances. The first two calls after a reset
            /// only count up (0 to 1, 1 to 2), and the third call does the check and resets it to
            /// 0. On the five-second tick that means a check about every 15 seconds.
            /// </summary>
            public override void EventFired()
            {
                if (limiter < 2)
                {
                    limiter++;
                    return;
                }

                // With no parent form left, the handler unregisters itself from the tick.
                if (ParentObject == null)
                {
                    FormTimer.FiveSecondTick.RemoveEventHandler(this);
                    return;
                }

                frmMainMenu currentForm = (frmMainMenu)ParentObject;

                if (currentForm.NewMessagesAvaliable())
                {
                    // The colour is written only when it differs, so an unchanged state causes no
                    // update.
                    if (currentForm.mbrMessagesButton.ButtonColor != TsDrawingEnums.enmButtonColor.Green)
                    {
                        currentForm.mbrMessagesButton.ButtonColor = TsDrawingEnums.enmButtonColor.Green;
                    }
                }
                else if (!currentForm.NewMessagesAvaliable())
                {
                    if (currentForm.mbrMessagesButton.ButtonColor != TsDrawingEnums.enmButtonColor.Blue)
                    {
                        currentForm.mbrMessagesButton.ButtonColor = TsDrawingEnums.enmButtonColor.Blue;
                    }
                }

                limiter = 0;
            }
        }

        /// <summary>
        /// Single dispatcher for the button list, receiving the selection text in Param1 and the
        /// clicked button in Param2.
        /// </summary>
        private class mbrButtonList_ButtonClicked : TsEvent.EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2)
            {
                String strSelection = Param1.ToString();
                TsButton defineButton = (TsButton)Param2;

                frmMainMenu thisForm = (frmMainMenu)this.ParentObject;

                TsForm returnForm;

                // Same return-form choice as getReturnForm, but the hidden menu is also scrolled
                // back to the top.
                if (thisForm.mbrMenuType == enmMenuTypes.RestPOA)
                {
                    thisForm.CloseQuietly();
                    returnForm = (TsForm)thisForm.ParentForm;
                }
                else
                {
                    thisForm.Hide();
                    thisForm.Panel.ScrollToTop();
                    returnForm = thisForm;
                }

                if (strSelection == "Start Rest" | strSelection == "Start " + TsCommunications.POALegend())
                {
                    if (strSelection == "Start Rest")
                    {
                        if (TsMessageDialog.DisplayConfirm(null, "Please ensure that Rest is selected on the Tacho Mode Switch", "OK", TsDrawingEnums.enmButtonColor.Amber, TsDrawingEnums.enmSymbol.Bed))
                        {
                            TsTimeManagement.SetModeToRest();
                            new frmRestPOA(returnForm, "Rest").Show(false);
                        }
                        else
                        {
                            returnForm.Show(false);
                        }
                    }
                    else if (strSelection == "Start " + TsCommunications.POALegend())
                    {
                        // The tacho confirmation is skipped when the POA legend does not contain
                        // "POA"; a legend containing "POA" shows it. Declining either prompt
                        // re-shows returnForm, because it was already hidden or closed above.
                        if (TsCommunications.POALegend().IndexOf("POA") == -1 || TsMessageDialog.DisplayConfirm(null, "Please ensure that POA is selected on the Tacho Mode Switch", "OK", TsDrawingEnums.enmButtonColor.Amber, TsDrawingEnums.enmSymbol.POA))
                        {
                            TsTimeManagement.SetModeToPOA();
                            new frmRestPOA(returnForm, TsCommunications.POALegend()).Show(false);
                        }
                        else
                        {
                            returnForm.Show(false);
                        }
                    }
                }
                else
                {
                    if (strSelection == "Logoff")
                    {
                        // A No answer to the logoff check shows the configured response and
                        // re-shows returnForm. Otherwise, or when the check is disabled, the
                        // logoff form opens.
                        if (TsCommunications.LogoffCheckEnabled())
                        {
                            if (!TsMessageDialog.DisplayYesNo(thisForm, TsCommunications.GetLogoffCheckMessage()))
                            {
                                TsMessageDialog.DisplayOk(thisForm, TsCommunications.GetLogoffCheckNoResponse(), "Message");
                                returnForm.Show(false);
                            }
                            else
                            {
                                frmLogoff LogoffForm = new frmLogoff(returnForm);
                                LogoffForm.Show();
                            }
                        }
                        else
                        {
                            frmLogoff LogoffForm = new frmLogoff(returnForm);
                            LogoffForm.Show();
                        }
                    }                    
                    else if (strSelection == "Messages")
                    {
                        frmMessages MessageForm = new frmMessages(returnForm, defineButton);
                        MessageForm.Show(false);
                        // The handler is registered after the form is shown, with this handler as
                        // parent. Backing out of messages then runs an immediate message check.
                        MessageForm.BackOut.AddEventHandler(new MessageForm_OnBackout(), this);
                    }
                    else if (strSelection == "Live Help")
                    {
                        // Declining re-shows returnForm and stops. On accept the company name is
                        // upper-cased and " SUB" removed, so "North Sub" becomes "NORTH". Any
                        // exception from Connect closes the wait form quietly and shows an info
                        // message.
                        if (TsMessageDialog.DisplayYesNo(null, "You must be in contact with the Zenvitec Helpdesk before proceeding. Do you want to continue?"))
                        {
                            TsPleaseWaitForm.Show(returnForm, "");
                            try
                            {
                                String company = TsPersistentSettings.Company.Value.ToUpper().Replace(" SUB", "");
                                String driver = TsPersistentSettings.Username.Value;

                                thisForm.mbrLiveHelp.Connect(company, driver);

                                TsPleaseWaitForm.Close();
                            }
                            catch (Exception)
                            {
                                TsPleaseWaitForm.CloseQuietly();
                                TsMessageDialog.DisplayInfo(returnForm, "It was not possible to connect you to Live Help");
                            }
                        }
                        else
                        {
                            returnForm.Show(false);
                            return;
                        }
                    }
                    else if (strSelection == "QR Logon")
                    {
                        // The camera prompt and QR processing use thisForm, which has already been
                        // hidden or closed above.
                        if (!(new TsPermissionsCheck()).checkPermission(Plugin.Permissions.Abstractions.Permission.Camera, thisForm, "The QR scanner requires it to work"))
                        {
                            return;
                        }
                        if (TsQRCodeSetup.processSetupQRCode(thisForm))
                        {
                            // A PIN-type QR code hides the menu and logs on with the stored PIN
                            // value. Any other accepted code opens the logon form with this menu
                            // as its parent.
                            if(TsQRCodeSetup.isQrPin)
                            {
                                frmLogon LogonForm = new frmLogon(null, false, false);
                                thisForm.Hide();
                                LogonForm.doPinLogon(thisForm, TsPersistentSettings.PinLoginValue.Value);
                            }
                            else
                            {
                                frmLogon LogonForm = new frmLogon(thisForm, false, true);
                                LogonForm.Show(false);
                            }
                        }
                    }
                    else if (strSelection == "Settings")
                    {
                        frmSetupMenu SetupMenu = new frmSetupMenu(returnForm);
                        SetupMenu.Show(false);
                    }
                    else if (strSelection == "Vehicle Checks")
                    {
                        // MainMenu opens check options. RestPOA fetches defects for the stored cab
                        // and trailer behind a wait form, then shows the checks view. PreLogon
                        // does nothing for this entry.
                        if (thisForm.mbrMenuType == enmMenuTypes.MainMenu)
                        {
                            frmCheckOptions CheckOptions = new frmCheckOptions(returnForm);
                            CheckOptions.Show(false);
                        }
                        else if (thisForm.mbrMenuType == enmMenuTypes.RestPOA)
                        {
                            // Check for defects then view vehicle check history
                            TsPleaseWaitForm.Show(null, "");

                            TsCommunications.DefectStruct[] newDefects = null;
                            string errorMsg = "";

                            TsCommunications.VehicleDefectCheck(TsPersistentSettings.Cab.Value, TsPersistentSettings.Trailer.Value, ref newDefects, ref errorMsg, true);

                            frmChecksView ChecksViewForm = new frmChecksView(TsPanel.enmBackoutOptions.EnableBackout, returnForm, newDefects, TsPersistentSettings.ChecksDriverName.Value, TsPersistentSettings.Cab.Value, TsPersistentSettings.Trailer.Value);

                            TsPleaseWaitForm.Close();
                            ChecksViewForm.Show(false);
                        }
                    }
                    else if (strSelection == "Pictures")
                    {
                        frmPictureOptions PictureOptions = new frmPictureOptions(returnForm);
                        PictureOptions.Show(false);
                    }
                    else if (strSelection == "Contacts")
                    {
                        thisForm.openContacts(returnForm);                        
                    }
                    else if (strSelection == "Fuel Entry")
                    {
                        frmFuelEntry fuelEntry = new frmFuelEntry(returnForm);
                        fuelEntry.Show(false);
                    }
                }
            }
        }

        /// <summary>
        /// The frmJobOptions is constructed before any refresh, using getReturnForm, which is
        /// called a second time for the wait form.
        /// </summary>
        public class mbrJobButton_Click : TsEvent.EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                frmMainMenu thisForm = (frmMainMenu)this.ParentObject;
                
                frmJobOptions JobOptions = new frmJobOptions(thisForm.getReturnForm(), thisForm.mbrMenuType == enmMenuTypes.RestPOA, thisForm.mbrJobsButton.getLegend(false));

                // Jobs are fetched first only on a cached logon that has not yet refreshed jobs.
                // If InformUser comes back true the options are shown; otherwise a connection
                // message appears.
                if (TsCommunications.CachedLogonFlag() && !TsCommunications.HasRefreshedJobs())
                {
                    TsPleaseWaitForm.Show(thisForm.getReturnForm(), "Retrieving jobs...");

                    bool InformUser = false;
                    String ErrorMessage = "";
                    frmJobOptions.RefreshJobs(ref InformUser, ref ErrorMessage);

                    TsPleaseWaitForm.CloseQuietly();

                    if (InformUser)
                    {
                        JobOptions.Show(false);
                    }
                    else
                    {
                        TsMessageDialog.DisplayOk(thisForm, "Please check your internet connection and try again", "Message");
                    }
                }
                else
                {
                    JobOptions.Show(false);
                }
            }
        } 

        public class mbrMessage_Click : TsEvent.EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                // Param1 is cast to the clicked button, which is passed on to frmMessages.
                TsButton selectedButton = (TsButton)Param1;

                frmMainMenu thisForm = (frmMainMenu)this.ParentObject;
                frmMessages MessageForm = new frmMessages(thisForm.getReturnForm(), selectedButton);

                MessageForm.Show(false);
            }
        }

        public class mbrContacts_Click : TsEvent.EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                frmMainMenu thisForm = (frmMainMenu)this.ParentObject;

                thisForm.openContacts(thisForm.getReturnForm());
            }
        }

        public class mbrLogoff_Click : TsEvent.EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                frmMainMenu thisForm = (frmMainMenu)this.ParentObject;

                // A No answer to the logoff check shows the configured response, returns to the
                // return form and stops before frmLogoff is built.
                if (TsCommunications.LogoffCheckEnabled())
                {
                    if (!TsMessageDialog.DisplayYesNo(thisForm, TsCommunications.GetLogoffCheckMessage()))
                    {
                        TsMessageDialog.DisplayOk(thisForm, TsCommunications.GetLogoffCheckNoResponse(), "Message");
                        thisForm.getReturnForm().Show(false);
                        return;
                    }
                }

                frmLogoff LogoffForm = new frmLogoff(thisForm.getReturnForm());

                // In job preview mode the logoff form is constructed but not shown.
                if (!TsCommunications.isInJobPreviewMode())
                {
                    LogoffForm.Show();
                }
            }
        }

        public class mbrMore_Click : TsEvent.EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                frmMainMenu thisForm = (frmMainMenu)this.ParentObject;

                // The current menu type is passed on, so the More form knows which mode it came
                // from.
                frmMainMenuMore MoreOptions = new frmMainMenuMore(thisForm.getReturnForm(), thisForm.mbrMenuType);
                MoreOptions.Show(false);
            }
        }

        public class mbrBack_Click : TsEvent.EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                frmMainMenu thisForm = (frmMainMenu)this.ParentObject;

                // Wired only in RestPOA, through the half-width Back button.
                thisForm.Close();
            }
        }

        public class MessageForm_OnBackout : TsEvent.EventHandler
        {
            /// <summary>
            /// Runs a fresh NewMessageCheck when the messages form backs out. Because it shares the
            /// static limiter, it reaches the colour check only when two calls have already been
            /// counted.
            /// </summary>
            public override void EventFired(ref object Param1)
            {
                (new NewMessageCheck()).EventFired();
            }
        }
    }
}
