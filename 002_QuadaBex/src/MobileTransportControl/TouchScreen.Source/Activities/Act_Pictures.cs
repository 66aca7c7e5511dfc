/*
 * Act_Pictures shows a grid of the core form's pictures. BridgeCoreAndNativeControls wraps each
 * core control named "thePictureBox" in an ImageItem, wires the OK button if the core has one, and
 * hands the list to an ImageAdapter. Tapping a cell fires that picture box's Click event, and
 * OnDestroy recycles the items' thumbnails. Act_Picture shows one picture sized from the display
 * and maps the core up, send and delete buttons onto the left, middle and right native buttons
 * depending on which of them exist.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using com.QuadaBex.BridgeControls;

namespace com.QuadaBex.Activities
{
    [Activity]
    public class Act_Pictures : TsActivity
    {
        GridView mbrGridView;
        /// <summary>
        /// Null until BridgeCoreAndNativeControls fills it; OnDestroy iterates it inside a
        /// catch-all.
        /// </summary>
        List<com.QuadaBex.Picture.ImageItem> mbrItems;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Pictures);

            mbrGridView = FindViewById<GridView>(Resource.Id.gridView);
        }

        protected override void OnDestroy()
        {
            try
            {
                foreach (var item in mbrItems)
                {
                    // Everytime we leave this Activity we get rid of the thumbnails. The original pictures are not deleted though
                    // Android will clear out the cache when it needs to. It becomes a performance issue if we don't remove the thumbs when we are finished here
                    if (item.Thumbnail != null)
                    {
                        // Recycle releases the bitmap's pixel memory before Dispose drops the
                        // wrapper; clearing the field marks the item as having no thumbnail.
                        item.Thumbnail.Recycle();
                        item.Thumbnail.Dispose();
                        item.Thumbnail = null;
                    }
                }
            }
            catch { }

            base.OnDestroy();
        }

        protected override void BridgeCoreAndNativeControls(TsPlatform.PlatformCollection coreControls)
        {
            // Rebuilt on every bridging pass, so the grid reflects only the current core controls.
            mbrItems = new List<com.QuadaBex.Picture.ImageItem>();

            com.QuadaBex.Picture.ImageItem item = null;

            foreach (TelveTix.TsObject coreControl in basicAutoBridge(coreControls, false))
            {
                // One grid cell per control with this name, in the order basicAutoBridge yields
                // them; several controls may share the name.
                if (coreControl.Name == "thePictureBox")
                {
                    item = new com.QuadaBex.Picture.ImageItem();
                    item.PictureBox = (TelveTix.TsPictureBox)coreControl;

                    mbrItems.Add(item);
                }

                else if(coreControl.Name == "mbrOkButton")
                {
                    // The native OK button is made visible only when the core form supplies
                    // mbrOkButton; the brgButton is created for its effect and its reference is
                    // not kept.
                    Button button = FindViewById<Button>(Resource.Id.okButton);

                    if (button != null)
                    {
                        button.Visibility = ViewStates.Visible;

                        TelveTix.TsButton coreButton = (TelveTix.TsButton)coreControl;

                        brgButton brgbutton = new brgButton(this, button, ref coreButton, true);
                    }
                }
            }

            // Adapter indexes follow mbrItems order, which OnImageSelected relies on to map a
            // tapped position back to its picture box.
            mbrGridView.Adapter = new com.QuadaBex.Picture.ImageAdapter(this, ref mbrItems);

            mbrGridView.ItemClick += (sender, e) =>
            {
                OnImageSelected(e.Position);
            };
        }

        void OnImageSelected(int position)
        {
            com.QuadaBex.Picture.ImageItem imageItem = ((com.QuadaBex.Picture.ImageAdapter)mbrGridView.Adapter)[position];

            object param2 = imageItem.PictureBox;
            // The same null is passed for both the second and third event parameters; the first
            // carries the tapped picture box.
            object param3 = null;

            imageItem.PictureBox.Click.Fire(ref param2, ref param3, ref param3);
        }

        // ------------------------ Back button ------------------------

        class BackButtonClick : TsPlatform.TsEvent.EventHandler
        {
            /// <summary>
            /// Closes the owning activity; ParentObject must be an Act_Pictures or the cast throws.
            /// </summary>
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                ((com.QuadaBex.Activities.Act_Pictures)this.ParentObject).Finish();
            }
        }
    }


    [Activity]
    public class Act_Picture : TsActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Picture);
        }

        protected override void BridgeCoreAndNativeControls(TsPlatform.PlatformCollection coreControls)
        {
            Button mbrLeftButton = (Button)FindViewById<Button>(Resource.Id.left_button);
            Button mbrRightButton = (Button)FindViewById<Button>(Resource.Id.right_button);
            Button mbrMiddleButton = (Button)FindViewById<Button>(Resource.Id.middle_button);
            refractored.monodroidtoolkit.ScaleImageView mbrImageView = (refractored.monodroidtoolkit.ScaleImageView)FindViewById<refractored.monodroidtoolkit.ScaleImageView>(Resource.Id.scaleImageView);

            TelveTix.TsPictureBox coreBox = null;
            TelveTix.TsButton coreUpButton = null;
            TelveTix.TsButton coreSendButton = null;
            TelveTix.TsButton coreDeleteButton = null;

            foreach (TelveTix.TsObject coreControl in basicAutoBridge(coreControls, true))
            {
                if (coreControl.Name == "mbrPictureBox")
                    coreBox = (TelveTix.TsPictureBox)coreControl;
                else if (coreControl.Name == "mbrUpButton")
                    coreUpButton = (TelveTix.TsButton)coreControl;
                else if (coreControl.Name == "mbrSendButton")
                    coreSendButton = (TelveTix.TsButton)coreControl;
                else if (coreControl.Name == "mbrDeleteButton")
                    coreDeleteButton = (TelveTix.TsButton)coreControl;
            }

            // Button layout by case: no send button gives left = up, right = delete, middle
            // hidden; send without delete gives left = up, right = send, middle hidden; both
            // present gives left = delete, middle = up, right = send.
            if (coreSendButton == null)
            {
                new brgButton(this, mbrLeftButton, ref coreUpButton, true);
                new brgButton(this, mbrRightButton, ref coreDeleteButton, true);

                mbrMiddleButton.Visibility = ViewStates.Gone;
            }
            else
            {
                if (coreDeleteButton == null)
                {
                    new brgButton(this, mbrLeftButton, ref coreUpButton, true);
                    new brgButton(this, mbrRightButton, ref coreSendButton, true);

                    mbrMiddleButton.Visibility = ViewStates.Gone;
                }
                else
                {
                    new brgButton(this, mbrLeftButton, ref coreDeleteButton, true);
                    new brgButton(this, mbrRightButton, ref coreSendButton, true);
                    new brgButton(this, mbrMiddleButton, ref coreUpButton, true);
                }
            }

            // The display's pixel size is the target passed to ScaledBitmap for the picture file
            // named by the core box.
            int w = this.WindowManager.DefaultDisplay.Width;
            int h = this.WindowManager.DefaultDisplay.Height;

            Bitmap bitmap = TsPlatform.PlatformImageUtils.ScaledBitmap(new TsPlatform.PlatformFile(coreBox.ImageName, false), w, h, false);

            mbrImageView.SetImageBitmap(bitmap);

            TelveTix.TsForm form = GetCurrentCoreForm();

            // GetType is compared exactly, so only a frmPicture itself, not a subclass, qualifies.
            // When sending is not disabled, zooming is switched off and FitXy stretches the bitmap
            // to the view's bounds, ignoring its aspect ratio.
            if (form.GetType() == typeof(TelveTix.frmPicture) && (((TelveTix.frmPicture)form).DisableSending == false))
            {
                mbrImageView.ScalingEnabled = false;
                mbrImageView.SetScaleType(ImageView.ScaleType.FitXy);
            }
        }
    }
}
