/*
 * Helper screen that adds an instruction label and two pictures to TsHelperScreen; its dismissal
 * marker file is named "Dialog_ViewScansHelper_" plus the username.
 */
using TelveTix;

namespace TelveTix
{
    public class frmViewScansHelper : TsHelperScreen
    {
        public frmViewScansHelper(TsForm ParentForm) : base(ParentForm, "Scanner Helper")
        {
            this.AddObject(new TsLabel("mbrInstruction", "Press the documents icon to view all scans", false, 10, 12, TsLabel.enmGravity.Default, false, true));
            this.AddObject(new TsPictureBox("mbrDocuments", @"\program files\QuadaBexTS\bitmaps\documents.bmp"));
            this.AddObject(new TsPictureBox("mbrArrow", @"\program files\QuadaBexTS\bitmaps\arrow2.bmp"));
        }
    }
}
