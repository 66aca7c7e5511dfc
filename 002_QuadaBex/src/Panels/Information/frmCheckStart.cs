/*
 * Collects driver name, cab registration, odometer and trailer before a vehicle check or logon,
 * then validates them and moves on. The constructor reads persistent and state settings to decide
 * which entry buttons and the OK button are visible, and later steps override earlier ones. Any
 * value change makes OK visible, and mbrOkButton_Click does all validation in a fixed order. It
 * may refresh vehicle data, then stores the odometer and finishes, opens a job list or main menu
 * for odometer 24 or 25, or downloads existing defects and opens frmCheckList. Backing out
 * restores the Cab and Trailer settings read at construction.
 */
using System;
using TsPlatform;
using static TelveTix.TsDrawingEnums;
using EventHandler = TsPlatform.TsEvent.EventHandler;

namespace TelveTix
{
	public class frmCheckStart : TsPanelForm
	{
		private TsButton mbrOkButton;
		private TsEntryButton mbrDriverEntryButton;
		public TsEntryButton mbrCabEntryButton;
		public TsEntryButton mbrOdometerButton;
		public TsEntryButton mbrTrailerEntryButton;
		private TsPanel.enmBackoutOptions mbrBackoutOption;
		private bool mbrLogon;
		private bool mbrChecksNotReq;
		private bool mbrGetOdometer;
		private bool mbrForceDriverNameEntry;
		private bool mbrIsTrailerCheck;
		private String mbrCheckListType;
		/// <summary>
		/// mbrPreviousCab and mbrPreviousTrailer hold the persistent Cab and Trailer values read in
		/// the constructor; the back-out handler writes both back, and the OK handler compares the
		/// entered cab with mbrPreviousCab.
		/// </summary>
		private String mbrChecksFolder, mbrPreviousCab, mbrPreviousTrailer;
		private CheckTypes mbrCheckType;
        /// <summary>
        /// When set, fields keep or take their stored values instead of being cleared, OK shows at
        /// once, and the OK handler skips the please-wait form and, outside trailer checks, the
        /// vehicle refresh.
        /// </summary>
        private bool mbrAutoFill;
        private long mbrGdprTimestamp;

        public frmCheckStart(TsForm ParentForm, CheckTypes CheckType, TsPanel.enmBackoutOptions BackoutOption,
							 bool ChecksNotRequired = false, bool HelperLogonMode = false, bool ObtainRegistration = true, bool GetOdometer = true,bool autoFill = false,long gdprTimestamp = -1,String checkListType="", bool ObtainTrailer = true):
			base(ParentForm, "Vehicle Details", BackoutOption)
		{
            mbrOkButton = new TsButton("OkButton", 0, 270, 220, 40, enmButtonColor.Green, "OK", enmSymbol.None);
			mbrDriverEntryButton = new TsEntryButton("DriverEntryButton", 0, 10, 220, 60, TsPersistentSettings.ChecksDriverName, false, false);

			mbrCabEntryButton = new TsEntryButton("RegistrationEntryButton", 0, 0, 220, 60, TsPersistentSettings.Cab, false, false);
			mbrOdometerButton = new TsEntryButton("OdometerButton", 0, 65, 220, 60, "Odometer", "", TsPersistentSetting.enmKeyBoardOption.NumericNoDecimal, "");

            mbrCheckType = CheckType;
            mbrCheckListType = checkListType;
            mbrChecksFolder = TsDefectCategories.GetCheckFolder(mbrCheckType, mbrCheckListType);
            mbrGdprTimestamp = gdprTimestamp;

            mbrIsTrailerCheck = TsDefectCategories.getCategory(mbrChecksFolder).isTrailerCheck();
            mbrBackoutOption = BackoutOption;
			mbrLogon = mbrCheckType == CheckTypes.Logon;
			mbrChecksNotReq = ChecksNotRequired;
			mbrGetOdometer = GetOdometer;

			
			// Driver name entry is forced only for subcontractors or vehicle-based resource
			// assignment, and then only when checks are not required or the check category
			// bypasses signature.
			mbrForceDriverNameEntry = (TsCommunications.isSubContractor || TsCommunications.isUsingVehicleBasedResourceAssignment())
				&& (!ChecksRequired() || TsDefectCategories.getCategory(mbrChecksFolder).bypassSignature());
           
            mbrAutoFill = autoFill;
            
            if (mbrForceDriverNameEntry)
			{
				mbrCabEntryButton.Value = "";
				mbrDriverEntryButton.Visible = true;
			}
			else
			{
				mbrDriverEntryButton.Visible = false;
			}

			// If the required flag is set then NONE is not allowed
			TsPlatform.PlatformFile TrailerFile = new PlatformFile(TsPersistentSettings.Trailer.OptionsFileName());
            // Writes a trailer options file holding just NONE when none exists, unless the check
            // category forces a trailer number; an existing file is left as it is.
            if (!TrailerFile.Exists() && !TsDefectCategories.getCategory(mbrChecksFolder).forceTrailerNumberEntry())
            {
                TrailerFile.CreateTextFileAndOpenForWrite().WriteLine("NONE").Close();
            }

            mbrTrailerEntryButton = new TsEntryButton("TrailerEntryButton", 0, 65, 220, 60, TsPersistentSettings.Trailer, false, false);
            mbrPreviousTrailer = TsPersistentSettings.Trailer.Value;
            mbrPreviousCab = TsPersistentSettings.Cab.Value;
            
            if (!autoFill)
            {
                mbrCabEntryButton.Value = "";
            }
            if (TsCommunications.isUsingVehicleBasedResourceAssignment())
			{
				// Fills the cab field from the logon full name without any word equal to driver in
				// any case: "Driver A B" splits into Driver, A and B and becomes "A B" after
				// trimming. The words are appended to whatever the field already holds.
				foreach (string s in TsPersistentSettings.LogonFullName.Value.Split(' '))
				{
					if (s.ToLower() != "driver")
					{
						mbrCabEntryButton.Value += s + " ";
					}
				}
				mbrCabEntryButton.Value = mbrCabEntryButton.Value.Trim();

			}
			if (!ObtainRegistration)
			{
				mbrCabEntryButton.Visible = false;
			}

            // Odometer shows only with SimpleLogon set to No, outside helper logon mode, when
            // ChecksNotRequired is false or GetOdometer is true, and for subcontractors only when
            // the company name contains a fixed string and HideOdometer is off; the two blocks
            // below can still hide it.
            mbrOdometerButton.Visible = TsPersistentSettings.SimpleLogon.Value == "No" && !HelperLogonMode &&
                                        (!mbrChecksNotReq || mbrGetOdometer) &&
				                        (TsCommunications.isSubContractor ? (TsPersistentSettings.Company.Value.ToUpper().Contains("JALTEDOR") && !TsStateSettings.HideOdometer) : true);

			// HideOdometer hides the field regardless and writes 0 to the stored logon odometer.
			if(TsStateSettings.HideOdometer)
			{
				TsPersistentSettings.LogonOdometer.Value = "0";
				mbrOdometerButton.Visible = false;
			}


            // ChecksRequired is false with the maintenance module on only when the check file
            // exists but is empty. In that case the odometer is hidden and set to 0, and
            // mbrGetOdometer is cleared, which the OK handler reads when choosing its branch.
            if (mbrOdometerButton.Visible && TsCommunications.MaintenanceModuleEnabled() && !ChecksRequired())
			{
				mbrOdometerButton.Visible = false;
				mbrOdometerButton.Value = "0";
				mbrGetOdometer = false;
			}

            if (!TsCommunications.PromptForTrailer() || !ObtainTrailer)
            {
                mbrTrailerEntryButton.Value = "NONE";
                mbrTrailerEntryButton.Visible = false;

            }
            else
            {
                if (!autoFill)
                {
                    mbrTrailerEntryButton.Value = "";
                }
                mbrTrailerEntryButton.Visible = true;
            }

			// OK starts visible only when no trailer prompt is configured, the cab has a value
			// and, if driver entry is forced, the driver name has one too; the three blocks after
			// this can force it visible.
			mbrOkButton.Visible = !TsCommunications.PromptForTrailer()
				&& !string.IsNullOrEmpty(mbrCabEntryButton.Value)
				&& ((mbrForceDriverNameEntry && !string.IsNullOrEmpty(mbrDriverEntryButton.Value)) || !mbrForceDriverNameEntry);

			if (TsCommunications.isSubContractor && !TsPersistentSettings.Company.Value.ToUpper().Contains("JALTEDOR"))
			{
				mbrOkButton.Visible = true;
			}

            // Autofill copies the stored cab, logon odometer and trailer into any field still
            // empty and shows OK; the trailer may already hold NONE from the step above.
            if (autoFill)
            {
                //if we're autofilling, don't show any prompts, just populate from the last saved values

                if(mbrCabEntryButton.Value == "")
                {
                    mbrCabEntryButton.Value = TsPersistentSettings.Cab.Value;
                }

                if(mbrOdometerButton.Value == "")
                {
                    mbrOdometerButton.Value = TsPersistentSettings.LogonOdometer.Value;
                }
                if(mbrTrailerEntryButton.Value == "")
                {
                    mbrTrailerEntryButton.Value = TsPersistentSettings.Trailer.Value;
                }

                mbrOkButton.Visible = true;
            }
		





            // A trailer check runs last, so it overrides everything above: cab and odometer are
            // hidden but filled from stored values, and only the trailer is asked for.
            if (mbrIsTrailerCheck)
			{
				//if doing a trailer check disable cab entry and get the trailer number
				mbrCabEntryButton.Visible = false;
				mbrCabEntryButton.Value = TsPersistentSettings.Cab.Value;
				mbrOdometerButton.Visible = false;
				mbrOdometerButton.Value = TsPersistentSettings.LogonOdometer.Value;
				mbrTrailerEntryButton.Visible = true;
				mbrOkButton.Visible = true;
			}

			Panel.AddObject(mbrDriverEntryButton);
			Panel.AddObject(mbrCabEntryButton);
			Panel.AddObject(mbrOdometerButton);
			Panel.AddObject(mbrTrailerEntryButton);
			AddObject(mbrOkButton);

			BackOut.AddEventHandler(new mbrBackout(), this);
			mbrOkButton.Click.AddEventHandler(mbrOkButton_Click);
			mbrDriverEntryButton.ValueChanged.AddEventHandler(ShowOkButton);
			mbrCabEntryButton.ValueChanged.AddEventHandler(ShowOkButton);
			mbrTrailerEntryButton.ValueChanged.AddEventHandler(ShowOkButton);
			mbrOdometerButton.ValueChanged.AddEventHandler(ShowOkButton);
		}

		/// <summary>
		/// Steps through odometer confirmation, field validation, an optional vehicle refresh and
		/// the special odometer values, returning at the first failure or declined confirmation;
		/// otherwise it ends in one of two branches that both set mbrDialogResult to 3.
		/// </summary>
		private void mbrOkButton_Click()
		{
			int Odometer = 0;
			// A blank or non-numeric odometer parses to 0, so it never matches 23 to 25.
			int.TryParse(mbrOdometerButton.Value, out Odometer);


			if (Odometer >= 23 && Odometer <= 25) //Prompt user if odometer chosen is 23 to 25 (test or preview logon)
			{
				string dialogMessage;
				if (Odometer == 23 || Odometer == 24)
				{
					dialogMessage = "An odometer value of " + Odometer + " should only be used for testing purposes. No data will be saved and no tracking data will be sent. If you are logging in to check your jobs please use an odometer value of 25";
				}
				else
				{
					dialogMessage = "An odometer value of 25 is for previewing your jobs only. No changes will be saved and no tracking data will be sent. Please ensure you logout after you have previewed your jobs";
				}
				if (!TsMessageDialog.DisplayConfirm(null, dialogMessage, "Logon"))
				{
					Show();
					return;
				}


				// For 23 and 24 a blank trailer becomes NONE and a visible blank cab or driver
				// becomes TEST, so the required-field checks below pass.
				if (Odometer == 23 || Odometer == 24) //if odometer chosen is 23 or 24 (test) don't require stuff like cab/trailer
				{
					if (String.IsNullOrWhiteSpace(mbrTrailerEntryButton.Value))
					{
						mbrTrailerEntryButton.Value = "NONE";
					}

					if (mbrCabEntryButton.Visible && String.IsNullOrWhiteSpace(mbrCabEntryButton.Value))
					{
						mbrCabEntryButton.Value = "TEST";
					}

					if (mbrDriverEntryButton.Visible && String.IsNullOrWhiteSpace(mbrDriverEntryButton.Value))
					{
						mbrDriverEntryButton.Value = "TEST";
					}
				}
			}


			if (mbrDriverEntryButton.Visible && String.IsNullOrWhiteSpace(mbrDriverEntryButton.Value))
			{
				TsMessageDialog.DisplayInfo(this, "Please enter your name.");
				return;
			}

			if (mbrCabEntryButton.Visible)
			{
				if (String.IsNullOrWhiteSpace(mbrCabEntryButton.Value))
				{
					TsMessageDialog.DisplayInfo(this, "Please enter the cab registration.");
					return;
				}

				string registrationEntryCriteria = TsDefectCategories.getCategory(mbrChecksFolder).getRegistrationEntryCriteria(); //empty string if bit isn't set
				// Outside odometer 23 and 24 the cab must follow the pattern. The entry is
				// trimmed, stripped of spaces and upper-cased, and must match the pattern's
				// length; each L position needs a letter and each N a digit, and other pattern
				// characters accept anything. With LLNN, "ab 12" becomes AB12 and passes, while
				// AB1 fails on length.
				if (!String.IsNullOrWhiteSpace(registrationEntryCriteria))
				{
					if (!(Odometer == 23 ||Odometer == 24))
					{
						bool passedVal = true;

						string cabEntry = mbrCabEntryButton.Value.Trim().Replace(" ", ""). ToUpper();
						if(cabEntry.Length == registrationEntryCriteria.Length)
						{
							for (int charIndex = 0; charIndex < registrationEntryCriteria.Length; charIndex++)
							{
								if (passedVal == false)
								{
									break;
								}

								switch (registrationEntryCriteria[charIndex])
								{
									case 'L':
										passedVal = Char.IsLetter(cabEntry[charIndex]);
										break;
									case 'N':
										passedVal = Char.IsDigit(cabEntry[charIndex]);
										break;
								}
							}
						}
						else
						{
							passedVal = false;
						}

						if (passedVal == false)
						{
							TsMessageDialog.DisplayInfo(this, "Please follow the pattern " + registrationEntryCriteria + " 'N' for Number 'L' for letter");
							return;
						}
					}
				}

			}

			// When the category forces a trailer number, NONE in any case or a blank value is
			// refused with the category's own message.
			if (TsDefectCategories.getCategory(mbrChecksFolder).forceTrailerNumberEntry())
			{
					if ((mbrTrailerEntryButton.Value.Trim().ToUpper().Equals("NONE") || String.IsNullOrWhiteSpace(mbrTrailerEntryButton.Value.Trim())))
					{
						TsMessageDialog.DisplayInfo(this, TsDefectCategories.getCategory(mbrChecksFolder).overloadEnterTrailerNumberString());
					return;
					}
			}

			if (String.IsNullOrEmpty(mbrTrailerEntryButton.Value))
			{
				
				if (TsCommunications.TrailerLegend() == "Trailer") {
					TsMessageDialog.DisplayInfo(this, "Please enter the trailer identification. If no trailer is attached, please enter the word NONE");
					
				}
				else
				{
					TsMessageDialog.DisplayInfo(this, "Please enter " + TsCommunications.TrailerLegend() + ". If not applicable please enter the word NONE");
				}
				return;
			}

			if (mbrOdometerButton.Visible && String.IsNullOrEmpty(mbrOdometerButton.Value))
			{
				TsMessageDialog.DisplayInfo(this, "Please enter an Odometer value.");
				return;
			}

            // Vehicle and defect data are refreshed for a cab that differs from the one stored at
            // construction when autofill is off, and always for a trailer check.
            if ((!mbrAutoFill && mbrCabEntryButton.Visible && mbrCabEntryButton.Value != mbrPreviousCab) || mbrIsTrailerCheck)
            {
                //this is an expensive operation
                Hide();
                TsPleaseWaitForm.Show();

                TsCommunications.updateDefectsAndVehicle(TsPersistentSettings.Company.Value, mbrCabEntryButton.Value);

                TsPleaseWaitForm.CloseQuietly();
            }

            // 24 is stored as 23 and 25 as 25, and mbrDialogResult becomes 3. Unless
            // ChecksNotRequired was set, a non-blank job number filter opens the old or simple job
            // list depending on OldPinLogon, and otherwise the main menu opens; no defects are
            // downloaded.
            if (Odometer == 24 || Odometer == 25)
			{
				if(Odometer == 24)
				{
					//setting odometer to 23 means demo
					mbrOdometerButton.Value = "23";
					TsPersistentSettings.LogonOdometer.Value = "23";
				}
				else
				{
					//setting odometer to 25 will bypass any vehicle check
					mbrOdometerButton.Value = "25";
					TsPersistentSettings.LogonOdometer.Value = "25";
				}

				mbrDialogResult = 3;

				if (!mbrChecksNotReq)
				{
					if (TsPersistentSettings.JobNumberFilter.Value.Trim() != "")
					{
                        if (TsStateSettings.OldPinLogon)
                        {
                            new frmJobList(null).Show();
                        }
                        else
                        {                            
                            new frmSimpleJobList(null, false).Show();
                        }
                    }
					else
					{
						new frmMainMenu(this, frmMainMenu.enmMenuTypes.MainMenu).Show();
					}
				}
				return;
			}

			TsPersistentSetting LogonOdometer = mbrLogon ? TsPersistentSettings.LogonOdometer : TsPersistentSettings.VehicleChecksOdometer;

			// Stores the odometer and finishes without a checklist, either for a logon that needs
			// no checks or when checks were marked not required but the odometer was still asked
			// for.
			if ((!ChecksRequired() && mbrLogon) || (mbrChecksNotReq&& mbrGetOdometer))
			{
				if(!mbrGetOdometer)
				{
					mbrOdometerButton.Value = "0";
				}

				LogonOdometer.Value = Odometer.ToString();
				mbrDialogResult = 3;

				if (!mbrLogon && !mbrChecksNotReq)
				{
					Close();
				}
			}
			else
			{
				TsCommunications.DefectStruct[] ExistingDefectList = new TsCommunications.DefectStruct[0];
				String exceptionInfo = "";
                LogonOdometer.Value = Odometer.ToString();
                Hide();

				if (!mbrAutoFill && !TsCommunications.CachedVehicleDefectsAvailable(mbrCabEntryButton.Value, mbrTrailerEntryButton.Value))
				{
					TsPleaseWaitForm.Show();
				}

				//download linked defects configured for this cab/trailer - do not change the config in anyway.

				int tryCount = 0;
				bool tryAgain = true;
				bool success = false;

				// Retries VehicleDefectCheck until it succeeds or HandleCommunicationException
				// clears tryAgain. That call receives tryAgain and tryCount by reference, and a
				// toast reports the attempt while tryCount is under 4.
				while (!success & tryAgain)
				{
					try
					{
						TsCommunications.VehicleDefectCheck(mbrCabEntryButton.Value, mbrTrailerEntryButton.Value, ref ExistingDefectList, ref exceptionInfo, true);
						success = true;
					}
					catch (Exception connectException)
					{
						String communicationMessage = "";

						TsConnectionManagement.HandleCommunicationException(
							new PlatformException(connectException, ""),
							ref communicationMessage, 
							ref tryAgain,
							ref tryCount);

						if (!tryAgain)
						{
							TsPleaseWaitForm.Close();
						}
						else if (tryCount < 4)
						{                                    
							new PlatformToast().showToastMessageShort("Attempt " + tryCount + "/3 trying to download existing defects.");
						}
					}
				}

				// On failure the checklist still opens with ExistingDefectList as the attempts
				// left it, which starts as an empty array.
				if (!success)
				{
					new PlatformToast().showToastMessageLong("Failed to download existing defects. No internet connection available.");
				}

				frmCheckList frmCheck = new frmCheckList(this, mbrCheckType,
														 ExistingDefectList, mbrCabEntryButton.Value,
														 mbrTrailerEntryButton.Value, mbrCheckListType,null,-1,"",mbrGdprTimestamp);

				TsPleaseWaitForm.Close();
				mbrDialogResult = 3;
				frmCheck.Show();
			}
		}
	
		/// <summary>
		/// Checks count as not required when the defect check file exists but is empty; otherwise
		/// they follow whether the maintenance module is enabled.
		/// </summary>
		private bool ChecksRequired()
		{
			if(TsDefectCategories.getCategory(TsPersistentSettings.DefectCheckType.Value).FileExists() && !TsDefectCategories.getCategory(TsPersistentSettings.DefectCheckType.Value).FileHasContent())
			{
				return false;
			}
			return TsCommunications.MaintenanceModuleEnabled();
		}

		private void ShowOkButton()
		{
			mbrOkButton.Visible = true;
		}

		public string getRegistration()
		{
			return mbrCabEntryButton.Value;
		}

		public string getTrailer()
		{
			return mbrTrailerEntryButton.Value;
		}

		/// <summary>
		/// Writes the Cab and Trailer values captured at construction back to persistent settings,
		/// so they return to what they held when this form opened.
		/// </summary>
		private class mbrBackout : EventHandler
		{
			public override void EventFired(ref object Param1)
			{
				frmCheckStart frmCheck = (frmCheckStart)ParentObject;
				TsPersistentSettings.Cab.Value = frmCheck.mbrPreviousCab;
				TsPersistentSettings.Trailer.Value = frmCheck.mbrPreviousTrailer; 
			}
		}
	}
}
