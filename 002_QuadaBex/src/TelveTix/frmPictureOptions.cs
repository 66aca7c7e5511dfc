/*
 * Panel form offering picture actions for a reference: viewing or attaching existing pictures
 * through frmPictures, or taking a new photo with the camera. The first constructor lists View and
 * Take; the other two list Attach and Take. The third constructor also carries accident-claim
 * state, a photo count, a platform flag, a subfolder, a required number of photos and a prompt.
 * One nested handler dispatches on the clicked button's legend. New photos are stamped with the
 * date and time, compressed, queued for upload under the reference, and reported through
 * PictureSent. That report also advances the accident photo count, and the form closes once the
 * count reaches the required amount.
 */
using System;
using TsPlatform;
using EventHandler = TsPlatform.TsEvent.EventHandler;

namespace TelveTix
{
    public class frmPictureOptions : TsPanelForm
    {
        public delegate void PictureSentEventHandler();
        /// <summary>
        /// Raised through OnPictureSent, both after a photo is queued here and when a frmPictures
        /// opened from here raises its own PictureSent.
        /// </summary>
        public event PictureSentEventHandler PictureSent;

        private string mbrReference = "";
        private string mbrSubFolder = "";
        private TsButtonList mbrOptionsList;
        /// <summary>
        /// -1 means no count, and only the third constructor sets another value. For accident
        /// claims the count is appended to the reference to name each upload.
        /// </summary>
        private int mbrPhotoCount = -1;
        private bool mbrAccidentClaim;
        private bool mbrNewPlatform;
        private string mbrTakePhotoMessage = "";
        private int mbrRequiredAmount;

        /// <summary>
        /// In this viewing variant the platform flag comes from the Pictures module setting and the
        /// reference stays empty, so a photo taken here is not queued unless SetReference is called
        /// first.
        /// </summary>
        public frmPictureOptions(TsForm ParentForm) : base(ParentForm, "Pictures", TsPanel.enmBackoutOptions.EnableBackout, true)
        {
            mbrNewPlatform = TsQuery.shouldUseNewPlatform(TsQuery.enmCoreModule.Pictures);
            
            mbrOptionsList = new TsButtonList(Panel);
            mbrOptionsList.Add("View Pictures", null, TsDrawingEnums.enmButtonColor.Blue,
                TsDrawingEnums.enmSymbol.ViewPictures);
            mbrOptionsList.Add("Take New Picture", null, TsDrawingEnums.enmButtonColor.Blue,
                TsDrawingEnums.enmSymbol.Camera);
            mbrOptionsList.ButtonClicked.AddEventHandler(new mbrOptionsList_ButtonClicked(), this);
        }

        public frmPictureOptions(TsForm ParentForm, string PictureReference) : base(ParentForm, "Attach Picture", TsPanel.enmBackoutOptions.EnableBackout, true)
        {
            // When the parent is defect entry and the timesheets-and-checks platform is enabled,
            // pictures go to the VehicleChecks subfolder on the new platform. Otherwise the
            // subfolder stays empty and the platform flag stays false.
            if (ParentForm is frmEnterNewDefect && TsQuery.shouldUseNewPlatform(TsQuery.enmCoreModule.TimesheetsAndChecks))
            {
                mbrSubFolder = "VehicleChecks";
                mbrNewPlatform = true;
            }

            mbrReference = PictureReference;

            mbrOptionsList = new TsButtonList(Panel);
            mbrOptionsList.Add("Attach Picture", null, TsDrawingEnums.enmButtonColor.Blue,
                TsDrawingEnums.enmSymbol.List);
            mbrOptionsList.Add("Take New Picture", null, TsDrawingEnums.enmButtonColor.Blue,
                TsDrawingEnums.enmSymbol.Camera);
            mbrOptionsList.ButtonClicked.AddEventHandler(new mbrOptionsList_ButtonClicked(), this);
        }

        public frmPictureOptions(TsForm ParentForm, string PictureReference, ref int photoCount, bool newPlatform, string subFolder = "", int requiredAmount = 0, string takePhotoMessage = "") : base(ParentForm, "Attach Picture", TsPanel.enmBackoutOptions.EnableBackout, true)
        {
            mbrReference = PictureReference;
            // The int is copied out of the ref parameter, so increments made later stay in this
            // form's field.
            mbrPhotoCount = photoCount;
            // This is an exact type match, so a subclass of frmAccidentDetails is not treated as
            // an accident claim. A null parent also gives false.
            mbrAccidentClaim = ParentForm?.GetType() == typeof(frmAccidentDetails);
            mbrNewPlatform = newPlatform;
            mbrSubFolder = subFolder;
            mbrRequiredAmount = requiredAmount;
            mbrTakePhotoMessage = takePhotoMessage;
            
            
           
            mbrOptionsList = new TsButtonList(Panel);
            mbrOptionsList.Add("Attach Picture", null, TsDrawingEnums.enmButtonColor.Blue,
                TsDrawingEnums.enmSymbol.List);
            mbrOptionsList.Add("Take New Picture", null, TsDrawingEnums.enmButtonColor.Blue,
                TsDrawingEnums.enmSymbol.Camera);

            
            mbrOptionsList.ButtonClicked.AddEventHandler(new mbrOptionsList_ButtonClicked(), this);
        }

        /// <summary>
        /// The reference is read when a button is clicked, so a value set here applies to later
        /// attaches and uploads.
        /// </summary>
        public void SetReference(string reference)
        {
            mbrReference = reference;
        }

        protected void OnPictureSent()
        {
            // The accident count advances only when at least one subscriber is attached. Without a
            // subscriber, every photo is queued with the same suffix.
            if (PictureSent != null)
            {
                PictureSent.Invoke();
                if (mbrAccidentClaim)
                {
                    mbrPhotoCount++;
                }
            }
        }
        public override void Show(bool quietly = false)
        {
            // Only the third constructor can set a prompt together with a count of 0. The prompt
            // is shown before the form on each Show while the count is still 0.
            if (!String.IsNullOrWhiteSpace(mbrTakePhotoMessage) && mbrPhotoCount == 0)
            {
                TsMessageDialog.DisplayOk(this, mbrTakePhotoMessage, "Message", false);
            }
            base.Show(quietly);
        }


        private class mbrOptionsList_ButtonClicked : EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2)
            {
                var mbrButton = (TsButton)Param2;
                var mbrForm = (frmPictureOptions)ParentObject;
                // Dispatch compares legend text, so these strings must match the ones passed to
                // mbrOptionsList.Add.
                if (mbrButton.getLegend(false) == "Attach Picture")
                {
                    mbrForm.Hide();

                    TsPleaseWaitForm.Show(null,"");
                    frmPictures mbrPicturesForm;
                    if (mbrForm.mbrAccidentClaim)
                    {
                        // The pictures form is parented to this form's parent rather than to this
                        // form. It gets -1 when this is not an accident claim, which frmPictures
                        // reads as a non-accident case.
                        mbrPicturesForm = new frmPictures(mbrForm.ParentForm, mbrForm.mbrReference, "", mbrForm.mbrPhotoCount,
                            mbrForm.mbrNewPlatform, mbrForm.mbrSubFolder);
                    }
                    else
                    {
                        mbrPicturesForm = new frmPictures(mbrForm.ParentForm, mbrForm.mbrReference, "", -1,
                            mbrForm.mbrNewPlatform, mbrForm.mbrSubFolder);
                    }
                    mbrPicturesForm.PictureSent += mbrForm.OnPictureSent;
                    TsPleaseWaitForm.Close();
                    mbrPicturesForm.Show(false);                    
                }
                else if (mbrButton.getLegend(false) == "View Pictures")
                {
                    mbrForm.Hide();
                    TsPleaseWaitForm.Show(null, "");
                    // Unlike Attach, this pictures form is parented to this form and is given no
                    // subfolder.
                    var mbrPicturesForm = new frmPictures(mbrForm, mbrForm.mbrReference, "", -1, mbrForm.mbrNewPlatform);
                    mbrPicturesForm.PictureSent += mbrForm.OnPictureSent;
                    TsPleaseWaitForm.Close();
                    mbrPicturesForm.Show(false);
                }
                else if (mbrButton.getLegend(false) == "Take New Picture")
                {

                    var permissionForm = new TsPermissionsCheck();

                    // Without camera permission the handler returns before the form is hidden.
                    if (!permissionForm.checkPermission(Plugin.Permissions.Abstractions.Permission.Camera, mbrForm, "This is required to take a picture"))
                        return;

                    mbrForm.Hide();
                    var cameraObj = new TsPlatform.PlatformCamera();
                    // An empty result means no photo was taken, so nothing is stamped or queued.
                    var result = cameraObj.TakePicture("\\My Documents\\Zenvitec Pictures");
                    var errorResizingPhoto = false;
                    if (!String.IsNullOrEmpty(result))
                    {
                        try
                        {
                            float photoHeight, photoWidth;
                            var originalPhoto = new TsPlatform.PlatformFile(result);
                            // Accident photos are sized to a square. Other photos keep the
                            // configured width and height when portrait, and have them swapped
                            // when landscape.
                            if (mbrForm.mbrAccidentClaim)
                            {
                                photoHeight = photoWidth = TsCommunications.PhotoSizeAccidentPhoto;
                            }
                            else if (PlatformImageUtils.IsPortrait(originalPhoto))
                            {
                                photoWidth = TsCommunications.PhotoWidth;
                                photoHeight = TsCommunications.PhotoHeight;
                            }
                            else
                            {
                                photoWidth = TsCommunications.PhotoHeight;
                                photoHeight = TsCommunications.PhotoWidth;
                            }

                            // Draw the current date and time over the image
                            var localPhotoToSend = new PlatformFile(result);
                            TsLogger.LogGeneralLog($"Picture local name : {localPhotoToSend.GetFileName()} (Size {localPhotoToSend.Size()})");
                            string dateStr = PlatformDateTime.Now().ToShortDateString() + " " +
                                             PlatformDateTime.Now().ToShortTimeString();
                            // The drawing call's result sets the error flag, and CompressImage can
                            // then set it through ref, so either step can stop the upload.
                            errorResizingPhoto = PlatformImageUtils.DrawTextToBitmap(localPhotoToSend, dateStr);

                            PlatformImageUtils.CompressImage(new PlatformFile(result), photoHeight, photoWidth, ref errorResizingPhoto);
                        }
                        catch (Exception exc)
                        {
                            errorResizingPhoto = true;
                            TsLogger.LogException(new TsPlatform.PlatformException(exc));
                        }
                    }
                    // An upload needs a successful stamp and compress, a photo path and a
                    // non-empty reference.
                    if (!errorResizingPhoto && !String.IsNullOrEmpty(result) &&
                        !String.IsNullOrEmpty(mbrForm.mbrReference))
                    {
                        if (mbrForm.mbrAccidentClaim)
                        {
                            // The count is appended to the reference as text. For example,
                            // reference R7 with count 2 is queued as R72, and the next photo as
                            // R73 once OnPictureSent has advanced the count.
                            TsCommunications.QueueImage(result, mbrForm.mbrReference + mbrForm.mbrPhotoCount, mbrForm.mbrSubFolder, false, -1, mbrForm.mbrNewPlatform);
                        }
                        else
                        {
                            TsCommunications.QueueImage(result, mbrForm.mbrReference, mbrForm.mbrSubFolder, false, -1, mbrForm.mbrNewPlatform);
                        }
                        mbrForm.OnPictureSent();

                        // With the defaults (count -1, required 0) this is false, so the form
                        // stays open. An accident claim starting at 0 with 3 required closes after
                        // the third queued photo, provided PictureSent has a subscriber.
                        if (mbrForm.mbrPhotoCount >= mbrForm.mbrRequiredAmount)
                        {
                            mbrForm.Close();
                        }
                    }

                }
            }
        }
    }
}
