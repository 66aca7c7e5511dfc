/*
 * Panel form where a driver enters name, date of birth, license number and depot for a claim.
 * Initial values come from persistent settings and frmClaimForm.CurrentData at the moment the form
 * is created. The name is saved to persistent settings as it changes, and the date of birth is
 * written to the claim data as soon as the date dialog closes. Name, depot and license number are
 * copied into the claim data when the user backs out.
 */
using System;
using static TelveTix.TsDrawingEnums;
using TsPlatform;

namespace TelveTix
{
    public class frmDriverDetails : TsPanelForm
    {
        /// <summary>
        /// The initial value is read from persistent settings when the form instance is created,
        /// falling back to "".
        /// </summary>
        private TsEntryButton mbrDriverName = new TsEntryButton("mbrDriverName", 000, 325, 220, 60,
        "Driver Name", TsPersistentSettings.ChecksDriverName.Value ?? "", TsPlatform.TsPersistentSetting.enmKeyBoardOption.AlphaNumeric,
        null, null, false, false, true, true);

        private TsLabel mbrDateLabel = new TsLabel("mbrDateLabel",
        "Driver Date Of Birth", 000, 060, 220, 60, false, 10, 12, TsLabel.enmGravity.Default, false, true);

        private TsButton mbrDateButton = new TsButton("mbrDateButton",
            000, 080, 220, 040, enmButtonColor.Blue, "Enter Date of Birth",
            TsDrawingEnums.enmSymbol.None, true);

        private TsEntryButton mbrLicenseNumber = new TsEntryButton("mbrLicenseNumber", 000, 325, 220, 60,
        "Driver License Number", frmClaimForm.CurrentData.LicenseNumber ?? "", TsPlatform.TsPersistentSetting.enmKeyBoardOption.AlphaNumeric,
        null, null, false, false, true, true);
        /// <summary>
        /// Built in the constructor because its entry mode depends on the depot list setting.
        /// </summary>
        private TsEntryButton mbrDepot;


        public frmDriverDetails(TsForm ParentTsForm)
            : base(ParentTsForm, "Driver Details", TsPanel.enmBackoutOptions.EnableBackout, true)
        {
            // A list containing "/" becomes a fixed set of choices with no keyboard; for example
            // "North/South" offers North and South. Otherwise the depot is typed as free text.
            if(!string.IsNullOrWhiteSpace(TsPersistentSettings.DriverDepotList.Value) && TsPersistentSettings.DriverDepotList.Value.Contains("/"))
            {
                string[] driverDepots = TsPersistentSettings.DriverDepotList.Value.Split("/", StringSplitOptions.None);
                this.mbrDepot = new TsEntryButton("mbrDepot", 001, 2, 3, 04, "Depot", frmClaimForm.CurrentData.Depot ?? "", 
        TsPlatform.TsPersistentSetting.enmKeyBoardOption.None,
        null, driverDepots, false, false, true, true);
            } else {
                this.mbrDepot= new TsEntryButton("mbrDepot", 001, 2, 3, 04, "Depot", frmClaimForm.CurrentData.Depot ?? "", 
        TsPlatform.TsPersistentSetting.enmKeyBoardOption.AlphaNumeric,
        null, null, false, false, true, true);
            }
           

            // Any stored value containing "/" is treated as a real date and shown on a gray
            // button.
            if ((frmClaimForm.CurrentData.DriverDateOfBirth ?? "").Contains("/"))
            {
                mbrDateButton.setLegend(frmClaimForm.CurrentData.DriverDateOfBirth);
                mbrDateButton.ButtonColor = enmButtonColor.Gray;
            }

            Panel.AddObject(mbrDriverName);
            Panel.AddObject(mbrDateLabel);
            Panel.AddObject(mbrDateButton);
            Panel.AddObject(mbrLicenseNumber);
            Panel.AddObject(mbrDepot);

            mbrDateButton.Click.AddEventHandler(mbrDateButton_Click);
            mbrDriverName.ValueChanged.AddEventHandler(mbrDriverButton_ValueChanged);
            BackOut.AddEventHandler(new mbrBackButton_Click(), this);
        }

        private void mbrDriverButton_ValueChanged()
        {
            // Blank entries don't overwrite the saved name.
            if(!string.IsNullOrWhiteSpace(mbrDriverName.Value)) {
                TsPersistentSettings.ChecksDriverName.Value = mbrDriverName.Value;
            }
        }
        
        public void mbrDateButton_Click()
        {
            string[] dateParts;
            if (!(frmClaimForm.CurrentData.DriverDateOfBirth ?? "").Contains("/"))
            {
                // With no stored date the dialog starts at today minus 16 years. Both paths split
                // on '/' and pass the three parts in order, so the date text needs at least two
                // slashes.
                dateParts = TsPlatform.PlatformDateTime.Now().AddYears(-16).ToShortDateString().Split('/');
            }
            else
            {
                dateParts = frmClaimForm.CurrentData.DriverDateOfBirth.Split('/');
            }
            
            TsDateEntryDialog.Display(this, dateParts[0], dateParts[1], dateParts[2], "Enter Your Date of Birth", true, this.mbrDateButton);
            // The dialog writes its result to the button legend; a legend without "/" stores the
            // placeholder text instead.
            if (mbrDateButton.getLegend(false).Contains("/"))
            {
                frmClaimForm.CurrentData.DriverDateOfBirth = mbrDateButton.getLegend(false);
            }
            else
            {
                frmClaimForm.CurrentData.DriverDateOfBirth = "Enter Date of Birth";
            }
        }

        /// <summary>
        /// Registered with the form as parent, so ParentObject is cast back to the form to read its
        /// entry values.
        /// </summary>
        private class mbrBackButton_Click : TsPlatform.TsEvent.EventHandler
        {
            public override void EventFired(ref Object Param1)
            {
                frmDriverDetails MyForm = (frmDriverDetails)ParentObject;
                frmClaimForm.CurrentData.DriverEnteredName = MyForm.mbrDriverName.Value;
                frmClaimForm.CurrentData.Depot = MyForm.mbrDepot.Value;
                frmClaimForm.CurrentData.LicenseNumber = MyForm.mbrLicenseNumber.Value;
                
            }
        }
    }
}
