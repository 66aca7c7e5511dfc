/*
 * Shows a signature capture screen with OK and Clear buttons, plus a Small Print button when
 * fine-print text is given. The constructor builds a TsSignatureBox seeded with any existing
 * signature string. Each handler object gets this form as its parent and casts ParentObject back
 * to it. OK checks that the captured string is longer than two characters, then hands it to the
 * owning frmSignature, may show post-signature feedback, lets the owner process it and close,
 * fires the box's close event and closes this form. Clear empties the box and fires
 * SignatureComplete.
 */
namespace TelveTix;

using System;
using TsPlatform;

public class frmSignatureLandscape : TsForm
{
    /// <summary>
    /// Static, so a change affects every signature box built later; the constructor passes the
    /// width field first and this one second.
    /// </summary>
    public static int mbrSignatureBoxHeight = 300;
    public static int mbrSignatureBoxWidth = 150;
    public TsSignatureBox mbrSignatureBox;
    /// <summary>
    /// Owning signature form; the OK handler writes the signature back to it, then asks it to
    /// process the signature and close.
    /// </summary>
    public frmSignature mbrTheParent;
    private readonly TsButton mbrOkButton = new TsButton("mbrOkButton", 190, 10, 40, 145, TsDrawingEnums.enmButtonColor.Green, "OK", TsDrawingEnums.enmSymbol.None, true);
    private readonly TsButton mbrClearButton = new TsButton("mbrClearButton", 190, 165, 40, 145, TsDrawingEnums.enmButtonColor.Blue, "Clear", TsDrawingEnums.enmSymbol.None, true);
    /// <summary>
    /// Text shown by the Small Print dialog; whether it holds non-whitespace text also decides if
    /// that button is created.
    /// </summary>
    private string mbrSmallPrint;
    /// <summary>
    /// Fired by the Clear handler with an empty string as its parameter.
    /// </summary>
    public TsEvent SignatureComplete = new TsEvent(1);
    /// <summary>
    /// Re-fired with the signatory value by mbrSignatory_ValueChanged.
    /// </summary>
    public TsEvent SignatoryChanged = new TsEvent(1);
    public TsEvent StatusChanged = new TsEvent(1);

    public frmSignatureLandscape(frmSignature ParentForm, TsEntryButton SignatoryEntryButton, string CurrentSignatureString, TsPanel.enmBackoutOptions BackoutOption, string smallPrint = "", string StatusString = "", string Inventory = "", string[] StatusOptions = null, string ArrivalTime = "", string Action = "")
        : base(ParentForm, "Signature")
    {
        this.mbrTheParent = ParentForm;
        this.mbrSmallPrint = smallPrint;
        // Whitespace-only small print counts as none: no Small Print button is added, and the
        // signature box is given false.
        var SmallPrintValues = !string.IsNullOrWhiteSpace(smallPrint);

        // A null signature becomes empty before it seeds the box.
        if (CurrentSignatureString == null)
        {
            CurrentSignatureString = "";
        }

        this.AddObject(this.mbrOkButton);
        this.AddObject(this.mbrClearButton);

        if (SmallPrintValues)
        {
            var mbrSmallPrintButton = new TsButton("mbrSmallPrintButton", "Small Print", true, TsDrawingEnums.enmButtonColor.Gray, TsDrawingEnums.enmSymbol.None) { Visible = true };
            this.AddObject(mbrSmallPrintButton);
            mbrSmallPrintButton.Click.AddEventHandler(() => this.mbrSmallPrintButtonClick());
        }

        this.mbrSignatureBox = new TsSignatureBox(mbrSignatureBoxWidth, mbrSignatureBoxHeight, CurrentSignatureString, SmallPrintValues);

        // Passing this as the parent lets each handler cast ParentObject back to
        // frmSignatureLandscape.
        this.mbrClearButton.Click.AddEventHandler(new mbrClearButton_Click(), this);
        this.mbrOkButton.Click.AddEventHandler(new mbrOkButton_Click(), this);
    }

    private void mbrSmallPrintButtonClick()
    {
        TsMessageDialog.DisplayOk(this, mbrSmallPrint, "Small Print", true);
    }

    public string GetSignatureString()
    {
        return this.mbrSignatureBox.SignatureString();
    }

    public TsSignatureBox GetSignatureBox()
    {
        return this.mbrSignatureBox;
    }

    #region class mbrOkButton_Click

    private class mbrOkButton_Click : TsEvent.EventHandler
    {
        public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
        {
            var Form = (frmSignatureLandscape)this.ParentObject;

            // The box is removed before its string is read. A string of two characters or fewer
            // counts as no signature, so the form stays open for another attempt.
            Form.mbrSignatureBox.Remove();
            if (PlatformString.Length(Form.GetSignatureString()) <= 2)
            {
                TsMessageDialog.DisplayOk(Form, "You must sign in the signature box", "Message", true);
                return;
            }

            // The result is set and this form hidden before the owner is updated, so a feedback
            // dialog appears over the owner's parent rather than this screen.
            Form.mbrDialogResult = DialogResult.OK;
            Form.Hide();

            var SignatureString = Form.GetSignatureString();
            Form.mbrTheParent.setSignatureString(SignatureString);

            // Feedback is shown only when the owner's parent type name contains FRMONSITE in any
            // letter case and the owner has feedback text. A null parent gives an empty name, so
            // feedback is skipped.
            if ((Form.mbrTheParent.ParentForm?.GetType()?.FullName ?? "").ToUpper().Contains("FRMONSITE")
                && !string.IsNullOrEmpty(Form.mbrTheParent.mbrPostSignatureFeedback))
            {
                var form = new frmFeedback(Form.mbrTheParent.ParentForm, Form.mbrTheParent.mbrPostSignatureFeedback);
                form.ShowDialog();
            }

            // The owner processes and closes before the box's close event fires and this form
            // closes.
            Form.mbrTheParent.processSignature(SignatureString);
            Form.mbrTheParent.Close();
            Form.mbrSignatureBox.OnSignatureBoxClose.Fire();

            Form.CloseQuietly();
        }
    }

    #endregion

    #region class mbrClearButton_Click

    public class mbrClearButton_Click : TsEvent.EventHandler
    {
        public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
        {
            var Form = (frmSignatureLandscape)this.ParentObject;
            // Listeners of SignatureComplete receive an empty string after a clear.
            Form.mbrSignatureBox.ClearSignature();
            object parm = "";
            Form.SignatureComplete.Fire(ref parm);
        }
    }

    #endregion

    #region class mbrSignatory_EntryFormOpend

    public class mbrSignatory_EntryFormOpend : TsEvent.EventHandler
    {
        public override void EventFired()
        {
            var Form = (frmSignatureLandscape)this.ParentObject;
            // Hides the box while a signatory entry form is open.
            Form.mbrSignatureBox.Hide();
        }
    }

    #endregion

    #region class mbrSignatory_EntryFormClosed

    private class mbrSignatory_EntryFormClosed : TsEvent.EventHandler
    {
        public override void EventFired()
        {
        }
    }

    #endregion

    #region class mbrBackButton_Click

    private class mbrBackButton_Click : TsEvent.EventHandler
    {
        public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
        {
            var Form = (frmSignatureLandscape)this.ParentObject;

            // The box is removed before the form closes with a Back result.
            Form.mbrSignatureBox.Remove();
            Form.mbrDialogResult = DialogResult.Back;
            Form.Close();

        }
    }

    #endregion

    #region class mbrSignatory_ValueChanged

    private class mbrSignatory_ValueChanged : TsEvent.EventHandler
    {
        public override void EventFired(ref object Param1)
        {
            var Form = (frmSignatureLandscape)this.ParentObject;
            // Passes the new signatory value on unchanged to SignatoryChanged listeners.
            Form.SignatoryChanged.Fire(ref Param1);
        }
    }

    #endregion
}
