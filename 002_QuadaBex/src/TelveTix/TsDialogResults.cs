namespace TelveTix
{
    // Dialog results the forms set in mbrDialogResult; the values are those of TsForm.enmDialogResults
    public class TsDialogResult
    {
        public const int NewDefect = 6;
        public const int ExistingDefect = 7;
        public const int Button1Clicked = 8;
        public const int Button2Clicked = 9;
    }

    public class TsMobileMessagingDialogResult
    {
        public const int OK = 3;
        public const int Back = 5;
    }

    public class DialogResult
    {
        public const int OK = 3;
        public const int Back = 5;
    }

    // Cancel is the back-out result (5), as the callers of ShowDialog read it
    public class ButtonsPressed
    {
        public const int Ok = 3;
        public const int Back = 5;
        public const int Cancel = 5;
    }
}
