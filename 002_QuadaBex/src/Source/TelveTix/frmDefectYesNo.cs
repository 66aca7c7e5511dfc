/*
 * Shows a yes/no question about a defect check under a message label, with a Back button, and
 * records the user's choice as a numeric code in mbrDialogResult: 1 for Yes, 2 for No, 5 for Back,
 * and 3 or 4 from the existing-defects handler. Each button handler is a nested EventHandler
 * registered with the form as its parent, so it reaches the form's fields through ParentObject.
 * The DefectsFile list supplies optional follow-up messages. Entry 1 is shown after Yes and entry
 * 2 after No, each only when the list is long enough and the entry is non-empty.
 */
using TsPlatform;
using static TsPlatform.TsEvent;
using static TelveTix.TsStateSettings;

namespace TelveTix
{
    public class frmDefectYesNo : TsForm
    {
        /// <summary>
        /// Public so the existing-defects handler can read its legend, which becomes the title of
        /// the resolved-defects form.
        /// </summary>
        public TsButton mbrParentButton;
        /// <summary>
        /// Defects already recorded for this category, handed unchanged to frmAreDefectsResolved.
        /// </summary>
        private TsPlatform.PlatformArrayList<TsCommunications.DefectStruct> mbrExistingDefectsForThisCategory;
        /// <summary>
        /// Read by position: entry 1 holds the message shown after Yes, entry 2 the message shown
        /// after No; entry 0 is not read here.
        /// </summary>
        private PlatformArrayList<string> mbrDefectsFile;
        private TsButton mbrNoButton;
        private TsButton mbrYesButton;
        private TsButton mbrBackButton;

        private TsLabel myLabel;

        public frmDefectYesNo(TsForm ParentForm,
            TsButton ParentButton,
            string Message,
            TsPlatform.PlatformArrayList<TsCommunications.DefectStruct> ExistingDefectsForThisCategory,
            int ParentButtonOffset,
            PlatformArrayList<string> DefectsFile,
            string Type) : base(ParentForm, "Check Result")
        {
            mbrParentButton = ParentButton;

            mbrExistingDefectsForThisCategory = ExistingDefectsForThisCategory;
            mbrDefectsFile = DefectsFile;
            // The label sits 50 units above the Yes/No row. With ParentButtonOffset 200 the label
            // spans y 150 to 190 and both buttons start at y 200.
            myLabel = new TsLabel("myLabel", Message ,10, ParentButtonOffset - 50, 220, 40, true, 10, 12,
            TsLabel.enmGravity.Default, false, true);
            AddObject(myLabel);
            mbrNoButton = new TsButton("mbrNoButton", 10, ParentButtonOffset, 105, 40, TsDrawingEnums.enmButtonColor.Red, "No",
                TsDrawingEnums.enmSymbol.None, true);
            AddObject(mbrNoButton);
            // Yes starts at x 125, which is No's x of 10 plus its width of 105 plus a gap of 10,
            // so the two buttons together span x 10 to 230.
            mbrYesButton = new TsButton("mbrYesButton", 125, ParentButtonOffset, 105, 40, TsDrawingEnums.enmButtonColor.Green, "Yes",
                TsDrawingEnums.enmSymbol.None, true);
            AddObject(mbrYesButton);
            // Back is placed at a fixed y of 270 and does not move with ParentButtonOffset.
            mbrBackButton = new TsButton("mbrBackButton", 10, 270, 105, 40, TsDrawingEnums.enmButtonColor.Gray, "Back",
                TsDrawingEnums.enmSymbol.Up, true);
            AddObject(mbrBackButton);

            mbrNoButton.Click.AddEventHandler(new mbrNoButton_Click(), this);
            mbrYesButton.Click.AddEventHandler(new mbrYesButton_Click(), this);
            mbrBackButton.Click.AddEventHandler(new mbrBackButton_Click(), this);
        }

        class mbrNoButton_Click : EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                var frmCheckDefectList = (frmDefectYesNo) ParentObject;
                // The code is set before the optional message, so it is recorded whether or not a
                // message dialog follows.
                frmCheckDefectList.mbrDialogResult = 2;
                // The count check guards the index. A two-entry list skips the No message here but
                // still shows the Yes message held at index 1.
                if (frmCheckDefectList.mbrDefectsFile.Count() >= 3)
                {
                    string mesage = frmCheckDefectList.mbrDefectsFile[2];
                    if (!string.IsNullOrEmpty(mesage) && !string.IsNullOrEmpty(mesage))
                    {
                        TsMessageDialog.DisplayOk(frmCheckDefectList, mesage,"Message", true);
                    }
                }
                
                
            }
        }

        class mbrYesButton_Click : EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                var frmCheckDefectList = (frmDefectYesNo) ParentObject;
                frmCheckDefectList.mbrDialogResult = 1;
                // Same pattern as the No handler but reads index 1, so the list needs at least two
                // entries.
                if (frmCheckDefectList.mbrDefectsFile.Count() >= 2)
                {
                    string mesage = frmCheckDefectList.mbrDefectsFile[1];
                    if (!string.IsNullOrEmpty(mesage) && !string.IsNullOrEmpty(mesage))
                    {
                        TsMessageDialog.DisplayOk(frmCheckDefectList, mesage,"Message", true);
                    }
                }
            }
        }

        class mbrBackButton_Click : EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                var frmCheckDefectList = (frmDefectYesNo) ParentObject;
                frmCheckDefectList.mbrDialogResult = 5;
            }
        }

        /// <summary>
        /// Hides this form while frmAreDefectsResolved runs modally, then maps its result. 1
        /// becomes code 3 and 2 becomes code 4, while 5 (Back) shows this form again without
        /// setting a code. Any other result leaves both the code and the hidden state unchanged.
        /// </summary>
        class mbrExistingButton_Click : EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                var frmCheckDefectList = (frmDefectYesNo) ParentObject;
                var theLegend = frmCheckDefectList.mbrParentButton.getLegend(false);
                var existingDefectsForm = new frmAreDefectsResolved(null, theLegend,
                    frmCheckDefectList.mbrExistingDefectsForThisCategory);
                frmCheckDefectList.Hide();
                int showResult = existingDefectsForm.ShowDialog(false);
                switch (showResult)
                {
                    case 1:
                        frmCheckDefectList.mbrDialogResult = 3;
                        break;
                    case 2:
                        frmCheckDefectList.mbrDialogResult = 4;
                        break;
                    case 5:
                        frmCheckDefectList.Show(false);
                        break;
                }
            }
        }
        
    }
}
