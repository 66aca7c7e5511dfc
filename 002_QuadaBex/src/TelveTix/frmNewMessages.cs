/*
 * Lists new messages as buttons filled by TsMessaging, opens a message form for the pressed one,
 * and marks every listed message as read when the user backs out. On back-out, it also clears one
 * pending alert and, when the parent is the Messages menu, rebuilds that menu so its buttons match
 * the new state.
 */
using System;

namespace TelveTix
{
    public class frmNewMessages : TsPanelForm
    {
        /// <summary>
        /// Passed by reference to TsMessaging, which fills it; the back-out handler reads its
        /// button tags.
        /// </summary>
        public TsButtonList mbrButtonList;
        public frmNewMessages(TsForm ParentForm) : base(ParentForm, "New Messages")
        {
            mbrButtonList = new TsButtonList( Panel, 5);

            TsMessaging.GetNewMessagesToButtonList(ref mbrButtonList);

            if (mbrButtonList.ButtonCount() == 0)
            {
                TsLabel lLabel = new TsLabel("NoContents", "No new messages found", 0, 80, 220, 60, false, 10, 12, TsLabel.enmGravity.Default, false, true);
                Panel.AddObject(lLabel);
            }
            mbrButtonList.ButtonClicked.AddEventHandler(new mbrButtonList_ButtonClicked(), this);

            BackOut.AddEventHandler(new frmNewMessages_BackOut(), this);
        }

        private class mbrButtonList_ButtonClicked : TsPlatform.TsEvent.EventHandler
        {
            public override void EventFired(ref Object Param1, ref Object Param2)
            {
                TsButton lButton = (TsButton)Param2;
                frmNewMessages lForm = (frmNewMessages)ParentObject;

                // The true flag and the pressed button are passed through to frmMessage.
                frmMessage lMessageForm = new frmMessage(lForm, true,lButton);
                lMessageForm.Show(false);
            }
        }

        private class frmNewMessages_BackOut : TsPlatform.TsEvent.EventHandler
        {
            public override void EventFired(ref Object Param1)
            {
                frmNewMessages lForm = (frmNewMessages)ParentObject;

                // Every listed message is marked read, whether or not it was opened; each button
                // tag is turned into a file path through PlatformFile.
                for (int i = 0; i < lForm.mbrButtonList.ButtonCount(); i++)
                {
                    TsPlatform.PlatformFile thisMessageFile = new TsPlatform.PlatformFile(lForm.mbrButtonList.ButtonTag(Convert.ToInt32(i)).ToString(), false);
                    TsMessaging.MarkMessageAsRead(thisMessageFile.GetFullPathName());
                }

                // The else-if chain removes at most one alert, checked in this order: new
                // messages, then voicemail, then missed call.
                if (TsScreenSaverAndAlertManager.AlertShown("You have new messages"))
                {
                    TsScreenSaverAndAlertManager.RemoveAlert("You have new messages");
                }
                else if (TsScreenSaverAndAlertManager.AlertShown("You have a new voicemail"))
                {
                    TsScreenSaverAndAlertManager.RemoveAlert("You have a new voicemail");
                }
                else if (TsScreenSaverAndAlertManager.AlertShown("You have a new missed call"))
                {
                    TsScreenSaverAndAlertManager.RemoveAlert("You have a new missed call");
                }


                // This is an exact type check, so a parent derived from frmMessages would not be
                // refreshed.
                if (lForm.ParentForm.GetType() == typeof(frmMessages))
                {
                    ((frmMessages)lForm.ParentForm).refreshButtonList();
                }
            }
        }
    }
}
