/*
 * Form for composing a text message, with a numeric telephone field, a message field and a Send
 * button that appears only once both fields hold content. Message edits trigger
 * ShowOrHideSendButton. Pressing Send hides the form, sends through TsSmsMessaging under a wait
 * screen, and shows the form again with the fields still filled.
 */
using System;
using static TelveTix.TsCommunications;
using static TsPlatform.TsEvent;
using static TsPlatform.TsPersistentSetting;

namespace TelveTix
{
    public class frmMessageTo : TsPanelForm
    {
        TsEntryButton mbrTelephoneNumber = new TsEntryButton("mbrTelephoneNumber", 15, 65, 220, 60, "Telephone Number", "Enter Telephone Number", enmKeyBoardOption.NumericNoDecimal, "");
        TsEntryButton mbrMessage = new TsEntryButton("mbrMessage", 15, 130, 220, 60, "Message", "Enter Message", enmKeyBoardOption.AlphaNumeric, "");

        TsButton mbrSendButton = new TsButton("mbrSendButton", 125, 270, 105, 40, TsDrawingEnums.enmButtonColor.Green, "Send");
     
        /// <summary>Initializes a new instance of the <see cref="frmMessageTo"/> class.</summary>
        /// <param name="ParentForm">The parent form.</param>
        public frmMessageTo(TsForm ParentForm) : base(ParentForm, "Send Message")
        {
            // Starts hidden because both fields begin empty.
            mbrSendButton.Visible = false;

            mbrSendButton.Click.AddEventHandler(new Send_Click(), this);

            // Only message edits re-check the button. A change to the telephone number alone does
            // not update Send's visibility until the message is edited again.
            mbrMessage.ValueChanged.AddEventHandler(new mbrMessage_ValueChanged(), this);

            Panel.AddObject(mbrTelephoneNumber);
            Panel.AddObject(mbrMessage);
            Panel.AddObject(mbrSendButton);
        }

        void ShowOrHideSendButton()
        {
            String lTelephoneNumber = mbrTelephoneNumber.Value;            
            // A whitespace-only message counts as empty, but the untrimmed text is what gets sent.
            String lMessage = mbrMessage.Value.Trim();

            mbrSendButton.Visible = (lTelephoneNumber.Length > 0) && ( lMessage.Length > 0 );
        }

        private class mbrMessage_ValueChanged : TsPlatform.TsEvent.EventHandler
        {
            public override void EventFired(ref Object Param1)
            {
                frmMessageTo lForm = (frmMessageTo)ParentObject;
                lForm.ShowOrHideSendButton();
            }
        }

        private class Send_Click : TsPlatform.TsEvent.EventHandler
        {
           
            public override void EventFired(ref Object Param1, ref Object Param2, ref Object Param3)
            {
                frmMessageTo lForm = (frmMessageTo)ParentObject;

                lForm.Hide();
                TsPleaseWaitForm.Show(null, "");
                // The send runs while the wait screen is up, and the form is only shown again
                // after it returns.
                TsSmsMessaging.SendSMS(lForm.mbrTelephoneNumber.Value, lForm.mbrMessage.Value);
                TsPleaseWaitForm.Close();
                lForm.Show(false);
            }
        }
    }
}
