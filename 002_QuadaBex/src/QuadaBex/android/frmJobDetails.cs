/*
 * Builds the job detail screen for one job leg and handles its buttons. The constructor picks the
 * buttons and labels to add from the job data, device navigation support, server and persistent
 * settings, and the tacho state. It then binds handlers: some are delegates to private methods,
 * others are nested EventHandler classes that reach the form through ParentObject. The job struct
 * is kept in mbrJobStruct and passed by ref to recording calls and follow-up forms. Several
 * actions hide this form while a dialog runs, then show it again or close quietly back to the
 * parent job list.
 */
using Android.Content.PM;
using Android.Runtime;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TsPlatform;
using static TelveTix.TsStruct;
using EventHandler = TsPlatform.TsEvent.EventHandler;

namespace TelveTix
{
	public class frmJobDetails : TsPanelForm
	{
		/// <summary>
		/// Public so the static onSiteClick and the nested handler classes can read it and pass it
		/// by ref.
		/// </summary>
		public TsJobData.JobDataStructure mbrJobStruct;
		/// <summary>
		/// Passed by ref to frmOnSite and refreshed after on-site, accept and sequence changes.
		/// </summary>
		private TsForm mbrParentJobList;
		private TsButton mbrPreJobChecksButton;
		/// <summary>
		/// Only created when both ETA and Late apply; it then backs the merged Options button.
		/// </summary>
		private TsSelectionForm mbrOptionsSelectionForm;
		/// <summary>
		/// Built from the incoming job so it can pull message popups out of the notes and show the
		/// on-site popup later.
		/// </summary>
		private TsJobPopup mbrJobPopup;

		private TsButton mbrAddressButton = new TsButton("mbrAddressButton", 0, 5, 220, 40, TsDrawingEnums.enmButtonColor.Blue, "", TsDrawingEnums.enmSymbol.None);
		private TsValueButton mbrInstructionsValueButton = new TsValueButton("mbrInstructionsValueButton", 0, 55, 220, 40, "");
		private TsButton mbrNavigateButton = new TsButton("mbrNavigateButton", 0, 105, 105, 40, TsDrawingEnums.enmButtonColor.Blue, "Navigate", TsDrawingEnums.enmSymbol.None, true);
		private TsButton mbrTachoButton = new TsButton("mbrTachoButton", 115, 105, 105, 40, TsDrawingEnums.enmButtonColor.Amber, "Tacho", TsDrawingEnums.enmSymbol.Hammers, true);
		private TsButton mbrLateButton = new TsButton("mbrLateButton", 0, 155, 105, 40, TsDrawingEnums.enmButtonColor.Red, "Late", TsDrawingEnums.enmSymbol.None, true);
		/// <summary>
		/// Shares its position with the Late button and the Send SMS button, which is why the
		/// constructor merges ETA and Late into one Options button and moves Send SMS when Late
		/// applies.
		/// </summary>
		private TsButton mbrETAButton = new TsButton("mbrETAButton", 0, 155, 105, 40, TsDrawingEnums.enmButtonColor.Red, "ETA", TsDrawingEnums.enmSymbol.None, true);
		private TsButton mbrOnSiteButton = new TsButton("mbrOnSiteButton", 115, 155, 105, 40, TsDrawingEnums.enmButtonColor.Green, "On Site", TsDrawingEnums.enmSymbol.None, true);
		private TsButton mbrAcceptJobButton = new TsButton("mbrAcceptJobButton", 0, 0, 0, 0, TsDrawingEnums.enmButtonColor.Amber, "Accept Job", TsDrawingEnums.enmSymbol.None, true);
		private TsLabel mbrSequenceNumberLabel = new TsLabel("mbrSequenceNumber_Label", "Sequence Number", false, 10, 12);
		private TsButton mbrSequenceNumber = new TsButton("mbrSequenceNumber_Button", "Sequence Number", false, TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None);
		private TsNameValueLabel mbrContainerNumber = new TsNameValueLabel("mbrJobDetails1", 0, 200, 220, 60, "Load", "");
		private TsNameValueLabel mbrReferenceLabel = new TsNameValueLabel("mbrJobDetails2", 0, 265, 220, 60, "Reference", "");
		private TsNameValueLabel mbrNotesLabel = new TsNameValueLabel("mbrJobDetails3", 0, 330, 220, 60, "Notes", "");
		private TsNameValueLabel mbrJobNumber = new TsNameValueLabel("mbrJobDetails4", 0, 400, 220, 60, "Job Number", "");
		private TsNameValueLabel mbrShippingLabel = new TsNameValueLabel("mbrJobDetails5", 0, 465, 220, 60, "Shipping Details", "");
		private TsButton mbrContactsButton = new TsButton("mbrContactsButton", 0, 475, 220, 40, TsDrawingEnums.enmButtonColor.Blue, "Phone", TsDrawingEnums.enmSymbol.None, true);
		private TsButton mbrWarningPhone = new TsButton("mbrWarningPhone", 0, 155, 105, 40, TsDrawingEnums.enmButtonColor.Blue, "Send SMS", TsDrawingEnums.enmSymbol.None, true);

		/// <summary>
		/// The panel is built in a set order so that later checks, such as Panel.Contains for ETA
		/// and Late, see what earlier steps added.
		/// </summary>
		public frmJobDetails(string theTitle, TsForm ParentForm, TsJobData.JobDataStructure theJobStruct) : base(ParentForm, theTitle, TsPanel.enmBackoutOptions.EnableBackout)
		{
			mbrJobPopup = new TsJobPopup(theJobStruct);

			// Preview mode forces the job to be not doable. That skips marking the leg in
			// progress, labels the navigate button "Location" and hides the Tacho and On Site
			// buttons.
			if (TsCommunications.isInJobPreviewMode())
			{
				theJobStruct.Doable = false;
			}

			if (theJobStruct.Doable)
			{
				TsCommunications.SetLegInProgress(theJobStruct.LegKey);
			}

			// Assigned after the preview check, so the stored copy already carries the forced
			// Doable value.
			mbrJobStruct = theJobStruct;
			mbrParentJobList = ParentForm;

			// Asterisks are stripped from the address before it is shown.
			mbrAddressButton.setLegend(theJobStruct.Address.Replace("*", ""));
			Panel.AddObject(mbrAddressButton);

			var copilot = new PlatformCopilotInterface();
			var zenmeFenAppClient = new PlatformZenmeFenInterface();

			var lat = mbrJobStruct.Latitude.Trim();
			var lon = mbrJobStruct.Longitude.Trim();

			// The first navigation interface is enough on its own. The second also needs the GPS
			// module enabled and both coordinates to parse as numbers.
			if (copilot.NavigationAvailable() || (zenmeFenAppClient.NavigationAvailable() && TsJobData.GpsModuleEnabled() && TsUtils.isDouble(lat) && TsUtils.isDouble(lon)))
			{
				// The literal values "NK" and "." are rejected even when the first interface
				// passed the check above.
				if (lat != "NK" && lat != "." && lon != "NK" && lon != ".")
				{
					if (!theJobStruct.Doable)
					{
						mbrNavigateButton.setLegend("Location");
					}
					Panel.AddObject(mbrNavigateButton);
				}
			}

			if (theJobStruct.Doable)
			{
				if (TsJobData.TachoAndWorkingTimeEnabled() && !TsCommunications.HideTachoButton())
				{
					Panel.AddObject(mbrTachoButton);
				}
				Panel.AddObject(mbrOnSiteButton);
			}
			else if (TsTimeManagement.CurrentTachoIcon() == TsDrawingEnums.enmSymbol.POA | TsTimeManagement.CurrentTachoIcon() == TsDrawingEnums.enmSymbol.Bed)
			{
				Panel.AddObject(new TsPictureBox("myIcon", 115, 155, 40, 40, @"\program files\QuadaBexTS\bitmaps\Symbol" + TsTimeManagement.CurrentTachoIcon() + ".bmp"));
			}

			// Work out best display for legs times and instructions
			if (theJobStruct.AppointmentDateTime.TimeOfDay().TotalMinutes() == 0)
			{
				theJobStruct.Instructions = TsJobData.RemovePColonFromString(theJobStruct.Instructions);
				mbrInstructionsValueButton.Value = theJobStruct.Instructions.Replace(" Kg Kg", " Kg");

				// For two database keys, ETA is offered when the instructions mention delivering
				// for one key or collecting for the other.
				if (mbrJobStruct.DatabaseKey.ToLower() == "zensazo" && mbrInstructionsValueButton.Value.ToLower().IndexOf("deliver") != -1 ||
					mbrJobStruct.DatabaseKey.ToLower() == "calritro" && mbrInstructionsValueButton.Value.ToLower().IndexOf("collect") != -1)
				{
					Panel.AddObject(mbrETAButton);
				}
			}
			else
			{
				// A time range is shown only when the finish time is later than the start time and
				// the job is not container haulage, or the setting forces planned times. For
				// example, 08:00 and 10:30 give "08:00 - 10:30 " followed by the instructions.
				// Otherwise the short date and start time are used.
				if ((!theJobStruct.ContainerHaulage || TsStateSettings.AlwaysShowPlannedAppointmentTimes) &&
					theJobStruct.AppointmentFinishDateTime.TimeOfDay().TotalMinutes() > theJobStruct.AppointmentDateTime.TimeOfDay().TotalMinutes())
				{
					String apt_start = theJobStruct.AppointmentDateTime.Hour().ToString("00") + ":" + theJobStruct.AppointmentDateTime.Minute().ToString("00");
					String apt_end = theJobStruct.AppointmentFinishDateTime.Hour().ToString("00") + ":" + theJobStruct.AppointmentFinishDateTime.Minute().ToString("00");
					mbrInstructionsValueButton.Value = apt_start + " - " + apt_end + " " + theJobStruct.Instructions;
				}
				else
				{
					mbrInstructionsValueButton.Value = theJobStruct.AppointmentDateTime.ToShortDateString() + " " + theJobStruct.AppointmentDateTime.ToShortTimeString() + " " + theJobStruct.Instructions;
				}

				// Applied to the full composed text, so the prefix and the instructions are
				// cleaned together.
				mbrInstructionsValueButton.Value = TsJobData.RemovePColonFromString(mbrInstructionsValueButton.Value).Replace(" Kg Kg", " Kg");

				// If job instructions contain an ETA trigger, show the ETA button
				foreach (var etaTrigger in TsCommunications.ETAButtonTriggers)
				{
					if (mbrInstructionsValueButton.Value.ToLower().Contains(etaTrigger))
					{
						Panel.AddObject(mbrETAButton);
						break;
					}
				}

				// Late setting is always available unless specifically disabled at server
				if (TsJobData.LateReason1Options().Length != 0 && TsJobData.LateReason1Options()[0].Length > 0)
				{
					// The Bed icon hides the button, but the SMS button below is still moved.
					if (TsTimeManagement.CurrentTachoIcon() != TsDrawingEnums.enmSymbol.Bed)
					{
						Panel.AddObject(mbrLateButton);
					}

					if (theJobStruct.LateSent)
					{
						// Gray marks that a late notice was already sent for this job.
						mbrLateButton.ButtonColor = TsDrawingEnums.enmButtonColor.Gray;
					}
					// Move the button up the form as there's no space down there
					mbrWarningPhone.Top = 550;
					mbrWarningPhone.Width = 220;
				}
			}
			Panel.AddObject(mbrInstructionsValueButton);

			// Add  button for pre-job inspection
			var folderForPreJobCheck = TsDefectCategories.getFolder("Pre-Job", TsPersistentSettings.VehicleType.Value, mbrJobStruct.Action);
			if (folderForPreJobCheck != null)
			{
				var colour = mbrJobStruct.PreJobsCheckCompleted ? TsDrawingEnums.enmButtonColor.Gray : TsDrawingEnums.enmButtonColor.White;
				mbrPreJobChecksButton = new TsButton("mbrPreJobChecksButton", TsDefectCategories.getCategory(folderForPreJobCheck).getPreJobCheckButtonName(), false, colour, TsDrawingEnums.enmSymbol.None);
				// If initialisation fails, a diagnostic email is queued and the button is still
				// added.
				try
				{
					TsDefectCategories.Initialize(folderForPreJobCheck);
				}
				catch (Exception e)
				{
					TsCommunications.QueueDiagnosticEmail(e, "");
				}
				Panel.AddObject(mbrPreJobChecksButton.Click.AddEventHandler(mbrPreJobChecks_Clicked));
			}

			// Accepting is only offered at the start of a leg that has not been accepted yet.
			if (!mbrJobStruct.Accepted && mbrJobStruct.LegStartFinish == TsJobData.enmStartFinish.StartOfLeg)
			{
				Panel.AddObject(mbrAcceptJobButton);
			}

			// Editing is allowed only when LegIndexes splits into at most one entry on '|'. The
			// stored sequence is zero-based and shown one-based, so a stored 4 shows as "5".
			if (TsStateSettings.AdjustSequenceNumberEnabled && mbrJobStruct.LegIndexes.Split(new char[] { '|' }).Length <= 1)
			{
				int actualSequenceNumber = theJobStruct.SequenceNumber + 1;
				mbrSequenceNumber.setLegend(actualSequenceNumber.ToString());
				Panel.AddObjects(mbrSequenceNumberLabel, mbrSequenceNumber.Click.AddEventHandler(mbrSequenceNumber_Clicked));
			}

			if (!string.IsNullOrEmpty(theJobStruct.LoadDetails))
			{
				// The barcode block "B:[...]" is removed from the load details before they are
				// displayed.
				var loadDetails = theJobStruct.LoadDetails.Replace("B:[" + TsJobData.extractBarcodesFromString(theJobStruct.LoadDetails) + "]", "");
				if (loadDetails.StartsWith(theJobStruct.ContainerNumber))
				{
					mbrContainerNumber.Value = loadDetails;
				}
				else
				{
					// The container number is prefixed when the details don't already start with
					// it, so container "ABC1" and details "XYZ" give "ABC1|XYZ".
					mbrContainerNumber.Value = theJobStruct.ContainerNumber + "|" + loadDetails;
				}
				mbrContainerNumber.SetName("Details");
			}
			else
			{
				if (mbrJobStruct.ContainerHaulage)
				{
					mbrContainerNumber.SetName("Container Number");
				}
				mbrContainerNumber.Value = theJobStruct.ContainerNumber;
			}

			// Needs a non-blank number starting with "07" and a configured approaching message.
			// The trimmed number is kept in Tag for the click handler.
			if (!string.IsNullOrEmpty(theJobStruct.WarningPhone.Trim()) && theJobStruct.WarningPhone.StartsWith("07") && !string.IsNullOrWhiteSpace(TsPersistentSettings.ApproachingSmsMessage.Value))
			{
				mbrWarningPhone.Tag = theJobStruct.WarningPhone.Trim();
				Panel.AddObject(mbrWarningPhone);
			}

			mbrReferenceLabel.Value = theJobStruct.Reference;
			mbrNotesLabel.Value = mbrJobPopup.ExtractAllMessagePopups(theJobStruct.Notes.Trim().Replace("\n ", "\n"));
			mbrJobNumber.Value = theJobStruct.JobNumber;
			// For one company setting, when there are notes, the notes label takes the first
			// identifier and the load and reference labels shift down one.
			if (TsPersistentSettings.Company.Value.Equals("ELNORIX") && !string.IsNullOrWhiteSpace(mbrNotesLabel.Value))
			{
				mbrNotesLabel.Name = "mbrJobDetails1";
				mbrContainerNumber.Name = "mbrJobDetails2";
				mbrReferenceLabel.Name = "mbrJobDetails3";
			}
			Panel.AddObjects(mbrContainerNumber, mbrReferenceLabel, mbrNotesLabel, mbrJobNumber);

			if (!string.IsNullOrEmpty(theJobStruct.ShippingDetails.Trim()))
			{
				mbrShippingLabel.Value = theJobStruct.ShippingDetails;
				Panel.AddObject(mbrShippingLabel);
				// Shipping details take the 65-pixel slot at 465, so the Phone button moves from
				// 475 to 540.
				mbrContactsButton.Top += 65;
			}

			Panel.AddObject(mbrContactsButton);

			// Attach the actual event handlers to the buttons
			mbrAddressButton.Click.AddEventHandler(mbrAddress_Click);
			// Passing this sets ParentObject, which the nested handler classes cast back to this
			// form.
			mbrOnSiteButton.Click.AddEventHandler(new mbrOnSiteButton_Click(), this);
			mbrNavigateButton.Click.AddEventHandler(new mbrNavigateButton_Click(), this);
			mbrTachoButton.Click.AddEventHandler(new mbrTachoButton_Click(), this);
			mbrWarningPhone.Click.AddEventHandler(new mbrWarningPhone_Click(), this);
			mbrContactsButton.Click.AddEventHandler(new mbrContactsButton_Click(), this);
			mbrAcceptJobButton.Click.AddEventHandler(mbrAcceptJob_Clicked);

			// Both buttons sit at the same spot, so Late is dropped and the ETA button becomes an
			// Options button that opens a two-choice selection form.
			if (Panel.Contains(mbrETAButton) && Panel.Contains(mbrLateButton))
			{
				Panel.RemoveObject(mbrLateButton);
				mbrETAButton.setLegend("Options");

				mbrOptionsSelectionForm = new TsSelectionForm(null, "Options");
				mbrOptionsSelectionForm.AddButton("ETA", TsDrawingEnums.enmButtonColor.Red);
				mbrOptionsSelectionForm.AddButton("Late", TsDrawingEnums.enmButtonColor.Red);
				mbrETAButton.Click.AddEventHandler(new OptionsButton_Click(), this);
			}
			else
			{
				mbrLateButton.Click.AddEventHandler(new mbrLateButton_Click(), this);
				mbrETAButton.Click.AddEventHandler(new mbrETAButton_Click(), this);
			}
		}

		private void mbrAddress_Click()
		{
			// The address form gets the job by ref, so edits it makes reach mbrJobStruct.
			new frmJobAddress(mbrAddressButton.getLegend(false), this, ref mbrJobStruct).Show(false);
		}

		/// <summary>
		/// Shared with job list screens. The parent is either this form or an iJobList. It is
		/// hidden while the driver confirms and shown again on cancel.
		/// </summary>
		public static void onSiteClick(TsForm parent, ref TsJobData.JobDataStructure jobStruct)
		{
			parent.Hide();
			var confirmMessage = "Please confirm that you are definitely on site at {" + jobStruct.theName + "}";
			// For one company setting, the GPS distance in kilometres to the job is checked.
			// Coordinates that fail to parse become 0, which skips the warning. The warning also
			// needs a positive latitude and a positive threshold.
			if (TsPersistentSettings.Company.ToString().Equals("CALRITRO"))
			{
				var gps = PlatformGps.Instance;
				double currentLongitude = gps.CurrentLongitude();
				double currentLatitude = gps.CurrentLatitude();
				double.TryParse(jobStruct.Longitude, out double jobLongitude);
				double.TryParse(jobStruct.Latitude, out double jobLatitude);
				double distance = GeoCodeCalc.CalcDistance(currentLatitude, currentLongitude, jobLatitude, jobLongitude, GeoCodeCalcMeasurement.Kilometers);
				if (jobLongitude != 0 && jobLatitude > 0 && TsStateSettings.OnsiteWarningMaxDistance > 0 && distance > TsStateSettings.OnsiteWarningMaxDistance)
				{
					confirmMessage = "Your measured location does not match the job location. Are you sure you want to proceed?";
				}
			}
			if (!TsMessageDialog.DisplayConfirm(null, confirmMessage, "On Site", TsDrawingEnums.enmButtonColor.Green, TsDrawingEnums.enmSymbol.None, true))
			{
				parent.Show(false);
				return;
			}
			var zenmefenAppClient = new PlatformZenmeFenInterface();
			// Runs only after confirmation, so a cancelled arrival keeps the active route.
			zenmefenAppClient.ClearRoute();          // Clear any ZenmeFen routes
			// The current trailer setting is copied into the job before it is recorded as on site.
			jobStruct.TrailerNumber = TsPersistentSettings.Trailer.Value;
			TsJobData.RecordOnSite(ref jobStruct); // Record this jobStruct as ON SITE / ARRIVE

			// Exact type match, so a subclass of this form takes the job-list branch.
			if (parent.GetType() == typeof(frmJobDetails))
			{
				frmJobDetails jobDetailsForm = parent as frmJobDetails;
				
				(jobDetailsForm.mbrParentJobList as iJobList)?.RefreshJobList();

				(parent as frmJobDetails).mbrJobPopup.ShowPopup(TsJobPopup.enumOnSiteOrFinish.OnSite);

				// The on-site form takes over this form's title, parent list and job, then this
				// form closes without returning to the list.
				new frmOnSite(jobDetailsForm.mbrTopLabel.getLegend(false), ref jobDetailsForm.mbrParentJobList, jobDetailsForm.mbrJobStruct).Show(false);
				parent.CloseQuietly();
			}
			else
			{
				(parent as iJobList).RefreshJobList();
				parent.Show(false);
			}
		}

		private void mbrAcceptJob_Clicked()
		{
			Hide();

			var jobListForm = ParentForm as frmJobList;
			if (TsMessageDialog.DisplayConfirm(null, "Are you sure you want to accept this job?", "Accept", TsDrawingEnums.enmButtonColor.Amber, TsDrawingEnums.enmSymbol.None, true))
			{
				// The job list is refreshed only on confirmation, but the parent is shown and this
				// form closed either way.
				TsJobData.RecordAccepted(ref mbrJobStruct);
				jobListForm.RefreshJobList();
			}

			ParentForm.Show(false);
			CloseQuietly();
		}

		private void mbrSequenceNumber_Clicked()
		{
			Hide();
			var jobListForm = ParentForm as frmJobList;

			var newSequenceNumber = TsKeyboardDialog.Display(null, mbrSequenceNumber.getLegend(false), "Sequence Number", TsPersistentSetting.enmKeyBoardOption.NumericNoDecimal, false, true, TsPersistentSetting.enmKeyBoardOption.None, false, false);
			// No change is made when the entry is blank or the same as the shown value; the form
			// is shown again.
			if (!mbrSequenceNumber.getLegend(false).Equals(newSequenceNumber) && !string.IsNullOrWhiteSpace(newSequenceNumber))
			{
				int oldSequenceNumber = int.Parse(mbrSequenceNumber.getLegend(false)) - 1;
				// Converts back to zero-based, with "0" kept as 0. Entering "7" over a shown "5"
				// stores 6 and passes the old value 4.
				int unadjustedSequenceNumber = newSequenceNumber.Trim().Equals("0") ? 0 : int.Parse(newSequenceNumber) - 1;
				mbrSequenceNumber.setLegend(newSequenceNumber);
				mbrJobStruct.SequenceNumber = unadjustedSequenceNumber;

				// Returns the legs whose sequence shifted; each new number is queued for the
				// server.
				List<LegStruct> legsToAdjust = TsJobData.RecordSequenceNumber(ref mbrJobStruct, oldSequenceNumber);
				foreach (LegStruct legDetails in legsToAdjust)
				{
					TsCommunications.QueueAdjustSequenceNumber(legDetails.ID, legDetails.fldSequenceNumber);
				}
				jobListForm.RefreshJobList();
				ParentForm.Show(false);
				CloseQuietly();
			}
			else
			{
				Show(false);
			}
		}

		/// <summary>
		/// Invoke the pre-job checklist form and record the check
		/// as complete when it is done
		/// </summary>
		private void mbrPreJobChecks_Clicked()
		{
			TsCommunications.DefectStruct[] defectDetails = null;
			var folder = TsDefectCategories.getFolder("Pre-Job", TsPersistentSettings.VehicleType.Value, mbrJobStruct.Action);
			// The checklist starts with no defects.
			defectDetails = new TsCommunications.DefectStruct[0];

			var clform = new frmCheckList(this, CheckTypes.PreJob, defectDetails, TsPersistentSettings.Cab.Value,
				TsPersistentSettings.Trailer.Value, mbrJobStruct.Action, null, mbrJobStruct.LegKey, "", -1);

			int result = 0;
			// If single special check there's no need to show the intermediate screen
			if (clform.isSingleSpecialCheck())
			{
				// A single special check skips the intermediate screen and counts as done, the
				// same as a dialog result of 3.
				result = 3;
			}
			else
			{
				result = clform.ShowDialog(false);
			}

			if (result == 3)
			{
				TsJobData.RecordPreJobsCheckComplete(ref mbrJobStruct);
				// Gray matches the colour the constructor uses for a completed check.
				mbrPreJobChecksButton.ButtonColor = TsDrawingEnums.enmButtonColor.Gray;
			}
		}

		private class mbrOnSiteButton_Click : EventHandler
		{
			public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
			{
				// The form's own mbrJobStruct is passed by ref so the on-site record updates the
				// stored job.
				onSiteClick(ParentObject as TsForm, ref (ParentObject as frmJobDetails).mbrJobStruct);
			}
		}

		private class mbrNavigateButton_Click : EventHandler
		{
			public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
			{
				var form = (frmJobDetails)ParentObject;

				var copilot = new PlatformCopilotInterface();
				var zenmeFenAppClient = new PlatformZenmeFenInterface();
				var langDirectory = new PlatformDirectory(@"\Storage Card\svox");		//Check for existance of language pack

				// On Android with no first navigator, where voice is expected but the language
				// folder is missing, the driver is sent to install the pack and no navigation
				// runs.
				if (PlatformDeviceDetails.DeviceIsAndroid() && !copilot.NavigationAvailable() && TsCommunications.CheckForVoice() && !langDirectory.Exists())
				{
					// No native satnav, and no TTS but should have one, download
					var status = new PlatformDeviceLockdown().SystemIsUnlocked();

					// The download is offered only if the device lockdown is unlocked. Otherwise,
					// or if declined, a setup message is shown.
					if (status && TsMessageDialog.DisplayConfirm(form, "The satnav language pack is not installed on this device.", "Download", TsDrawingEnums.enmButtonColor.Green, TsDrawingEnums.enmSymbol.None, true))
					{
						var installLanguagePack = new PlatformApplyNewVersion();
						// Set before launching another app, here and before each navigation launch
						// below.
						TsStateSettings.TemporarilyUnlockLockdown = true;
						new PlatformToast().showToastMessageShort("Launching Store");
						installLanguagePack.LaunchStore("com.svox.langpack.installer");
					}
					else
					{
						TsMessageDialog.DisplayOk(form, "This device has not been correctly setup for satnav, please contact Zenvitec support.", "Message", true);
					}
					return;
				}

				if (copilot.NavigationAvailable())
				{
					form.Hide();

					if (TsMessageDialog.DisplayConfirm(form, "When completed with CoPilot please Exit from the CoPilot application to return to Zenvitec", "Navigate", TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None, true))
					{
						new PlatformToast().showToastMessageShort("Launching Maps");
						TsStateSettings.TemporarilyUnlockLockdown = true;
						// Coordinates are parsed with the invariant culture, so a '.' decimal
						// separator works under any device locale.
						copilot.NavigateTo(form.mbrJobStruct.theName, form.mbrJobStruct.Postcode, Double.Parse(form.mbrJobStruct.Latitude.ToString(), CultureInfo.InvariantCulture), Double.Parse(form.mbrJobStruct.Longitude.ToString(), CultureInfo.InvariantCulture));
					}
					else
					{
						form.Show(false);
					}
					return;
				}

				if (zenmeFenAppClient.NavigationAvailable())
				{
					form.Hide();
					// The exit-instructions confirmation is only asked on Android with lockdown
					// installed; otherwise navigation starts at once.
					if (!PlatformDeviceDetails.DeviceIsAndroid() || !PlatformDeviceDetails.LockdownIsInstalled() || 
						TsMessageDialog.DisplayConfirm(form, PlatformZenmeFenInterface.ExitInstructions(), "Navigate", TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None, true))
					{
						TsStateSettings.TemporarilyUnlockLockdown = true;
						// The clicked button's legend, "Navigate" or "Location", is passed along
						// with the coordinates.
						zenmeFenAppClient.NavigateTo(Double.Parse(form.mbrJobStruct.Latitude, CultureInfo.InvariantCulture), Double.Parse(form.mbrJobStruct.Longitude, CultureInfo.InvariantCulture), (Param1 as TsButton).getLegend(false));
					}
					else
					{
						form.Show(false);
					}
				}
			}
		}

		private class mbrTachoButton_Click : EventHandler
		{
			public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
			{
				new frmTachoMode((frmJobDetails)ParentObject).Show(false);
			}
		}

		private class mbrLateButton_Click : EventHandler
		{
			public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
			{
				var form = (frmJobDetails)ParentObject;
				// For one company setting, late advice is not sent from the device and the driver
				// is told to contact the operator.
				if (TsPersistentSettings.Company.Value.ToUpper() == "ELNORIX")
				{
					TsMessageDialog.DisplayOk(form, "Please contact your operator", "Message", true);
				}
				else
				{
					// Receives the Late button as well as the job.
					new frmLateAdvice(form, form.mbrJobStruct, form.mbrLateButton).Show(false);
				}
			}
		}

		private class mbrETAButton_Click : EventHandler
		{
			public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
			{
				var form = ParentObject as frmJobDetails;
				form.Hide();
				int hour = PlatformDateTime.Now().Hour();
				int minute = PlatformDateTime.Now().Minute();

				var timePickerResult = new TsButton("ETAButton", 0, 0, 0, 0, TsDrawingEnums.enmButtonColor.Blue, "Enter ETA", TsDrawingEnums.enmSymbol.None, true);

				// The chosen time is written into the temporary button's legend. It starts as
				// "Enter ETA", so a ':' shows a time was picked.
				TsTimeEntryDialog.Display(null, hour, minute, "Enter ETA", timePickerResult);

				if (timePickerResult.getLegend(false).IndexOf(":") != -1)
				{
					var hm = timePickerResult.getLegend(false).Split(':');
					hour = PlatformString.ConvertToInt(hm[0]);
					minute = PlatformString.ConvertToInt(hm[1]);


					// Transmit the ETA
					TsCommunications.QueueLateAdvice(form.mbrJobStruct.DatabaseKey, form.mbrJobStruct.LegKey, hour, minute, "ETA advice", "ETA advice", "", form.mbrJobStruct.LegStartFinish.ToString(), form.mbrJobStruct.Server);
					TsMessageDialog.DisplayOk(null, "ETA has been sent", "Message", true);
				}
				// Shown again whether or not an ETA was sent.
				form.Show(false);
			}
		}

		private class OptionsButton_Click : EventHandler
		{
			public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
			{
				var form = (frmJobDetails)ParentObject;
				form.Hide();
				// A result of 3 means a choice was made; any other result shows the form again.
				if (form.mbrOptionsSelectionForm.ShowDialog(false) == 3)
				{
					var theOption = form.mbrOptionsSelectionForm.GetSelectedButton().getLegend(false);
					if (theOption.ToLower() == "eta")
					{
						// Neither handler reads its parameters, so one null variable fills all
						// three ref slots.
						object dummyArg = null;
						new mbrETAButton_Click { ParentObject = form }
								.EventFired(ref dummyArg, ref dummyArg, ref dummyArg);
					}
					else if (theOption.ToLower() == "late")
					{
						object dummyArg = null;
						new mbrLateButton_Click { ParentObject = form }
								.EventFired(ref dummyArg, ref dummyArg, ref dummyArg);
					}
					else
					{
						form.Show(false);
					}
				}
				else
				{
					form.Show(false);
				}
			}
		}

		private class mbrWarningPhone_Click : EventHandler
		{
			public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
			{
				// Param1 is the clicked Send SMS button, whose Tag holds the trimmed phone number
				// set in the constructor.
				var theButton = (TsObject)Param1;
				var savedForm = (frmJobDetails)ParentObject;
				if (TsMessageDialog.DisplayConfirm(savedForm, "This will send a message to the delivery site advising that you will be with them shortly. Are you sure you want to send this message?", "Send", TsDrawingEnums.enmButtonColor.Green, TsDrawingEnums.enmSymbol.None, true))
				{
					TsSmsMessaging.SendSMS(Convert.ToString(((TsButton)theButton).Tag), TsPersistentSettings.ApproachingSmsMessage.Value);
				}
			}
		}

		private class mbrContactsButton_Click : EventHandler
		{
			public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
			{
				// Opens the contact options with every option enabled.
				new frmContactOptions((frmJobDetails)ParentObject, frmContactList.enmListOptions.AllOptions).Show(false);
			}
		}
	}
}
