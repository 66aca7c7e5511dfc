/*
 * Panel form that lists the .jpg files in a pictures directory, newest first, as clickable
 * thumbnails. Clicking a thumbnail opens frmPicture for that file with the form's reference,
 * platform flag and subfolder. The mode comes from the constructor arguments: a photo count other
 * than -1 marks an accident claim, a minimum above 0 marks vehicle-check photos, and any directory
 * argument marks scanner use. refreshPicturesList rebuilds the panel on each call. In
 * vehicle-check mode it shows only the current check's photos and re-adds a Save button.
 * raisePictureSent raises PictureSent and also advances the accident count.
 */
using TsPlatform;
using static TsPlatform.TsEvent;

namespace TelveTix
{
    public class frmPictures : TsPanelForm
    {
        public delegate void PictureSentEventHandler();
        public event PictureSentEventHandler PictureSent;

        private string mbrReference;
        private int mbrPhotoCount = -1;
        private TsButton mbrOkButton = new TsButton("mbrOkButton", 0, 0, 0, 0, TsDrawingEnums.enmButtonColor.Green, "Save", TsDrawingEnums.enmSymbol.None, true);
        private string mbrSubFolder = "";
        private string mbrPicturesDirectory;
        private bool AccidentClaim;
        private bool VehicleCheckPhotos;
        private bool mbrNewPlatform;
        private int MinimumRequiredPhotos;
        private bool mbrFromScanner;
        private class mbrPicture_Click : EventHandler
        {
            public override void EventFired(ref object param1, ref object param2, ref object param3)
            {
                var mbrForm = (frmPictures)ParentObject;
                var mbrPicturebox = (TsPictureBox)param1;
                frmPicture acf;
                // Vehicle-check mode is tested first, so the photo count is passed on only for
                // accident claims outside that mode.
                if (mbrForm.VehicleCheckPhotos)
                {
                    acf = new frmPicture(mbrForm, mbrPicturebox.ImageName, mbrForm.mbrReference, mbrForm.mbrFromScanner,-1, mbrForm.mbrNewPlatform, mbrForm.mbrSubFolder);
                }
                else if (mbrForm.AccidentClaim)
                {
                    acf = new frmPicture(mbrForm, mbrPicturebox.ImageName, mbrForm.mbrReference, mbrForm.mbrFromScanner, mbrForm.mbrPhotoCount, mbrForm.mbrNewPlatform, mbrForm.mbrSubFolder);
                }
                else
                {
                    acf = new frmPicture(mbrForm, mbrPicturebox.ImageName, mbrForm.mbrReference, mbrForm.mbrFromScanner, -1, mbrForm.mbrNewPlatform, mbrForm.mbrSubFolder);
                }
                acf.Show(false);
            }
        }

        private class mbrBackButton_Click : EventHandler
        {
            /// <summary>
            /// Registered only in scanner mode, where backing out sets the Back result for the
            /// caller.
            /// </summary>
            public override void EventFired()
            {
                (ParentObject as frmPictures).mbrDialogResult = TsForm.enmDialogResults.Back;
            }
        }

        public frmPictures(TsForm ParentForm, string Reference = "", string picturesDirectory = "", int photoCount = -1, bool newPlatform = false, string subFolder = "", int minReqPhotos = 0, string formTitle = "Pictures") : base(ParentForm, formTitle, TsPanel.enmBackoutOptions.EnableBackout, true)
        {
            
            mbrReference = Reference;
            mbrPhotoCount = photoCount;
            AccidentClaim = (!(mbrPhotoCount == -1));
            VehicleCheckPhotos = (minReqPhotos > 0);
            // Any non-empty directory counts as scanner use, including the value Disable, which
            // still falls back to the default directory below.
            mbrFromScanner = !string.IsNullOrEmpty(picturesDirectory);

            mbrPicturesDirectory = !string.IsNullOrEmpty(picturesDirectory) && !picturesDirectory.Equals("Disable") ? picturesDirectory : "\\My Documents\\Zenvitec Pictures";
            mbrNewPlatform = newPlatform;
            mbrSubFolder = subFolder;
            MinimumRequiredPhotos = minReqPhotos;

            intialiseOkButton();
            refreshPicturesList();

            if (mbrFromScanner)
                BackOut.AddEventHandler(new mbrBackButton_Click(), this);
        }
        

        public void refreshPicturesList()
        {
            // The panel is cleared first so repeated calls do not stack thumbnails. Clearing also
            // removes the Save button, which is why vehicle-check mode adds it again below.
            Panel.Clear();
            var directory = new PlatformDirectory(mbrPicturesDirectory);
            if (!directory.Exists())
                directory.Create();

            string[] files;
            if (MinimumRequiredPhotos == 0)
            {
                files = directory.GetFilesWithExtension("*.jpg");
            }
            else
            {
                // The pattern is VehiclePhoto_<current check identifier>_*.jpg, which limits the
                // list to photos of the check in progress.
                files = directory.GetFilesWithExtension(TsImage.enmImageType.VehiclePhoto.ToString() + "_" +
                                                        frmCheckList.CurrentCheckIdentifier + "_*.jpg");
                intialiseOkButton();
            }
            // Sorted by file date, descending, so the most recent picture comes first.
            TsSorting.SortFilesByDescendingDate(ref files);
            if (files.Length == 0)
            {
                TsLabel noContents = new TsLabel("NoContents", "No pictures found", false, 10, 12, TsLabel.enmGravity.Default, false, true);
                Panel.AddObject(noContents);
            }
            else
            {
                for (int index = 0; index <= files.GetUpperBound(0); index++)
                {
                    TsPictureBox p = new TsPictureBox("thePictureBox", files[index]);
                    Panel.AddObject(p);
                    p.Click.AddEventHandler(new mbrPicture_Click(), this);
                }
            }

        }

        private void mbrOkButton_Click()
        {
            mbrDialogResult = ButtonsPressed.Ok;
        }
        

        /// <summary>
        /// The accident count advances only when PictureSent has a subscriber, matching
        /// frmPictureOptions.OnPictureSent.
        /// </summary>
        public void raisePictureSent()
        {
            if (PictureSent != null)
            {
                PictureSent.Invoke();
                if (AccidentClaim)
                {
                    mbrPhotoCount++;
                }
            }
        }

        private void intialiseOkButton()
        {
            // Only vehicle-check mode gets the Save button, which sets the Ok result. In that mode
            // the back button is relabelled Take New Photo and coloured blue.
            if (MinimumRequiredPhotos > 0)
            {
                mbrOkButton.Visible = true;
                Panel.AddObject(mbrOkButton.Click.AddEventHandler(mbrOkButton_Click));
                Panel.BackButton.setLegend("Take New Photo");
                Panel.BackButton.ButtonColor = TsDrawingEnums.enmButtonColor.Blue;
            }
        }
    }
}
