namespace TelveTix
{
    // Dialog results the forms set in mbrDialogResult; the values are those of TsForm.enmDialogResults
    public class TsDialogResult
    {
        public const int NewDefect = TsForm.enmDialogResults.NewDefect;
        public const int ExistingDefect = TsForm.enmDialogResults.ExistingDefect;
        public const int Button1Clicked = TsForm.enmDialogResults.Button1;
        public const int Button2Clicked = TsForm.enmDialogResults.Button2;
    }

    public class TsMobileMessagingDialogResult
    {
        public const int OK = TsForm.enmDialogResults.OK;
        public const int Back = TsForm.enmDialogResults.Back;
    }

    public class DialogResult
    {
        public const int OK = TsForm.enmDialogResults.OK;
        public const int Back = TsForm.enmDialogResults.Back;
    }

    // Cancel is the back-out result (5), as the callers of ShowDialog read it
    public class ButtonsPressed
    {
        public const int Ok = TsForm.enmDialogResults.OK;
        public const int Back = TsForm.enmDialogResults.Back;
        public const int Cancel = TsForm.enmDialogResults.Back;
    }
}
