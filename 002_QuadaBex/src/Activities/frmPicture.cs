/*
 * Shows one stored picture with a Back button, plus a Send or Attach button and a Delete button
 * when their conditions hold. The constructor decides which buttons appear and wires each to a
 * nested handler class, which reaches the form through ParentObject and reads its private fields.
 * Sending queues the image through TsCommunications, notifies the parent frmPictures list and
 * returns to a parent form. Deleting removes the file after a confirmation and refreshes that
 * list. A non-empty reference puts the form in attach mode: the legend is Attach, there is no
 * Delete button and no confirmation dialog after sending.
 */
using System;

using TsPlatform;
using static TelveTix.TsDrawingEnums;

namespace TelveTix
{
    public class frmPicture : TsForm
    {
        string mbrImagePath;
        string mbrReference;
        /// <summary>
        /// True whenever a photo count was passed in; in that mode the count is appended to the
        /// reference when sending.
        /// </summary>
        bool AccidentClaim;
        /// <summary>
        /// -1, the constructor default, means no count was given.
        /// </summary>
        int mbrPhotoCount;
        bool mbrNewPlatform;
        string mbrSubfolder = ""; 

        public bool DisableSending { get; private set; }

        bool CanSendPicture
        {
            get
            {
                // Sending needs the session marker file CtrTsSession.txt, the same file
                // TsQuadaBex.ZenvitecActivated checks before resuming a session, and
                // DisableSending must be false.
                return new PlatformFile("CtrTsSession.txt", false).Exists() && !DisableSending;
            }
        }
        bool CanDelete
        {
            get
            {
                // Only pictures with no reference can be deleted, so attach mode never offers
                // Delete.
                return String.IsNullOrEmpty(mbrReference);
            }
        }
        string SendAttachLegend
        {
            get
            {
                if (!String.IsNullOrEmpty(mbrReference))
                {
                    return "Attach";
                }
                return "Send";
            }
        }
        string ConfirmMessage
        {
            get
            {
                // An empty message tells SendButton_Click to skip the confirmation dialog, so
                // attaching closes without one.
                if (!String.IsNullOrEmpty(mbrReference))
                {
                    return "";
                }
                return "Picture has been sent";
            }
        }

        public frmPicture(TsForm ParentForm, string imagePath, string reference, bool disableSending, int photoCount = -1, bool newPlatform = false, string subFolder = "")
            : base(ParentForm, "Picture")
        {
            mbrImagePath = imagePath;
            mbrReference = reference;
            DisableSending = disableSending;
            // For example, photoCount 3 makes AccidentClaim true, while the default -1 makes it
            // false.
            mbrPhotoCount = photoCount; AccidentClaim = !(mbrPhotoCount == -1);
            mbrNewPlatform = newPlatform;
            mbrSubfolder = subFolder;

            TsPictureBox mbrPictureBox = new TsPictureBox("mbrPictureBox", imagePath);

            TsButton mbrUpButton = new TsButton("mbrUpButton", "Back", true, enmButtonColor.Gray, TsDrawingEnums.enmSymbol.None);
            TsButton mbrDeleteButton = new TsButton("mbrDeleteButton", "Delete", true, enmButtonColor.Red, TsDrawingEnums.enmSymbol.None);
            TsButton mbrSendButton = new TsButton("mbrSendButton", SendAttachLegend, true, enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None);
            // The picture and Back are always shown; Send and Delete are added only when the
            // checks below pass.
            AddObjects(new TsObject[] { mbrPictureBox, mbrUpButton });

            if (CanSendPicture)
            {
                // Send requires a configured photo email address, but Attach is offered without
                // one.
                if (!String.IsNullOrEmpty(TsCommunications.EmailForPhotoSend) || SendAttachLegend == "Attach")
                {
                    AddObject(mbrSendButton);
                    mbrSendButton.Click.AddEventHandler(new SendButton_Click(), this);
                }
            }
            if (CanDelete)
            {
                AddObject(mbrDeleteButton);
                mbrDeleteButton.Click.AddEventHandler(new DeleteButton_Click(), this);
            }

            mbrUpButton.Click.AddEventHandler(new BackButton_Click(), this);
        }

        //=================================================================
        void SendPicture(string file, string reference)
        {
            // Without a reference the image is queued with a blank reference and subfolder and a
            // true flag; otherwise the reference and subfolder go with a false flag. ParentForm
            // must be a frmPictures, or the cast that follows throws.
            if (String.IsNullOrEmpty(reference))
            {
                TsCommunications.QueueImage(file, "", "", true, -1, mbrNewPlatform);
            }
            else
            {
                TsCommunications.QueueImage(file, reference, mbrSubfolder, false, -1, mbrNewPlatform);
            }

            ((frmPictures)ParentForm).raisePictureSent();

            // In accident-claim mode the count advances after each send, so the next send would
            // carry the next number.
            if (AccidentClaim)
            {
                mbrPhotoCount++;
            }
        }


        //=================================================================
        class SendButton_Click : TsPlatform.TsEvent.EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                frmPicture picForm = (frmPicture)ParentObject;

                if (picForm.AccidentClaim)
                {
                    // The count is appended as text, so reference "R7" with count 2 is sent as
                    // "R72".
                    picForm.SendPicture(picForm.mbrImagePath, picForm.mbrReference + picForm.mbrPhotoCount);
                }
                else
                {
                    picForm.SendPicture(picForm.mbrImagePath, picForm.mbrReference);
                }

                // When the picture list was opened from defect entry, both this form and the list
                // close quietly and the defect form is shown again. No roaming or confirmation
                // dialog is shown on this path.
                if (picForm.ParentForm?.ParentForm?.GetType() == typeof(frmEnterNewDefect))
                {
                    picForm.ParentForm.ParentForm.Show(false);
                    picForm.CloseQuietly();
                    picForm.ParentForm.CloseQuietly();
                    return;
                }

                // Only one dialog is shown: the roaming notice takes precedence over the sent
                // confirmation.
                if (!TsCommunications.CanSendLargeFiles())
                {
                    TsMessageDialog.DisplayOk(picForm, "Roaming mode is on. The picture will be sent when your device is no longer roaming.");
                }
                else if (!String.IsNullOrEmpty(picForm.ConfirmMessage))
                {
                    TsMessageDialog.DisplayOk(picForm.ParentForm, picForm.ConfirmMessage);
                }

                picForm.ParentForm.Show(false);
                picForm.CloseQuietly();
            }
        }
        //=================================================================


        class DeleteButton_Click : TsPlatform.TsEvent.EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                frmPicture pictureForm = ParentObject as frmPicture;
                // The form is hidden while the confirmation is up and is shown again at the cancel
                // branch.
                pictureForm.Hide();

                if (TsMessageDialog.DisplayConfirm(null, "Are you sure you want to delete this picture?", "Delete", enmButtonColor.Red))
                {
                    try
                    {
                        // Any failure to delete is swallowed, so the list refresh and the close
                        // still run.
                        PlatformFile pictureFile = new PlatformFile(pictureForm.mbrImagePath, false);
                        pictureFile.Delete();
                    }
                    catch { }

                    (pictureForm.ParentForm as frmPictures).refreshPicturesList();
                    // This form is closed before the result is reported, so the OK dialog appears
                    // over the parent list.
                    pictureForm.Close();
                    TsMessageDialog.DisplayOk(pictureForm.ParentForm, "Picture has been deleted");
                }

                else
                {
                    pictureForm.Show(false);
                }

            }
        }

        class BackButton_Click : TsPlatform.TsEvent.EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                frmPicture pictureForm = ParentObject as frmPicture;
                // Back only closes the form; nothing is queued or deleted.
                pictureForm.Close();
            }
        }
    }
}
