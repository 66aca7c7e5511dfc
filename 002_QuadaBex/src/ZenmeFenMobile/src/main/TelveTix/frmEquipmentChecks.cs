/*
 * Shows one button for each equipment check type found as a subdirectory of the equipment
 * defect-categories folder, skipping types whose category file is missing or empty. A tap starts
 * the chosen check. EquipmentTypeClicked either opens a check-start form or runs the check list at
 * once. GetEquipmentCheckString builds a menu label from the same folder, and Show closes the form
 * with a message when no buttons were added.
 */
using static TsPlatform.TsEvent;
using TsPlatform;

namespace TelveTix
{
    public class frmEquipmentChecks : TsPanelForm
    {
        /// <summary>
        /// Set only when skipReturnToEquipmentChecks is true; a tap then starts the check with this
        /// parent form instead of the list, and the list is hidden.
        /// </summary>
        private TsForm backoutToParentForm;

        public frmEquipmentChecks(TsForm ParentTsForm, TsPanel.enmBackoutOptions backoutOptions, bool skipReturnToEquipmentChecks)
            : base(ParentTsForm, "Equipment Checks", backoutOptions, true)
        {
            if (skipReturnToEquipmentChecks)
            {
                backoutToParentForm = ParentTsForm;
            }
                

            PlatformDirectory platformDirectory = new PlatformDirectory("\\Storage Card\\Defect Categories\\Equipment", TsDirectory.DirectoryFlag.NONE, false);
            if (platformDirectory.Exists())
            {
                foreach (string str in platformDirectory.GetDirectories())
                {
                    // The folder name drawn from the path selects the category: a subdirectory
                    // ending in "Crane" looks up "Equipment\Crane\". The same name becomes the
                    // button legend that the click handler passes on.
                    TsDefectCategories.Category category = TsDefectCategories.getCategory("Equipment\\" + checkNameFromPath(str) + "\\");
                    if (category.DefectTopFile.Exists() && category.FileHasContent())
                    {
                        TsButton tsButton = new TsButton("coreButton", 1, 2, 3, 4, TsDrawingEnums.enmButtonColor.Blue, checkNameFromPath(str), TsDrawingEnums.enmSymbol.None, true);
                        this.Panel.AddObject(tsButton);
                        tsButton.Click.AddEventHandler(new mbrEquipmentType_Clicked(), this);
                    }
                }
            }
        }

        public string checkNameFromPath(string path)
        {
            // Backslashes become slashes so either separator works, and the text after the last
            // slash is returned: "\Storage Card\Defect Categories\Equipment\Crane" gives "Crane",
            // and a path with no separator comes back whole.
            path = path.Replace('\\', '/');
            return path.Substring(path.LastIndexOf('/') + 1);
        }

        private class mbrEquipmentType_Clicked : EventHandler
        {

            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                TsButton par1 = (TsButton)Param1;
                frmEquipmentChecks par2 = (frmEquipmentChecks)this.ParentObject;
                if (par2.backoutToParentForm != null)
                {
                    EquipmentTypeClicked(par1.getLegend(false), par2.backoutToParentForm);
                    par2.Hide();
                    return;
                }
                EquipmentTypeClicked(par1.getLegend(false), par2);
            }
        }

        public static void EquipmentTypeClicked(string buttonLegend, TsForm theParent)
        {
            TsCommunications.DefectStruct[] defectArray = new TsCommunications.DefectStruct[0];
            string folder = TsDefectCategories.getFolder("Equipment", null, buttonLegend);
            // A missing or empty category folder throws instead of opening an empty check.
            if (folder == null || !TsDefectCategories.getCategory(folder).FileHasContent())
                throw new System.Exception("Defect Folder : " + folder + " is null or has no content - frmEquipmentChecks");
            if (TsDefectCategories.getCategory(folder).showCheckStartForm())
            {
                new frmCheckStart(theParent, CheckTypes.Equipment, TsPanel.enmBackoutOptions.EnableBackout, false, false, TsCommunications.PromptForRegistration(), true, false, -1L, buttonLegend, true).Show(false);
            }
            else
            {
                new frmCheckList(null, CheckTypes.Equipment, defectArray, TsPersistentSettings.Cab.Value, TsPersistentSettings.Trailer.Value, buttonLegend, null, -1, "", -1L).ShowDialog(true);
                // After the modal check list returns, the parent is shown again only when the
                // current form is not a main menu, more-menu or equipment list but the parent is
                // one of them.
                if (TsForm.CurrentForm.GetType() != typeof(frmMainMenu) && TsForm.CurrentForm.GetType() != typeof(frmMainMenuMore) && TsForm.CurrentForm.GetType() != typeof(frmEquipmentChecks) && (theParent.GetType() == typeof(frmMainMenu) || theParent.GetType() == typeof(frmMainMenuMore) || theParent.GetType() == typeof(frmEquipmentChecks)))
                {
                    theParent?.Show(false);
                }
            }
        }

        public static string GetEquipmentCheckString()
        {
            if (!TsCommunications.EquipmentChecksEnabled())
                return "";
            PlatformDirectory platformDirectory = new PlatformDirectory("\\Storage Card\\Defect Categories\\Equipment", TsDirectory.DirectoryFlag.NONE, false);
            if (platformDirectory.Exists())
            {
                // Exactly one subdirectory makes its name the label. Outside Windows Phone only
                // the text after "Equipment/" is kept, so ".../Equipment/Crane" gives "Crane".
                // Several subdirectories give "Equipment Checks".
                if (platformDirectory.CountDirectories() == 1)
                {
                    string str = platformDirectory.GetDirectories()[0];
                    if (!TsPlatform.PlatformDeviceDetails.DeviceIsWindowsPhone())
                        str = str.Split(new string[1] { "Equipment/" }, System.StringSplitOptions.None)[1];
                    return str;
                }
                return "Equipment Checks";
            }
            return "";
        }

        public override void Show(bool quietly = false)
        {
            // An empty panel means no usable check type was found, so the form is never shown: it
            // hides, tells the user and closes quietly.
            if (Panel.GetObjects().size() == 0)
            {
                Hide();
                TsMessageDialog.DisplayOk(ParentForm, "No equipment checks have been setup for your company", "Message", true);
                CloseQuietly();
            }
            else
            {
                base.Show(quietly);
            }
        }
    }
}
