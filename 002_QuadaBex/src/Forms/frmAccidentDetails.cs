/*
 * Edits the accident part of the shared claim record held in frmClaimForm.CurrentData. Field
 * initializers prefill each entry button from that record. The constructor then picks the
 * claim-type choices, restores any saved date and time onto their buttons and wires up the
 * handlers. Date and time are written back to the record by their own click handlers as soon as
 * their dialogs return, while every other entry value is copied back only when the user backs out
 * of the panel. The photo button hands the record's photo identifier and count to a picture form,
 * and each picture sent adds one to the count.
 */
using TsPlatform;
using System;

namespace TelveTix
{
	public class frmAccidentDetails : TsPanelForm
	{
		TsLabel mbrDateLabel = new TsLabel("mbrDateLabel", "Accident Date", 0, 60, 220, 60, false, 10);
		TsButton mbrDateButton = new TsButton("mbrDateButton", 0, 80, 220, 40, TsDrawingEnums.enmButtonColor.Blue, "Enter Date", TsDrawingEnums.enmSymbol.None);
		TsLabel mbrTimeLabel = new TsLabel("mbrTimeLabel", "Accident Time", 0, 60, 220, 60, false, 10);
		TsButton mbrTimeButton = new TsButton("mbrTimeButton", 0, 80, 220, 40, TsDrawingEnums.enmButtonColor.Blue, "Enter Time", TsDrawingEnums.enmSymbol.None);

		/// <summary>
		/// This array is static, so every instance shares it and each run of the constructor
		/// replaces it. The claim-type button built from it is created in the constructor because
		/// its choices depend on the database key.
		/// </summary>
		static string[] mbrClaimTypes;
		TsEntryButton mbrClaimType;
		private static string[] mbrLightingConditions = new string[] { "Daylight", "Dusk", "Darkness" };
		private static string[] mbrAtmosphericsConditions = new string[] { "Clear", "Overcast", "Light Fog", "Thick Fog", "Sunny", "Rain" };
		private static string[] mbrRoadConditions = new string[] { "Dry", "Wet", "Ice", "Snow" };
		private static string[] mbrTrafficOptions = new string[] { "Light", "Congested", "Heavy", "N/A" };
		private static string[] mbrVehicleClasses = new string[] { "Class 1", "Class 2", "Van", "Car" };

		/// <summary>
		/// These initializers run before the constructor body, so CurrentData must already be set
		/// when the form is created. Null fields are shown as empty text.
		/// </summary>
		TsEntryButton mbrLighting = new TsEntryButton("mbrLighting", 0, 0, 220, 60, "Lighting", frmClaimForm.CurrentData.Lighting ?? "", TsPersistentSetting.enmKeyBoardOption.None, null, mbrLightingConditions, false, false, true, true);
		TsEntryButton mbrAtmospherics = new TsEntryButton("mbrAtmospherics", 0, 65, 220, 60, "Atmospheric Conditions", frmClaimForm.CurrentData.Atmospherics ?? "", TsPersistentSetting.enmKeyBoardOption.None, null, mbrAtmosphericsConditions, false, false, true, true);
		TsEntryButton mbrRoad = new TsEntryButton("mbrRoad", 0, 130, 220, 60, "Road Conditions", frmClaimForm.CurrentData.RoadConditions ?? "", TsPersistentSetting.enmKeyBoardOption.None, null, mbrRoadConditions, false, false, true, true);
		/// <summary>
		/// A stored speed may carry an mph suffix, which is stripped here so the numeric keyboard
		/// gets digits only. The back handler saves the value as entered and does not add the
		/// suffix back.
		/// </summary>
		TsEntryButton mbrEstimatedSpeed = new TsEntryButton("mbrEstimatedSpeed", 0, 195, 220, 60, "Estimated speed (MPH)", (frmClaimForm.CurrentData.EstimatedSpeed ?? "").Replace("mph", ""), TsPersistentSetting.enmKeyBoardOption.Numeric);
		TsEntryButton mbrResponsible = new TsEntryButton("mbrResponsable", 0, 260, 220, 60, "Are You Responsible?", frmClaimForm.CurrentData.Responsible ?? "", TsPersistentSetting.enmKeyBoardOption.None, null, new string[] { "Yes", "No" }, false, false, true, true);
		TsEntryButton mbrAccidentDescription = new TsEntryButton("mbrAccidentDescription", 0, 325, 220, 60, "Accident Description", frmClaimForm.CurrentData.AccidentDescription ?? "");
		TsEntryButton mbrLocation = new TsEntryButton("mbrLocation", 0, 325, 220, 60, "Accident Location", frmClaimForm.CurrentData.Location ?? "");
		TsEntryButton mbrOwnDamage = new TsEntryButton("mbrOwnDamage", 0, 325, 220, 60, "Own Damage", frmClaimForm.CurrentData.OwnDamage ?? "");
		TsEntryButton mbrTrafficConditions = new TsEntryButton("mbrTrafficConditions", 1, 2, 3, 4, "Traffic Conditions", frmClaimForm.CurrentData.TraficConditions ?? "", TsPersistentSetting.enmKeyBoardOption.None, null, mbrTrafficOptions, false, false, true, true);
		TsEntryButton mbrPolicePresent = new TsEntryButton("mbrPolicePresent", 1, 2, 3, 4, "Police Present", frmClaimForm.CurrentData.PolicePresent ?? "", TsPersistentSetting.enmKeyBoardOption.None, null, new string[] { "Yes", "No" }, false, false, true, true);
		TsEntryButton mbrPoliceDetails = new TsEntryButton("mbrPoliceDetails", 1, 2, 3, 4, "Police Details", frmClaimForm.CurrentData.PoliceDetails ?? "");
		TsEntryButton mbrOwnInjuries = new TsEntryButton("mbrOwnInjuries", 0, 325, 220, 60, "Own Injuries", frmClaimForm.CurrentData.OwnInjuries ?? "");
		TsEntryButton mbrVehicleClass = new TsEntryButton("mbrVehicleClass", 0, 325, 220, 60, "Vehicle Class", frmClaimForm.CurrentData.VehicleClass ?? "", TsPersistentSetting.enmKeyBoardOption.None, null, mbrVehicleClasses, false, false, true, true);

		string mbrTakePhotoMessage = "";
		int mbrRequiredAmount;
		TsButton mbrAddPhotos = new TsButton("mbrAddPhotos", 0, 385, 220, 40, TsDrawingEnums.enmButtonColor.Blue, "Add photos", TsDrawingEnums.enmSymbol.None);

		public frmAccidentDetails(TsForm ParentTsForm, int requiredAmount = 0, string takePhotoMessage = "") : base(ParentTsForm, "Accident Details", TsPanel.enmBackoutOptions.EnableBackout)
		{
			mbrRequiredAmount = requiredAmount;
			mbrTakePhotoMessage = takePhotoMessage;

			// One specific database key gets a shorter list of third-party claim types, and every
			// other key gets the general list.
			if (TsCommunications.DatabaseKey() == "DFDSLOG")
			{
				mbrClaimTypes = new string[] { "Hit Third Party Vehicle", "Hit By Third Party Vehicle", "Hit Third Party Property", "Other" };
			}
			else
			{
				mbrClaimTypes = new string[] { "Hit Third Party", "Hit By Third Party", "Theft", "Damage", "Driver Error", "Slow Manoeuvre", "Mirror Damage", "Unreported Damage", "Other" };
			}

			mbrClaimType = new TsEntryButton("mbrClaimType", 1, 2, 3, 4, "Claim Type", frmClaimForm.CurrentData.ClaimType ?? "", TsPersistentSetting.enmKeyBoardOption.None, null, mbrClaimTypes, false, false, true, true);

			// A saved date is recognised only by containing a slash, and a saved time only by
			// containing a colon. Anything else, including placeholder text, leaves the button
			// blue with its default legend, while a restored value turns it gray.
			if ((frmClaimForm.CurrentData.AccidentDate ?? "").Contains("/"))
			{
				mbrDateButton.setLegend(frmClaimForm.CurrentData.AccidentDate);
				mbrDateButton.ButtonColor = TsDrawingEnums.enmButtonColor.Gray;
			}
			if ((frmClaimForm.CurrentData.AccidentTime ?? "").Contains(":"))
			{
				mbrTimeButton.setLegend(frmClaimForm.CurrentData.AccidentTime);
				mbrTimeButton.ButtonColor = TsDrawingEnums.enmButtonColor.Gray;
			}

			Panel.AddObject(mbrDateLabel);
			Panel.AddObject(mbrDateButton);
			Panel.AddObject(mbrTimeLabel);
			Panel.AddObject(mbrTimeButton);
			Panel.AddObject(mbrLocation);
			Panel.AddObject(mbrLighting);
			Panel.AddObject(mbrAtmospherics);
			Panel.AddObject(mbrRoad);
			Panel.AddObject(mbrTrafficConditions);
			Panel.AddObject(mbrEstimatedSpeed);
			Panel.AddObject(mbrResponsible);
			Panel.AddObject(mbrOwnDamage);
			Panel.AddObject(mbrClaimType);
			Panel.AddObject(mbrAccidentDescription);
			Panel.AddObject(mbrPolicePresent);
			Panel.AddObject(mbrPoliceDetails);
			Panel.AddObject(mbrOwnInjuries);
			Panel.AddObject(mbrVehicleClass);
			Panel.AddObject(mbrAddPhotos);

            mbrAddPhotos.Click.AddEventHandler(new mbrPhotoButton_Click(), this);
			mbrDateButton.Click.AddEventHandler(new mbrDateButton_Click(), this);
			mbrTimeButton.Click.AddEventHandler(new mbrTimeButton_Click(), this);
			// BackOut fires when the user leaves the panel, and its handler is where the entry
			// buttons' values reach CurrentData.
			BackOut.AddEventHandler(new mbrBackButton_Click(), this);
		}

		/// <summary>
		/// Copies every entry button's current value into CurrentData. Date, time and photo count
		/// are not touched here because their own handlers store them.
		/// </summary>
		private class mbrBackButton_Click : TsEvent.EventHandler
		{
			public override void EventFired(ref object Param1)
			{
				frmAccidentDetails mbrFormAccidentDetails = (frmAccidentDetails)ParentObject;

				frmClaimForm.CurrentData.Lighting = mbrFormAccidentDetails.mbrLighting.Value;
				frmClaimForm.CurrentData.Atmospherics = mbrFormAccidentDetails.mbrAtmospherics.Value;
				frmClaimForm.CurrentData.RoadConditions = mbrFormAccidentDetails.mbrRoad.Value;
				frmClaimForm.CurrentData.EstimatedSpeed = mbrFormAccidentDetails.mbrEstimatedSpeed.Value;
				frmClaimForm.CurrentData.Responsible = mbrFormAccidentDetails.mbrResponsible.Value;
				frmClaimForm.CurrentData.AccidentDescription = mbrFormAccidentDetails.mbrAccidentDescription.Value;
				frmClaimForm.CurrentData.Location = mbrFormAccidentDetails.mbrLocation.Value;
				frmClaimForm.CurrentData.OwnDamage = mbrFormAccidentDetails.mbrOwnDamage.Value;
				frmClaimForm.CurrentData.ClaimType = mbrFormAccidentDetails.mbrClaimType.Value;
				frmClaimForm.CurrentData.TraficConditions = mbrFormAccidentDetails.mbrTrafficConditions.Value;
				frmClaimForm.CurrentData.PolicePresent = mbrFormAccidentDetails.mbrPolicePresent.Value;
				frmClaimForm.CurrentData.PoliceDetails = mbrFormAccidentDetails.mbrPoliceDetails.Value;
				frmClaimForm.CurrentData.OwnInjuries = mbrFormAccidentDetails.mbrOwnInjuries.Value;
				frmClaimForm.CurrentData.VehicleClass = mbrFormAccidentDetails.mbrVehicleClass.Value;
			}
		}

		public class mbrPhotoButton_Click : TsEvent.EventHandler
		{
			public override void EventFired(ref Object Param1, ref Object Param2, ref Object Param3)
			{
				frmAccidentDetails mbrForm = (frmAccidentDetails)ParentObject;
				string inputType = TsQuery.shouldUseNewPlatform(TsQuery.enmCoreModule.AccidentClaim) ? "AccidentClaims" : "";

				// PhotoCount is passed by reference. The new-platform check decides both the flag
				// argument and the input type, which is empty on the old platform. The required
				// amount and prompt text come from this form's constructor arguments.
				frmPictureOptions mbrPictureForm = new frmPictureOptions(mbrForm, frmClaimForm.CurrentData.PhotoUID, ref frmClaimForm.CurrentData.PhotoCount, TsQuery.shouldUseNewPlatform(TsQuery.enmCoreModule.AccidentClaim), inputType, mbrForm.mbrRequiredAmount, mbrForm.mbrTakePhotoMessage);
				// Each PictureSent event raises the record's photo count by one.
				mbrPictureForm.PictureSent += OnPictureSent;
				mbrPictureForm.Show();
			}

			private void OnPictureSent()
			{
				frmClaimForm.CurrentData.PhotoCount++;
			}
		}

		public class mbrDateButton_Click : TsEvent.EventHandler
		{
			public override void EventFired(ref Object Param1, ref Object Param2, ref Object Param3)
			{
				frmAccidentDetails mbrForm = (frmAccidentDetails)ParentObject;
				// The stored date is split on slashes, and its first three parts seed the dialog,
				// so at least three parts are expected. The dialog is given the date button, and
				// the code then reads that button's legend.
				string[] Bits = frmClaimForm.CurrentData.AccidentDate.Split('/');
				TsDateEntryDialog.Display(mbrForm, Bits[0], Bits[1], Bits[2], "Enter Accident Date", false, mbrForm.mbrDateButton);

				// If the legend still lacks a slash, no date was entered, so the record gets the
				// placeholder text, which the constructor will not treat as a date.
				if (mbrForm.mbrDateButton.getLegend().Contains("/"))
				{
					frmClaimForm.CurrentData.AccidentDate = mbrForm.mbrDateButton.getLegend();
				}
				else
				{
					frmClaimForm.CurrentData.AccidentDate = "Enter Accident Date";
				}
			}
		}

		public class mbrTimeButton_Click : TsEvent.EventHandler
		{
			public override void EventFired(ref Object Param1, ref Object Param2, ref System.Object Param3)
			{
				frmAccidentDetails mbrForm = (frmAccidentDetails)ParentObject;
				// These are the fallbacks when no valid time is stored: the current hour and
				// minute zero.
				Int32 Hour = DateTime.Now.Hour;
				Int32 Min = 0;
				string[] Bits = (frmClaimForm.CurrentData.AccidentTime ?? "").Split(':');

				// Parse failures are swallowed, so whatever parsed is kept. An empty record splits
				// into one empty part and throws at once, which leaves both fallbacks. "14" sets
				// Hour to 14 and then fails on the missing second part, which leaves Min at 0.
				// "14:05" gives 14 and 5.
				try
				{
					Hour = Convert.ToInt32(Bits[0]);
					Min = Convert.ToInt32(Bits[1]);
				}
				catch { }

				TsTimeEntryDialog.Display(mbrForm, Hour, Min, "Enter accident time", mbrForm.mbrTimeButton);
				// Only the first two colon-separated parts of the legend are kept, so a legend of
				// 14:05:30 is stored as 14:05. Without a colon, the record and the button stay
				// unchanged.
				if (mbrForm.mbrTimeButton.getLegend().Contains(":"))
				{
					String KeepHour = mbrForm.mbrTimeButton.getLegend().Split(':')[0];
					String KeepMin = mbrForm.mbrTimeButton.getLegend().Split(':')[1];
					frmClaimForm.CurrentData.AccidentTime = KeepHour + ":" + KeepMin;
					mbrForm.mbrTimeButton.ButtonColor = TsDrawingEnums.enmButtonColor.Gray;
				}
			}
		}
	}
}
