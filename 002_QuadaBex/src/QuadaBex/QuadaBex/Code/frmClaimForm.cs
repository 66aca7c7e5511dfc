/*
 * Runs the accident claim. A menu of buttons opens sub-forms that each fill part of the one static
 * CurrentData record. Send validates that record, optionally runs an accident check and a full
 * vehicle check, then queues the record and clears it. Because CurrentData is static and only
 * created when null, a claim that was started but not sent is still there when the form is opened
 * again, and the sub-forms read and write it directly. The required photo count and its prompt
 * come from a persistent setting and are enforced at send time.
 */
using System;
using System.Linq;
using TsPlatform;
using static TelveTix.TsCommunications;
using static TelveTix.TsDrawingEnums;

namespace TelveTix
{
    public class frmClaimForm : TsPanelForm
    {
        TsButton mbrAccidentDetailsButton = new TsButton("mbrAccidentDetailsButton", 0, 0, 220, 40, enmButtonColor.Blue, "Accident Details", enmSymbol.None);
        TsButton mbrDriverDetailsButton = new TsButton("mbrDriverDetailsButton", 0, 0, 220, 50, enmButtonColor.Blue, "Driver Details", enmSymbol.None);
        TsButton mbrThirdPartyDetailsButton = new TsButton("mbrThirdPartyDetailsButton", 0, 40, 220, 40, enmButtonColor.Blue, "Third Party Details", enmSymbol.None);
        TsButton mbrSendButton = new TsButton("mbrSendButton", 0, 80, 220, 40, enmButtonColor.Green, "Send", enmSymbol.None);
        TsButton mbrInsuranceDetails = new TsButton("mbrInsuranceButton", 0, 80, 220, 40, enmButtonColor.Blue, "Insurance Details", enmSymbol.None);
        TsButton mbrWitnessDetailsButton = new TsButton("mbrWitnessDetails", 0, 80, 220, 40, enmButtonColor.Blue, "Witness Details", enmSymbol.None);
        /// <summary>
        /// Number of photos the claim must have before it can be sent. It stays 0, meaning no
        /// requirement, unless the setting parses.
        /// </summary>
        private int mbrRequiredAmount;
        private string mbrTakePhotoMessage = "";
        /// <summary>
        /// Shared draft of the claim. Sub-forms such as frmClaimThirdParty dereference it in their
        /// field initialisers, so it must be non-null before any of them is built, which this
        /// constructor ensures.
        /// </summary>
        public static TsStruct.AccidentClaimForm CurrentData;

        public frmClaimForm(TsForm ParentTsForm) : base(ParentTsForm, "Accident Claim", TsPanel.enmBackoutOptions.EnableBackout, true)
        {
            // The setting is expected as count|message. For example, "3|Photograph all damage"
            // gives mbrRequiredAmount 3 and that prompt. Any other number of parts keeps both
            // defaults. A count that does not parse sets mbrRequiredAmount to 0 through TryParse
            // and keeps the empty message.
            if (!string.IsNullOrWhiteSpace(TsPersistentSettings.AccidentRequiredPhotosString.Value))
            {
                var data = TsPersistentSettings.AccidentRequiredPhotosString.Value.Split('|');
                if (data.Length == 2)
                {
                    if (int.TryParse(data[0], out mbrRequiredAmount))
                    {
                        mbrTakePhotoMessage = data[1];
                    }
                }
            }

            if (frmClaimForm.CurrentData == null)
            {
                frmClaimForm.CurrentData = new TsStruct.AccidentClaimForm();
                // The photo identifier is the database key, then the user key, then the first 12
                // characters of the current tick count as text. It is set once per claim and kept
                // until the claim is sent.
                frmClaimForm.CurrentData.PhotoUID = TsCommunications.DatabaseKey() + TsCommunications.UserKey().ToString() + PlatformDateTime.Now().TicksAsString().Substring(0, 12);
                frmClaimForm.CurrentData.PhotoCount = 0;
            }

            // These defaults only fill empty fields, so values entered on an earlier visit to this
            // form are kept.
            if (string.IsNullOrEmpty(CurrentData.AccidentDate))
            {
                CurrentData.AccidentDate = PlatformDateTime.Now().ToShortDateString();
            }
            if (string.IsNullOrWhiteSpace(CurrentData.DriverEnteredName) &&
                !string.IsNullOrWhiteSpace(TsPersistentSettings.ChecksDriverName.Value))
            {
                CurrentData.DriverEnteredName = TsPersistentSettings.ChecksDriverName.Value;
            }

            Panel.AddObject(mbrAccidentDetailsButton);
            Panel.AddObject(mbrDriverDetailsButton);
            Panel.AddObject(mbrThirdPartyDetailsButton);
            Panel.AddObject(mbrWitnessDetailsButton);

            // The insurance button is only shown when there is insurance text to display.
            if (TsCommunications.InsuranceDetails != "")
            {
                Panel.AddObject(mbrInsuranceDetails);
            }
            Panel.AddObject(mbrSendButton);

            mbrAccidentDetailsButton.Click.AddEventHandler(mbrAccidentDetailsButton_Click);
            mbrDriverDetailsButton.Click.AddEventHandler(mbrDriverDetailsButton_Click);
            mbrThirdPartyDetailsButton.Click.AddEventHandler(mbrThirdPartyDetailsButton_Click);
            mbrWitnessDetailsButton.Click.AddEventHandler(mbrWitnessDetails_Click);
            mbrInsuranceDetails.Click.AddEventHandler(mbrInsuranceDetails_Click);
            mbrSendButton.Click.AddEventHandler(mbrSendButton_Click);
        }

        public void mbrWitnessDetails_Click()
        {
            var witness = new frmWitnessDetails(this);
            witness.Show(false);
        }

        /// <summary>
        /// Validation comes first and returns without changing anything, so a failed send can be
        /// retried. After that the order matters. The record is completed with the speed unit and
        /// the current cab and trailer. The optional check forms are run as dialogs so their
        /// identifiers can be stored on the record. Only then is the record queued, and CurrentData
        /// is cleared so the next claim starts fresh.
        /// </summary>
        public void mbrSendButton_Click()
        {
            if (!CheckForCompletion())
            {
                return;
            }
            // The unit is added only after validation has passed; an entered 30 is sent as 30mph.
            CurrentData.EstimatedSpeed += "mph";

            CurrentData.Registration = TsPersistentSettings.Cab.Value;
            CurrentData.Trailer = TsPersistentSettings.Trailer.Value;

            // An accident check list runs only when the defect categories return a non-blank list
            // for the Accident type. That string is passed straight to frmCheckList.
            var DefectCheckList = TsDefectCategories.CheckDefectFolderContainsCheckType("Accident");
            if (!string.IsNullOrWhiteSpace(DefectCheckList))
            {
                var AccidentCheck = new frmCheckList(null, CheckTypes.Accident, new DefectStruct[] { }, TsPersistentSettings.Cab.Value, TsPersistentSettings.Trailer.Value , DefectCheckList, null, -1, "", -1);
                AccidentCheck.ShowDialog(true);

                // The static identifier is read straight after the dialog, before the next check
                // list could replace it.
                CurrentData.AccidentCheckIdentifier = frmCheckList.CurrentCheckIdentifier;
                AccidentCheck.CloseQuietly();
            }

            if (TsStateSettings.CompleteCheckAfterAccident)
            {
                TsCommunications.DefectStruct[] EmptyList = new TsCommunications.DefectStruct[0];
                string HumanDescription = "";
                // VehicleDefectCheck fills EmptyList by ref with the vehicle's defects, and the
                // logon check list below starts from them.
                TsCommunications.VehicleDefectCheck(TsPersistentSettings.Cab.Value, TsPersistentSettings.Trailer.Value, ref EmptyList, ref HumanDescription, true);

                var NewCheck = new frmCheckList(null, CheckTypes.Logon, EmptyList, TsPersistentSettings.Cab.Value, TsPersistentSettings.Trailer.Value, "", null, -1, "", -1);
                NewCheck.ShowDialog(true);

                CurrentData.VehicleCheckIdentifier = frmCheckList.CurrentCheckIdentifier;
                NewCheck.CloseQuietly();
            }

            TsCommunications.QueueClaimForm(CurrentData);
            TsMessageDialog.DisplayInfo(this, "Details of your accident have been sent to the office", true);

            CurrentData = null;
            this.Close();
        }

        public void mbrAccidentDetailsButton_Click()
        {
            frmAccidentDetails AccidentDetails = new frmAccidentDetails(this, mbrRequiredAmount, mbrTakePhotoMessage);
            AccidentDetails.Show(false);
        }

        public void mbrDriverDetailsButton_Click()
        {
            frmDriverDetails DriverDetails = new frmDriverDetails(this);
            DriverDetails.Show(false);
        }

        public void mbrThirdPartyDetailsButton_Click()
        {
            frmClaimThirdParty ThirdPartyDetails = new frmClaimThirdParty(this);
            ThirdPartyDetails.Show(false);
        }

        public void mbrInsuranceDetails_Click()
        {
            TsMessageDialog.DisplayInfo(this, TsCommunications.InsuranceDetails, true);
        }

        /// <summary>
        /// Checks fields in a fixed order and stops at the first gap, showing only that one
        /// message, so the driver is led through missing items one at a time. Null fields count as
        /// empty throughout. The time only needs a colon and the date only a slash; their format is
        /// not checked any further.
        /// </summary>
        private bool CheckForCompletion()
        {
            if (!(CurrentData.AccidentTime ?? "").Contains(":"))
            {
                TsMessageDialog.DisplayInfo(this, "Please enter the accident time", true);
                return false;
            }
            if (!(CurrentData.AccidentDate ?? "").Contains("/"))
            {
                TsMessageDialog.DisplayInfo(this, "Please enter the accident date", true);
                return false;
            }
            if (isEmpty(CurrentData.Location, "Please enter the locaton of the accident"))
            {
                return false;
            }
            if (isEmpty(CurrentData.Lighting, "Please enter the lighting conditions at the time of the accident"))
            {
                return false;
            }
            if (isEmpty(CurrentData.Atmospherics, "Please enter the atmospheric conditions at the time of the accident"))
            {
                return false;
            }
            if (isEmpty(CurrentData.RoadConditions, "Please enter the road conditions at the time of the accident"))
            {
                return false;
            }
            if (isEmpty(CurrentData.EstimatedSpeed, "Please enter an estimated speed"))
            {
                return false;
            }
            if (isEmpty(CurrentData.Responsible, "Please specify if you were responsible"))
            {
                return false;
            }
            if (isEmpty(CurrentData.AccidentDescription, "Please enter a description of the accident"))
            {
                return false;
            }
            if (isEmpty(CurrentData.TraficConditions, "Please enter the traffic conditions at the time of the accident"))
            {
                return false;
            }
            if (isEmpty(CurrentData.OwnDamage, "Please enter the damage to your own vehicle"))
            {
                return false;
            }
            if (isEmpty(CurrentData.ClaimType, "Please enter a claim type"))
            {
                return false;
            }
            if (isEmpty(CurrentData.PolicePresent, "Please specify if the police was present"))
            {
                return false;
            }

            // Police details are required only when PolicePresent is exactly "Yes"; any other
            // answer skips this check.
            if (CurrentData.PolicePresent == "Yes" && isEmpty(CurrentData.PoliceDetails, "Please enter the police details"))
            {
                return false;
            }

            if (isEmpty(CurrentData.OwnInjuries, "Please enter any injuries you have received from the accident"))
            {
                return false;
            }
            if (isEmpty(CurrentData.DriverEnteredName, "Please enter your name in the Driver Details section"))
            {
                return false;
            }
            if (isEmpty(CurrentData.Depot, "Please enter a depot"))
            {
                return false;
            }
            // One database key requires extra driver and third-party fields.
            if (TsCommunications.DatabaseKey() == "DFDSLOG")
            {
                if (isEmpty(CurrentData.VehicleClass, "Please enter the class of vehicle you was driving"))
                {
                    return false;
                }
                if (isEmpty(CurrentData.DriverDateOfBirth, "Please enter your date of birth"))
                {
                    return false;
                }
                if (isEmpty(CurrentData.LicenseNumber, "Please enter your driver license number"))
                {
                    return false;
                }

                // ClaimType is known to be non-blank here because of the earlier check. A claim
                // type of exactly "Other" needs no third-party details. Any type containing
                // "Vehicle" also needs the third party's registration and occupant count.
                if (!CurrentData.ClaimType.Equals("Other"))
                {
                    if (isEmpty(CurrentData.TPName, "Please enter the third party name"))
                    {
                        return false;
                    }
                    if (isEmpty(CurrentData.TPTelephone, "Please enter the third party phone number"))
                    {
                        return false;
                    }
                    if (CurrentData.ClaimType.Contains("Vehicle"))
                    {
                        if (isEmpty(CurrentData.TPVehicleRegistration, "Please enter the third party vehicle registration"))
                        {
                            return false;
                        }
                        if (isEmpty(CurrentData.TPNumberOfOccupants, "Please enter the amount of occupants in the third party vehicle including the driver"))
                        {
                            return false;
                        }
                    }
                }
            }

            // The photo rule applies only when a positive count was configured. Example: required
            // 3 and PhotoCount 1 give needed 2 and "You are required to take 2 more photos."; with
            // PhotoCount 2 the message reads "1 more photo."
            if (mbrRequiredAmount > 0 && CurrentData.PhotoCount < mbrRequiredAmount)
            {
                var needed = mbrRequiredAmount - CurrentData.PhotoCount;
                string message = "You are required to take " + needed + " more photo";
                if (needed == 1)
                {
                    message += ".";
                } 
                else
                {
                    message += "s.";
                }
                TsMessageDialog.DisplayInfo(this, message, true);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Shows the message and returns true when the value is null, empty or whitespace, so
        /// callers can return false in one step. Otherwise it returns false without showing
        /// anything.
        /// </summary>
        private bool isEmpty(string data, string messageToDisplay)
        {
            if (string.IsNullOrWhiteSpace(data))
            {
                TsMessageDialog.DisplayInfo(this, messageToDisplay, true);
                return true;
            }
            return false;
        }
    }
}
