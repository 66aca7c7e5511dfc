/*
 * Edits the third-party section of the shared accident claim. Each entry button is seeded from
 * frmClaimForm.CurrentData when the form is built, and the back-out handler copies every value
 * back. Leaving the form is therefore what saves the edits; there is no separate save step. The
 * fields offered change for one database key: there the damage-location choice is not shown and
 * damage type becomes free text instead of a Minor/Major choice.
 */
using System;
using TsPlatform;
using static TelveTix.TsCommunications;
using static TelveTix.TsDrawingEnums;

namespace TelveTix
{
    public class frmClaimThirdParty : TsPanelForm
    {
        /// <summary>
        /// Fixed choice lists for the picker-style entries. They are static, so every instance
        /// shares them.
        /// </summary>
        private static string[] mbrDamageLocationOptions = new string[] { "Rear", "Side", "Front" };
        private static string[] mbrDamageTypeOptions = new string[] { "Minor", "Major" };

        /// <summary>
        /// Field initialisers run before the constructor and dereference frmClaimForm.CurrentData,
        /// so that record must already exist. Null field values are shown as empty.
        /// </summary>
        TsEntryButton mbrName = new TsEntryButton("mbrName", 0, 0, 220, 60, "Driver Name", frmClaimForm.CurrentData.TPName ?? "", TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, null, null, false, false, true, true);
        TsEntryButton mbrAddress = new TsEntryButton("mbrAddress", 0, 65, 220, 60, "Address/Company", frmClaimForm.CurrentData.TPAddress ?? "", TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, null, null, false, false, true, true);
        TsEntryButton mbrTelephone = new TsEntryButton("mbrTelephone", 0, 130, 220, 60, "Telephone", frmClaimForm.CurrentData.TPTelephone ?? "", TsPersistentSetting.enmKeyBoardOption.NumericNoDecimal, null, null, false, false, true, true);
        TsEntryButton mbrVehicleReg = new TsEntryButton("mbrVehicleReg", 0, 325, 220, 60, "Vehicle Registration", frmClaimForm.CurrentData.TPVehicleRegistration ?? "", TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, null, null, false, false, true, true);
        TsEntryButton mbrVehicleMake = new TsEntryButton("mbrVehicleMake", 0, 185, 220, 60, "Vehicle Make", frmClaimForm.CurrentData.TPVehicleMake ?? "", TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, null, null, false, false, true, true);
        TsEntryButton mbrVehicleModel = new TsEntryButton("mbrVehicleModel", 0, 250, 220, 60, "Vehicle Model", frmClaimForm.CurrentData.TPVehicleModel ?? "", TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, null, null, false, false, true, true);
        TsEntryButton mbrDamageLocation = new TsEntryButton("mbrDamageLocation", 0, 195, 220, 60, "Location", frmClaimForm.CurrentData.TPDamageLocations ?? "", TsPersistentSetting.enmKeyBoardOption.None, null, mbrDamageLocationOptions, false, false, true, true);
        /// <summary>
        /// Created in the constructor because its input type depends on the database key.
        /// </summary>
        TsEntryButton mbrDamageType;
        TsEntryButton mbrNumberOfOccupants = new TsEntryButton("mbrNumberOfOccupants", 0, 390, 220, 60, "Number Of Occupants", frmClaimForm.CurrentData.TPNumberOfOccupants ?? "", TsPersistentSetting.enmKeyBoardOption.NumericNoDecimal, null, null, false, false, true, true);
        TsEntryButton mbrNameOfOccupants = new TsEntryButton("mbrNameOfOccupants", 1, 2, 3, 4, "Name Of Occupants", frmClaimForm.CurrentData.TPNameOfOccupants ?? "", TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, null, null, false, false, true, true);
        TsEntryButton mbrInsurer = new TsEntryButton("mbrInsurer", 1, 2, 3, 4, "Insurer", frmClaimForm.CurrentData.TPInsurer ?? "", TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, null, null, false, false, true, true);
        TsEntryButton mbrPolicyNumber = new TsEntryButton("mbrPolicyNumber", 1, 2, 3, 4, "Policy Number", frmClaimForm.CurrentData.TPPolicyNumber ?? "", TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, null, null, false, false, true, true);
        TsEntryButton mbrInjuries = new TsEntryButton("mbrInjuries", 0, 325, 220, 60, "Injuries", frmClaimForm.CurrentData.TPInjuries ?? "", TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, null, null, false, false, true, true);

        public frmClaimThirdParty(TsForm ParentTsForm) : base(ParentTsForm, "Third Party details", TsPanel.enmBackoutOptions.EnableBackout, true)
        {
            Panel.AddObject(this.mbrName);
            Panel.AddObject(this.mbrAddress);
            Panel.AddObject(this.mbrTelephone);
            Panel.AddObject(this.mbrVehicleReg);
            Panel.AddObject(this.mbrVehicleMake);
            Panel.AddObject(this.mbrVehicleModel);
            Panel.AddObject(this.mbrNumberOfOccupants);
            Panel.AddObject(this.mbrNameOfOccupants);
            
            // For every other database key, damage location is offered and damage type is picked
            // from mbrDamageTypeOptions.
            if (TsCommunications.DatabaseKey() != "DFDSLOG")
            {
                Panel.AddObject(this.mbrDamageLocation);
                mbrDamageType = new TsEntryButton("mbrDamageType", 0, 260, 220, 60, "Third Party Damage", frmClaimForm.CurrentData.TPDamageTypes ?? "", TsPersistentSetting.enmKeyBoardOption.None, null, mbrDamageTypeOptions, false, false, true, true);
            } 
            else
            {
                // Here damage type is typed freely and damage location is not added to the panel.
                mbrDamageType = new TsEntryButton("mbrDamageType", 0, 260, 220, 60, "Third Party Damage", frmClaimForm.CurrentData.TPDamageTypes ?? "", TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, null, null, false, false, true, true);
            }

            Panel.AddObject(this.mbrDamageType);
            Panel.AddObject(this.mbrInsurer);
            Panel.AddObject(this.mbrPolicyNumber);
            Panel.AddObject(this.mbrInjuries);

            // The form is registered with the handler and read back as ParentObject when the
            // driver backs out.
            this.BackOut.AddEventHandler(new mbrBackButton_Click(),this);
        }
        class mbrBackButton_Click : TsPlatform.TsEvent.EventHandler
        {
            /// <summary>
            /// Writes every field back into the shared claim. This includes damage location even
            /// when it was not on the panel; in that case the value it was seeded with goes back.
            /// </summary>
            public override void EventFired(ref object Param1)
            {
               frmClaimThirdParty lclForm = ((frmClaimThirdParty)ParentObject);

                // These are values that frmClaimForm.CheckForCompletion later checks, such as
                // TPName, TPTelephone, TPVehicleRegistration and TPNumberOfOccupants. Dropping one
                // of these assignments makes that check fail even when the driver filled in the
                // field.
                frmClaimForm.CurrentData.TPName = lclForm.mbrName.Value;
                frmClaimForm.CurrentData.TPAddress = lclForm.mbrAddress.Value;
                frmClaimForm.CurrentData.TPTelephone = lclForm.mbrTelephone.Value;
                frmClaimForm.CurrentData.TPVehicleRegistration = lclForm.mbrVehicleReg.Value;
                frmClaimForm.CurrentData.TPVehicleMake = lclForm.mbrVehicleMake.Value;
                frmClaimForm.CurrentData.TPVehicleModel = lclForm.mbrVehicleModel.Value;
                frmClaimForm.CurrentData.TPVehicleModel = lclForm.mbrVehicleModel.Value;
                frmClaimForm.CurrentData.TPDamageLocations = lclForm.mbrDamageLocation.Value;
                frmClaimForm.CurrentData.TPDamageTypes = lclForm.mbrDamageType.Value;
                frmClaimForm.CurrentData.TPNumberOfOccupants = lclForm.mbrNumberOfOccupants.Value;
                frmClaimForm.CurrentData.TPNameOfOccupants = lclForm.mbrNameOfOccupants.Value;
                frmClaimForm.CurrentData.TPInsurer = lclForm.mbrInsurer.Value;
                frmClaimForm.CurrentData.TPPolicyNumber = lclForm.mbrPolicyNumber.Value;
                frmClaimForm.CurrentData.TPInjuries = lclForm.mbrInjuries.Value;
            }
        }
    }
}
