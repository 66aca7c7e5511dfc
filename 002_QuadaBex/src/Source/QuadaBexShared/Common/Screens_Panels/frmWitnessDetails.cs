/*
 * Shows a panel with three entry buttons prefilled from the witness fields of
 * frmClaimForm.CurrentData, and copies their values back into those fields when the panel is
 * backed out.
 */
using System;
using TsPlatform;
using EventHandler = TsPlatform.TsEvent.EventHandler;
using TelveTix;


namespace TelveTix
{
/// <summary>
/// Screen to enter The witnesses details
/// </summary>
public class frmWitnessDetails : TsPanelForm
{

    /// <summary>
    /// These initialisers read frmClaimForm.CurrentData as the form is constructed, so it must
    /// already be set; a null field shows as empty text.
    /// </summary>
    TsEntryButton mbrWitnessNameEntryButton = new TsEntryButton("mbrWitnessNane", 1, 2, 3, 4, "Name", frmClaimForm.CurrentData.WitnessName ?? "", TsPersistentSetting.enmKeyBoardOption.AlphaNumeric);
    TsEntryButton mbrWitnessAddressEntryButton = new TsEntryButton("mbrWitnessAddress", 1, 2, 3, 4, "Address", frmClaimForm.CurrentData.WitnessAddress ?? "", TsPersistentSetting.enmKeyBoardOption.AlphaNumeric);
    TsEntryButton mbrWitnessTelephoneEntryButton = new TsEntryButton("mbrWitnessTelephone", 1, 2, 3, 4, "Telephone", frmClaimForm.CurrentData.WitnessTelephone ?? "", TsPersistentSetting.enmKeyBoardOption.NumericNoDecimal);



    public frmWitnessDetails(TsForm ParentTsForm)
        : base(ParentTsForm, "Witness Details", TsPanel.enmBackoutOptions.EnableBackout, true)
	{
        Panel.AddObject(mbrWitnessNameEntryButton);
        Panel.AddObject(mbrWitnessTelephoneEntryButton);
        Panel.AddObject(mbrWitnessAddressEntryButton);

        // Registers the handler with this form as its parent object, which EventFired casts back
        // to frmWitnessDetails to reach the private buttons.
        BackOut.AddEventHandler(new mbrBackButton_Click(), this);
    } 

    /// <summary>
    /// Used to set the witness details on exit
    /// </summary>
    private class mbrBackButton_Click : TsPlatform.TsEvent.EventHandler
    {
        public override void EventFired(ref object Param1)
        {
            
            frmWitnessDetails frm = (frmWitnessDetails)ParentObject;
            // Every value is written back as it stands, so clearing an entry here blanks the
            // stored witness detail.
            frmClaimForm.CurrentData.WitnessName = frm.mbrWitnessNameEntryButton.Value;
            frmClaimForm.CurrentData.WitnessAddress = frm.mbrWitnessAddressEntryButton.Value;
            frmClaimForm.CurrentData.WitnessTelephone = frm.mbrWitnessTelephoneEntryButton.Value;
        }

    }
}
}
