/*
 * Runs a full-screen landscape camera scanner: it shows a live preview and takes a photo only if
 * an accelerometer spirit level still reports the device as level when the shot fires. It writes
 * each capture as a re-encoded, downscaled JPEG into a directory passed in through the intent. A
 * view-state machine in SetViewState drives everything else. Spirit-level callbacks, the two
 * rotatable buttons and the surface callbacks switch it between scanning, accepting a capture and
 * showing a message, and it opens or releases the camera to match. A background thread requests
 * autofocus every six seconds while the scanner-showing flag is set, sharing a static autofocus
 * flag with the capture thread started by the Scan button. OnPictureTaken writes the raw bytes,
 * then decodes, scales and rewrites them, retrying at 75% of the size after any failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.IO;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Hardware;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Content.PM;
using Camera = Android.Hardware.Camera;

namespace com.QuadaBex.Activities
{
	/// <summary>
	/// Locked to landscape and fullscreen. The button labels are drawn into bitmaps and rotated by
	/// -90 degrees in GetRotatedBitmap, so the on-screen text runs across the landscape layout.
	/// </summary>
	[Activity (Label = "Act_Scan", Theme = "@android:style/Theme.NoTitleBar.Fullscreen", ScreenOrientation = ScreenOrientation.Landscape)]			
	public class Act_ScanLandscape : Activity, ISurfaceHolderCallback, Android.Hardware.Camera.IAutoFocusCallback, Android.Hardware.Camera.IPictureCallback, BubbleUpdateListener
	{
		#region Members
		/// <summary>
		/// Flash mode strings passed to SetCameraParams. StartCameraPreview passes TORCH, the
		/// capture path passes TORCH_ON on devices without torch support, and TORCH_OFF always
		/// switches the flash off.
		/// </summary>
		private const string TORCH = "torch";
		private const string TORCH_ON = "on";
		private const string TORCH_OFF = "off";

		/// <summary>
		/// Opened lazily in StartCameraPreview, then released and set to null in StopCameraPreview.
		/// It is null whenever no preview is running, and SetCameraParams reads it directly.
		/// </summary>
		private Camera mbrCamera;
		private SurfaceView mbrSurfaceView;
		private ISurfaceHolder mbrSurfaceHolder;

		/// <summary>
		/// Written only by the spirit level callbacks, on the UI thread. It is read just before
		/// TakePicture, so moving the device during the autofocus wait cancels the shot.
		/// </summary>
		private bool mbrDeviceAlignedToPaper = false;
		/// <summary>
		/// True once the current capture has been saved, discarded or abandoned.
		/// OnCompleteButtonPress deletes the file only while this is false and a file name is set.
		/// </summary>
		private bool mbrScanSaved = false;
		/// <summary>
		/// Set between OnPause and OnResume so that StartCameraPreview does not reopen the camera
		/// while the activity is in the background.
		/// </summary>
		private bool mbrAppPaused = false;

		private LinearLayout mbrButtonContainer;
		private RelativeLayout mbrSpiritLevelContainer;
		private RotatableButton mbrRightButton;
		private RotatableButton mbrLeftButton;
		private RotatableTextView mbrScreenMessage;
		private com.refractored.monodroidtoolkit.ScaleImageView mbrScanPreview;
		private ImageView mbrExitButton;
		private ImageView mbrTorchButton;
		private ImageView mbrBrowseButton;

		private SpiritLevel mbrSpiritLevel;

		/// <summary>
		/// Starts at DateTime.MinValue, so the first Scan press always passes the three-second
		/// debounce in OnScanButtonPress.
		/// </summary>
		private DateTime mbrScanButtonClickTimestamp;

		/// <summary>
		/// Longest allowed edge in pixels. The first field of the Params extra overrides it, and
		/// OnPictureTaken shrinks it in steps after a failure.
		/// </summary>
		private int mbrMaximumDimension = 2000;
		/// <summary>
		/// JPEG quality from 0 to 100, taken from the second Params field. It is used both as the
		/// camera's JpegQuality and for the re-encode in scaleBitmapAndSaveToFile.
		/// </summary>
		private int mbrScanQuality = 90;
		private string mbrFileName = "Scan";
		/// <summary>
		/// Full path of the latest capture. It is reset to null on each Scan press and set in
		/// OnPictureTaken.
		/// </summary>
		private string mbrScanFileName = null;
		private string mbrTempDirectory = TsPlatform.PlatformDirectory.GetApplicationDirectory() + @"/Zenvitec/Temp";
		/// <summary>
		/// Replaced by the ScanDirectory intent extra in OnCreate; OnPictureTaken creates it if it
		/// is missing.
		/// </summary>
		private string mbrScanDirectory = TsPlatform.PlatformDirectory.GetApplicationDirectory() + @"/Zenvitec/Scanned Documents";

		/// <summary>
		/// A 1x1 black bitmap stretched over the preview with FitXy while a picture is being taken.
		/// </summary>
		private Bitmap mbrBlackBitmap = null;
		/// <summary>
		/// Screen-width copy of the last capture, shown in SCAN_ACCEPTANCE. It is disposed and
		/// nulled on Save, Discard, or Complete with an unsaved scan.
		/// </summary>
		private Bitmap mbrPreviewBitmap = null;
		
        /// <summary>
        /// Button backgrounds with translated labels. They are built once, on the first state
        /// change in SetViewState, and reused afterwards.
        /// </summary>
        private Drawable mbrScanDrawable = null;
        private Drawable mbrSaveDrawable = null;
        private Drawable mbrCompleteDrawable = null;
        private Drawable mbrDiscardDrawable = null;
	    
	    /// <summary>
	    /// Static, so a new instance of the activity stops the timer left running by an earlier one
	    /// before replacing it. Its Elapsed handler runs on a thread-pool thread every 5 seconds.
	    /// </summary>
	    private static System.Timers.Timer mbrDelayScreenSaverTimer = null;
		/// <summary>
		/// Static flag shared by the autofocus thread and the capture thread. startAutoFocus sets
		/// it; OnAutoFocus clears it, and so does a failed AutoFocus call.
		/// </summary>
		private static bool mbrAutoFocusInProgress = false;
		/// <summary>
		/// Static, so the torch choice carries over to later instances of the activity. Each tap of
		/// the torch button flips it.
		/// </summary>
		private static bool mbrTorchToggle = true;

		/// <summary>
		/// Defaults to NOT_SET, the first enum value, so the first SetViewState(SCAN) counts as a
		/// change and opens the camera.
		/// </summary>
		private ViewState mbrCurrentViewState;
		
		#region Wake Lock
		private PowerManager mbrPowerManager;
		private PowerManager.WakeLock mbrWakeLock;
		#endregion Wake Lock

	    /// <summary>
	    /// Captured from the default display in OnCreate. The button heights and the label bitmap
	    /// sizes are derived from these values, and SetCameraPreviewSize and SurfaceChanged size
	    /// the preview with them.
	    /// </summary>
	    public static int ScreenWidth { get; set; }
        public static int ScreenHeight { get; set; }
        
        /// <summary>
        /// Builds the screen in a fixed order: layout, surface callbacks, message view, then the
        /// two rotatable buttons, spirit level, screen-saver timer, intent parameters and the three
        /// image buttons. The autofocus thread starts last. The camera is not opened here; that
        /// happens when the surface is created and SCAN is entered.
        /// </summary>
        protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.ScanScreen);
			// Must be set before startAutoFocusThread, whose loop runs only while this flag is
			// true.
			TsPlatform.PlatformApplication.ZenvitecScannerShowing = true;
			
			ScreenWidth = this.WindowManager.DefaultDisplay.Width;
			ScreenHeight = this.WindowManager.DefaultDisplay.Height;

			mbrSurfaceView = (SurfaceView)FindViewById (Resource.Id.cameraPreview);
			mbrSurfaceHolder = mbrSurfaceView.Holder;
			mbrSurfaceHolder.AddCallback (this);		//Tells the holder to send messages for surface events
			// PushBuffers is the surface type older Android versions require for a camera preview
			// surface.
			mbrSurfaceHolder.SetType(SurfaceType.PushBuffers);

			mbrScanPreview = (com.refractored.monodroidtoolkit.ScaleImageView)FindViewById (Resource.Id.scanPreview);			
			mbrButtonContainer = (LinearLayout)FindViewById (Resource.Id.scanButtonsContainer);
			// Added to the button container before the buttons, so it sits first in the linear
			// layout. It stays hidden until the MESSAGE state.
			mbrScreenMessage = SetupAndReturnMessageTextView("");
			mbrScreenMessage.Visibility = ViewStates.Gone;

			// The view text "Scan"/"Complete" is the dispatch key for OnButtonPress. The visible,
			// translated label is painted onto the background drawable in SetViewState.
			mbrRightButton = CreateAndReturnButton ("Scan", Resource.Drawable.Btn_Green);
			mbrLeftButton = CreateAndReturnButton ("Complete", Resource.Drawable.Btn_Blue);

			// Attach onClick
			mbrRightButton.Click += (a, b) => { this.OnButtonPress(mbrRightButton); };
			mbrLeftButton.Click += (a, b) => { this.OnButtonPress(mbrLeftButton); };

			if (mbrBlackBitmap == null) {
				// One Rgb565 pixel, filled black; FitXy later stretches it to cover the preview.
				mbrBlackBitmap = Bitmap.CreateBitmap (1, 1, Bitmap.Config.Rgb565);
				Canvas canvas = new Canvas (mbrBlackBitmap);
				canvas.DrawColor (Color.Black);
				canvas.Save ();
			}

			#region Spirit Level

			// The spirit level is built and shown, registers this activity for its onTarget,
			// outOfTarget and onLocationChange callbacks, and then sets up the accelerometer.
			mbrSpiritLevelContainer = (RelativeLayout)FindViewById (Resource.Id.spiritLevelContainer);
			// setup the background image and ball and don't start yet!
			mbrSpiritLevel = new SpiritLevel(this.ApplicationContext,
											 mbrSpiritLevelContainer,
											 BitmapFactory.DecodeResource(this.Resources, Resource.Drawable.Circle),
											 BitmapFactory.DecodeResource(this.Resources, Resource.Drawable.GreenBall),
											 true);
			mbrSpiritLevel.show ();
			// Listen for movements in the device
			mbrSpiritLevel.addListener(this);
			mbrSpiritLevel.setupAccelerometer();
			#endregion Spirit Level

            // Stops a timer left running by a previous instance, because the field is static.
            if (mbrDelayScreenSaverTimer != null)
	        {
	            mbrDelayScreenSaverTimer.Stop();
	        }
            mbrDelayScreenSaverTimer = new System.Timers.Timer();
            mbrDelayScreenSaverTimer.Interval = 5000;
            mbrDelayScreenSaverTimer.Elapsed += delegate { TsActivity.registerClick(); };
	        mbrDelayScreenSaverTimer.Start();
	        
            // The caller must supply the ScanDirectory, FileName and Params extras. Params is read
            // and split before the try block.
            mbrScanDirectory = Intent.Extras.GetString("ScanDirectory");
            mbrFileName = Intent.Extras.GetString("FileName");

            // Params is formatted "maxDimension:quality". For example, "1600:80" gives 1600 and
            // 80, while "1600" alone keeps quality 90.
            string[] scanParameters = Intent.Extras.GetString("Params").Split(':');
            try
            {
                if (scanParameters.Length >= 1)
                {
                    mbrMaximumDimension = Convert.ToInt32(scanParameters[0]);
                }
                if (scanParameters.Length >= 2)
                {
                    mbrScanQuality = Convert.ToInt32(scanParameters[1]);
                }
            }
            catch (Exception){}

			#region Buttons

			RelativeLayout buttonLayout = (RelativeLayout)FindViewById (Resource.Id.buttonLayout);
			// Each image button is a 64dp square with 10dp margins. Exit has no placement rules
			// and sits top-left, torch is aligned to the bottom, and browse is left-aligned and
			// centred vertically.
			RelativeLayout.LayoutParams exitButtonParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
			RelativeLayout.LayoutParams torchButtonParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
			RelativeLayout.LayoutParams browseButtonParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
			
			mbrExitButton = new ImageView(Android.App.Application.Context);
			mbrExitButton.SetImageResource (Resource.Drawable.Exit);
			mbrTorchButton = new ImageView(Android.App.Application.Context);
			mbrBrowseButton = new ImageView(Android.App.Application.Context);
			mbrBrowseButton.SetImageResource (Resource.Drawable.FolderBlue);
			
			exitButtonParams.Width = Convert.ToInt32(Utils.Converter.convertDpToPixel(64, Android.App.Application.Context));
			exitButtonParams.Height = Convert.ToInt32(Utils.Converter.convertDpToPixel(64, Android.App.Application.Context));
			torchButtonParams.Width = Convert.ToInt32(Utils.Converter.convertDpToPixel(64, Android.App.Application.Context));
			torchButtonParams.Height = Convert.ToInt32(Utils.Converter.convertDpToPixel(64, Android.App.Application.Context));
			browseButtonParams.Width = Convert.ToInt32(Utils.Converter.convertDpToPixel(64, Android.App.Application.Context));
			browseButtonParams.Height = Convert.ToInt32(Utils.Converter.convertDpToPixel(64, Android.App.Application.Context));
			
			Int32 marginValue = Convert.ToInt32(Utils.Converter.convertDpToPixel(10, Android.App.Application.Context));
			exitButtonParams.SetMargins(marginValue, marginValue, marginValue, marginValue);
			torchButtonParams.SetMargins(marginValue, marginValue, marginValue, marginValue);
			torchButtonParams.AddRule(LayoutRules.AlignParentBottom, 1);
			
			browseButtonParams.SetMargins(marginValue, marginValue, marginValue, marginValue);
			browseButtonParams.AddRule(LayoutRules.AlignParentLeft, 1);
			browseButtonParams.AddRule(LayoutRules.CenterVertical, 1);
			
			// Add the button to the relative window we have created
			buttonLayout.AddView(mbrExitButton, exitButtonParams);
			buttonLayout.AddView(mbrTorchButton, torchButtonParams);
			buttonLayout.AddView(mbrBrowseButton, browseButtonParams);
			
			// Set image to the button
			mbrExitButton.Click += (a, b) => { 
				this.OnCompleteButtonPress();
				TelveTix.TsLogger.LogButtonPress(new TelveTix.TsButton("Exit",0,0,0,0,TelveTix.TsDrawingEnums.enmButtonColor.Green,"Exit",TelveTix.TsDrawingEnums.enmSymbol.None));
			};
			
			mbrTorchButton.Click += (a, b) => { 
				// Flipping the flag and reapplying "torch" turns the flash on when the flag
				// becomes true. SetCameraParams forces it off otherwise.
				mbrTorchToggle = !mbrTorchToggle;
				SetCameraParams("torch");
			};
			
			// NOT_SET falls through the switch, so only the spirit level is hidden and the camera
			// is left as it is. The autofocus thread stops requesting focus because the state is
			// no longer SCAN. The document viewer is opened on a separate thread.
			mbrBrowseButton.Click += (a, b) => { 
				SetViewState(ViewState.NOT_SET, false);
				new System.Threading.Thread(new System.Threading.ThreadStart(() => TelveTix.frmScanner.OpenScanningScreen.viewScannedDocuments())).Start();
				this.playClickSound();
			};

			#endregion

			// Started before the camera exists. Until SCAN opens the camera, exceptions inside the
			// loop are swallowed, and SupportsTorchMode returns false.
			startAutoFocusThread();
		}
		#endregion OnCreate

		#region Camera Functions
		/// <summary>
		/// Creates and acquires a new ScreenDim wake lock on every resume, so the screen stays on
		/// while scanning. OnPause releases it, and any failure here is ignored.
		/// </summary>
		protected override void OnResume ()
		{
			try
			{
				mbrAppPaused = false;
				mbrPowerManager = (PowerManager)this.GetSystemService(PowerService);
                // don't switch off the scan and don't switch off screen lock
                mbrWakeLock = mbrPowerManager.NewWakeLock(WakeLockFlags.ScreenDim, "ScanAct Wakelock");
				mbrWakeLock.Acquire();
			}
			catch(Exception) { }
			
			base.OnResume ();
		}

		/// <summary>
		/// Sets the paused flag before anything else can restart the preview, then turns the torch
		/// off. The camera itself is released in SurfaceDestroyed.
		/// </summary>
		protected override void OnPause ()
		{
			base.OnPause ();
			
			mbrAppPaused = true;
			
			try {
				if (mbrWakeLock != null && mbrWakeLock.IsHeld) {
					mbrWakeLock.Release();
				}
			}
			catch (Exception) { }
			
			if (mbrCamera != null) {
				SetCameraParams (TORCH_OFF);
			}
		}
		
		protected override void OnDestroy ()
		{
			// Clearing this flag ends the autofocus thread's loop after its current sleep of up to
			// 6 seconds.
			TsPlatform.PlatformApplication.ZenvitecScannerShowing = false;
			base.OnDestroy ();
		}
		
		// Called as soon as surface is created
		public void SurfaceCreated (ISurfaceHolder holder)
		{
			// Initiate camera
			SetViewState (ViewState.SCAN, true);
		}

		public void SurfaceChanged (ISurfaceHolder holder, Android.Graphics.Format format, int width, int height)
		{
			// Resizes the preview view to the full screen and reattaches the camera. If the camera
			// is not open, the resulting exception is only written to the console.
			mbrSurfaceView.LayoutParameters = new RelativeLayout.LayoutParams(ScreenWidth, ScreenHeight);
			// Tell camera to use this surface as its preview area
			try {
				mbrCamera.SetPreviewDisplay (mbrSurfaceHolder);
			} catch (Exception e) {
				Console.WriteLine (e.Message);
			}
		}

		public void SurfaceDestroyed (ISurfaceHolder holder)
		{
			// Releases the camera. Only SCAN is reset to NOT_SET, so the next SurfaceCreated
			// counts as a state change and reopens the camera; an acceptance screen keeps its
			// state.
			StopCameraPreview();
			if (mbrCurrentViewState == ViewState.SCAN)
			{
				mbrCurrentViewState = ViewState.NOT_SET;
			}
		}
		#endregion Camera Functions

		#region Spirit Level Functions
		/// <summary>
		/// The ball position is ignored; only the on-target and off-target transitions matter.
		/// </summary>
		public void onLocationChange (int x, int y) {}
		
		/// <summary>
		/// Spirit level callbacks are marshalled to the UI thread. Returning from MESSAGE to SCAN
		/// restarts the camera preview, and the call does nothing if the state is already SCAN.
		/// </summary>
		public void onTarget() {
			RunOnUiThread (() => 
			{
				mbrDeviceAlignedToPaper = true;
				SetViewState(ViewState.SCAN, true);
			});
		}

		/// <summary>
		/// If the state is already MESSAGE, for example during "hold the device steady", only the
		/// text changes. The cleared alignment flag still makes a pending capture show the failure
		/// dialog.
		/// </summary>
		public void outOfTarget() {
			RunOnUiThread (() => 
			{ 
				mbrDeviceAlignedToPaper = false;
				SetViewState(ViewState.MESSAGE, true);
				mbrScreenMessage.SetText(TelveTix.TsTranslation.translate ("Please get the ball in the circle", true));
				HideButtons ();
				
			});
		}
		#endregion Spirit Level Functions

		#region Camera Callbacks
		// OnAutoFocus gets called whenever camera focuses.
		public void OnAutoFocus (bool autoFocusSuccess, Camera camera)
		{
			mbrAutoFocusInProgress = false;
		}

		/// <summary>
		/// TakePicture passes this activity as both the raw and the JPEG callback. The null check
		/// skips a call that carries no image data.
		/// </summary>
		public void OnPictureTaken(byte[] imageData, Camera camera)
		{
			if(imageData != null)
			{			
				// Set the message to wait	
				RunOnUiThread (() => 
				{ 
					mbrScreenMessage.SetText(TelveTix.TsTranslation.translate ("Please wait...", true));
					mbrScreenMessage.RequestLayout ();
				});
				
				Bitmap bmp = null;
				int maxImageHeight = mbrMaximumDimension;
				bool repeat = true;
				
				if(!Directory.Exists(mbrScanDirectory))
					Directory.CreateDirectory(mbrScanDirectory);
				if(!Directory.Exists(mbrTempDirectory))
					Directory.CreateDirectory(mbrTempDirectory);
				
				// Names the file FileName_ticks.jpg inside the scan directory. The camera's bytes
				// are written there first, and the re-encoded image later overwrites the same
				// path.
				mbrScanFileName = mbrScanDirectory + "/"  + mbrFileName + "_" + DateTime.Now.Ticks + ".jpg";
				File.WriteAllBytes(mbrScanFileName, imageData);
				
				while (repeat) {
					repeat = false;
					
					try {
						// The whole decode-and-save sequence is retried with a smaller size.
						// scaleBitmapAndSaveToFile runs its own inner retries and throws
						// OutOfMemoryException once its size reaches 0, and that lands in the
						// catch blocks below.
						bmp = getBitmap(mbrScanFileName, maxImageHeight);
						
						if (bmp == null){
							throw new OutOfMemoryException ();
						}
						
						scaleBitmapAndSaveToFile(bmp, maxImageHeight, mbrScanQuality, mbrScanFileName);
						// Preview copy limited to the screen width and left unrotated. The 85 only
						// reaches the diagnostic reports inside scaleBitmap.
						mbrPreviewBitmap = scaleBitmap(bmp, ScreenWidth, 85, false);
						
					} catch (Java.Lang.OutOfMemoryError){
						ReportOutOfMemoryException("OnPictureTaken", mbrScanFileName, maxImageHeight, mbrScanQuality);
						repeat = true;
					} catch (OutOfMemoryException){
						ReportOutOfMemoryException("OnPictureTaken", mbrScanFileName, maxImageHeight, mbrScanQuality);
						repeat = true;
					} catch (Exception){
						ReportOutOfMemoryException("OnPictureTaken", mbrScanFileName, maxImageHeight, mbrScanQuality);
						repeat = true;
					}
					
					if (repeat) {
						maxImageHeight = (int)(maxImageHeight * 0.75);
						// Integer truncation guarantees the loop ends. From 2000 the size goes
						// 2000, 1500, 1125, 843, 632 and so on down to 1 and then 0, about two
						// dozen attempts, each one queuing a diagnostic report.
						repeat = maxImageHeight > 0;
					}
				}
				
				if (bmp != null){
					DisposeBitmap(bmp);
				}

				// A size of 0 means every attempt failed. The raw file is deleted and marked as
				// saved so that Complete will not try to delete it again, and the screen returns
				// to SCAN.
				if (maxImageHeight > 0) {
					SetViewState(ViewState.SCAN_ACCEPTANCE, false);
				} else {
					File.Delete(mbrScanFileName);
					mbrScanSaved = true;
					SetViewState(ViewState.SCAN, true);
				}
				imageData = null;
			}
		}
		
		#endregion Camera Callbacks
		
		#region Helper Methods
		#region Bitmaps
		/// <summary>
		/// Queues a diagnostic email with the height, quality, sample size and file name. A sample
		/// size of -1 means none applies. Errors while queuing are swallowed, so reporting never
		/// breaks a retry loop.
		/// </summary>
		private void ReportOutOfMemoryException(String methodName, String filename, int maxImageHeight, int quality, int inSampleSize = -1)
		{
			try {
				TelveTix.TsCommunications.QueueDiagnosticEmail(new TsPlatform.PlatformException(new Exception("OutOfMemory Exception in ScanActivity (scaleBitmapAndSaveToFile) inSampleSize: " + inSampleSize + " maxHeight: " + maxImageHeight + " quality: " + quality + " filename: " + filename), ""));
			}
			catch (Exception)
			{}
		}
		
		/// <summary>
		/// Reads in an image from the provided file path, reads in a scaled version
		/// then applies any further scaling to fit the pixel restrictions and maximum
		/// resultant file size
		/// </summary>
		/// <param name='path'>
		/// Path to source image on disk.
		/// </param>
		/// <param name='maxDimension'>
		/// Maximum pixel dimension of resultant image (either Width or Height is picked, depending on which is the 
		/// largest dimension of the image).
		/// </param>
		private Bitmap getBitmap (string path, int maxDimension) {
			Bitmap bitmap = null;
			FileStream fileStream = null;	

			try
			{
				// First decode with inJustDecodeBounds = true to check dimensions
                BitmapFactory.Options options = new BitmapFactory.Options();
				options.InJustDecodeBounds = true;
				
				fileStream = new FileStream (path, FileMode.Open);		
		
				BitmapFactory.DecodeStream (fileStream, null, options);
				fileStream.Close ();

                // Despite its name, this is a pixel-count target. It is used only in the branch
                // where sampleSize ends above 1.
                double maxFileSize = 1200000;

                // Calculate inSampleSize
				int sampleSize = 1;
				// If maxDimension exceeds the longest edge, or if the image is at most 1,200,000
				// pixels, sampleSize stays 1. The file is then decoded at full size with no
				// further scaling.
				if (maxDimension > Math.Max (options.OutWidth, options.OutHeight)) {
					sampleSize = 1;
				} else {
                    int longestDimensionOfAImage = Math.Max(options.OutWidth, options.OutHeight);
                    int shortestDimensionOfAnImage = Math.Min(options.OutWidth, options.OutHeight);
                    double aspectRatio = (double)longestDimensionOfAImage / (double)shortestDimensionOfAnImage;

                    // sampleSize is still 1 here, so this equals maxDimension squared divided by
                    // the aspect ratio, plus 10000. For maxDimension 2000 and a 4:3 image that is
                    // 2000 × 1500 + 10000 = 3,010,000.
                    maxFileSize = maxDimension * (maxDimension / aspectRatio) * (1 / Math.Pow(sampleSize, 2)) + 10000;


                    // Finds the first sample size at which the image drops to 1.2M pixels or
                    // fewer. For 4000x3000 (12M), size 1 gives 12M, 2 gives 3M, 3 gives 1.33M and
                    // 4 gives 0.75M, so the loop stops at 4.
                    while (options.OutWidth * options.OutHeight * (1 / Math.Pow(sampleSize, 2)) > 1200000)
                    {
                        sampleSize++;
                    }
		}
		
                fileStream = new FileStream (path, FileMode.Open);

                if (sampleSize > 1)
				{
                    // Stepping back one size keeps the decoded bitmap at or above the target
                    // before the exact rescale. BitmapFactory rounds InSampleSize down to a power
                    // of two, so 3 decodes 4000x3000 at 2000x1500.
                    sampleSize--;
				// Decode the actual bitmap with the smaller in sample size
                    // InSampleSize is the critical area here
                    options = new BitmapFactory.Options();
                    options.InSampleSize = sampleSize;
                    bitmap = BitmapFactory.DecodeStream(fileStream, null, options);


                    var bmpHeight = bitmap.Height;
                    var bmpWidth = bitmap.Width;

                    //this is the max file size
                    double maxHeightNeeded = Math.Sqrt(maxFileSize / ((double)bmpWidth / (double)bmpHeight));
                    double maxWidthNeeded = maxHeightNeeded / bmpHeight * bmpWidth;

                    Bitmap smallerScaledToMaxFileSize = Bitmap.CreateScaledBitmap(bitmap, (int)maxWidthNeeded, (int)maxHeightNeeded, true);
                    // The intermediate decode is recycled as soon as the exact-size copy exists.
                    bitmap.Recycle();
                    bitmap = smallerScaledToMaxFileSize;

                    //clean up that memory though
                    System.GC.Collect();
                }
				else
				{
                    bitmap = BitmapFactory.DecodeStream(fileStream);
				}
		}
			catch (Exception)
			{
                DisposeBitmap(bitmap);
				DisposeStream(fileStream);
				
				return null;
			}
			
			DisposeStream(fileStream);
			
			return bitmap;
		}
		
		/// <summary>
		/// Scales the bitmap and saves result to file. (Will repeat as long as it gets OutOfMemory errors).
        /// Scales the bitmap so that its longest edge is maxHeight, and saves it to disk at the specified location.
		/// </summary>
		/// <param name='originalBitmap'>
        /// Original bitmap. The actual bitmap in the sense of the 1s and 0s of a bitmap.
		/// </param>
		/// <param name='maxHeight'>
        /// Max height. The max height is actually the longest dimension, so a max height of 2000 would mean portrait
        /// images would have a max of 2000 pixels high, but landscape oritendated images would have up to 2000 pixels
        /// wide.
		/// </param>
		/// <param name='quality'>
		/// Quality.
		/// </param>
		private void scaleBitmapAndSaveToFile(Bitmap originalBitmap, int maxHeight, int quality, string filename, bool rotate = true)
		{
		    Bitmap scaledBitmap;
            FileStream fileStream = null;
			
		    bool repeat = true;
            while (repeat) {
				
				try {
					scaledBitmap = scaleBitmap (originalBitmap, maxHeight, quality, rotate);
					
					if (File.Exists(filename)) {
						// Truncate makes sure the raw camera JPEG already at this path is fully
						// replaced, not partly overwritten.
						fileStream = new FileStream (filename, FileMode.Truncate);
					} else {
						fileStream = new FileStream (filename, FileMode.Create);
					}
					
					scaledBitmap.Compress(Bitmap.CompressFormat.Jpeg, quality, fileStream);
					
					DisposeBitmap(scaledBitmap);
					DisposeStream(fileStream);
					
					repeat = false;
				} catch (OutOfMemoryException) {
					ReportOutOfMemoryException("scaleBitmapAndSaveToFile (c# OOM)", filename, maxHeight, quality);
				} catch (Java.Lang.OutOfMemoryError) {
					ReportOutOfMemoryException("scaleBitmapAndSaveToFile (Java OOM)", filename, maxHeight, quality);
				} catch (Exception) {
					ReportOutOfMemoryException("scaleBitmapAndSaveToFile (c# exception)", filename, maxHeight, quality);
				}

				// Reduce size of image by 75% if we can't handle this one.
				if (repeat) {
					// int, not double as didn't work on device.
					maxHeight = (int)(maxHeight * 0.75);
					if (maxHeight <= 0) throw new OutOfMemoryException();
				}
			}
		}
		
		/// <summary>
		/// Scales the bitmap.
		/// </summary>
		/// <returns>
		/// The bitmap.
		/// </returns>
		/// <param name='theBitmap'>
		/// The bitmap.
		/// </param>
		/// <param name='maxHeight'>
		/// Max height.
		/// </param>
        private Bitmap scaleBitmap(Bitmap theBitmap, int maxHeight, int quality, bool rotate = true)
        {
            bool repeat = true;
            int inSampleSize = 1;
            Bitmap scaledBitmap = null;
            
			while (repeat)
            {
				repeat = false;

				try
                {
                    Matrix matrix = new Matrix();
                    scaledBitmap = theBitmap;

                    inSampleSize = inSampleSize * 2;

                    // If image is larger than max height specified set it to be maximum height
                    var shrinkRatio = (float)scaledBitmap.Width / maxHeight;
                    // With the width already at or below the limit, no scaling is added;
                    // shrinkRatio is computed but unused in that case.
                    if (scaledBitmap.Width > maxHeight){
                        var newWidth = scaledBitmap.Width / shrinkRatio;
                        var newHeight = scaledBitmap.Height / shrinkRatio;
                        matrix.PostScale(newWidth / scaledBitmap.Width, newHeight / scaledBitmap.Height);
                    }

                    // Rotate image so that it's portrait-oriented
                    if (rotate && scaledBitmap.Width > scaledBitmap.Height){
                        matrix.PostRotate(90f);
                    }

                    scaledBitmap = Bitmap.CreateBitmap (scaledBitmap, 0, 0, scaledBitmap.Width, scaledBitmap.Height, matrix, true);
				}
                catch (OutOfMemoryException)
				{
					repeat = true;
					ReportOutOfMemoryException("scaleBitmap (c# OOM)", "", maxHeight, quality, inSampleSize);
				}
                catch (Java.Lang.OutOfMemoryError)
				{
                    repeat = true;
					ReportOutOfMemoryException("scaleBitmap (Java OOM)", "", maxHeight, quality, inSampleSize);
				}
                catch (Exception)
				{
					repeat = true;
					ReportOutOfMemoryException("scaleBitmap (c# exception)", "", maxHeight, quality, inSampleSize);
				}
				
				if (repeat)
				{
					// Reduce size of image by 75% if we can't handle this one.
					// int, not double as didn't work on device.
					maxHeight = (int)(maxHeight * 0.75);
					if (maxHeight <= 0) throw new OutOfMemoryException();
				}
			}
			
			return scaledBitmap;
		}
		#endregion Bitmaps

		#region Layout Helpers
		/// <summary>
		/// NOT_SET serves as the "no state" value. It lets the next SCAN be treated as a change,
		/// and the autofocus thread skips while it is set.
		/// </summary>
		public enum ViewState
		{
			NOT_SET,
			SCAN,
			SCAN_ACCEPTANCE,
			MESSAGE
		}

		/// <summary>
		/// Does nothing when the requested state equals the current one, including the spirit-level
		/// show/hide argument. The switch also changes which image buttons are visible and whether
		/// the camera is running.
		/// </summary>
		private void SetViewState(ViewState state, bool showSpiritLevel)
		{
            if (mbrCurrentViewState != state)
            {
				mbrCurrentViewState = state;

                // Get the button bitmaps (with the translated text) if they aren't already drawn
                if (this.mbrScanDrawable == null){
                    // The view text stays in untranslated English because OnButtonPress dispatches
                    // on it; only these drawables carry the translated labels.
                    this.mbrScanDrawable = GetGreenButtonImage(TelveTix.TsTranslation.translate("Scan", true));
                }
                if (this.mbrCompleteDrawable == null) {
                    this.mbrCompleteDrawable = GetBlueButtonImage(TelveTix.TsTranslation.translate("Finish", true)); 
                }
                if (this.mbrSaveDrawable == null) {
                    this.mbrSaveDrawable = GetGreenButtonImage(TelveTix.TsTranslation.translate("Save", true)); 
                }
                if (this.mbrDiscardDrawable == null) {
                    this.mbrDiscardDrawable = GetRedButtonImage(TelveTix.TsTranslation.translate("Discard", true));
                }

                switch (state)
                {
                    case ViewState.SCAN:
                        // update the buttons
                        this.mbrRightButton.SetText("Scan");
                        this.mbrRightButton.SetBackgroundDrawable(this.mbrScanDrawable);
                        this.mbrLeftButton.SetText("Complete");
                        this.mbrLeftButton.SetBackgroundDrawable(this.mbrCompleteDrawable);
                        
                        this.mbrScanPreview.Visibility = ViewStates.Invisible;
                        this.mbrSurfaceView.Visibility = ViewStates.Visible;

						// The camera preview starts before the buttons are shown, and
						// StartCameraPreview itself does nothing while the activity is paused.
						StartCameraPreview();

                        this.ShowButtons();
                        this.mbrScreenMessage.Hide();

                    	mbrExitButton.Visibility = ViewStates.Visible;
						mbrTorchButton.Visibility = ViewStates.Visible;
						mbrBrowseButton.Visibility = ViewStates.Visible;

                        break;

                    case ViewState.SCAN_ACCEPTANCE:
                        // update the buttons
                        this.mbrRightButton.SetText("Save");
                        this.mbrRightButton.SetBackgroundDrawable(this.mbrSaveDrawable);
                        this.mbrLeftButton.SetText("Discard");
                        this.mbrLeftButton.SetBackgroundDrawable(this.mbrDiscardDrawable);

                        mbrScanPreview.SetImageBitmap(mbrPreviewBitmap);
                        mbrScanPreview.Visibility = ViewStates.Visible;
                        mbrSurfaceView.Visibility = ViewStates.Invisible;

                        this.ShowButtons();
                        this.mbrScreenMessage.Hide();

                    	mbrExitButton.Visibility = ViewStates.Invisible;
						mbrTorchButton.Visibility = ViewStates.Invisible;
						mbrBrowseButton.Visibility = ViewStates.Invisible;

						// The acceptance screen shows the still preview bitmap and releases the
						// camera. Save and Discard reopen it by returning to SCAN.
						StopCameraPreview();
						
						break;

                    // MESSAGE leaves the camera running. Callers such as OnScanButtonPress hide
                    // the image buttons again right after this call.
                    case ViewState.MESSAGE: 
                        this.HideButtons();
                        this.mbrScreenMessage.Show();

						mbrExitButton.Visibility = ViewStates.Visible;
						mbrTorchButton.Visibility = ViewStates.Visible;
						mbrBrowseButton.Visibility = ViewStates.Visible;

						break;

                    default: 
                        break;
                }

                if (showSpiritLevel)
                {
                    mbrSpiritLevel.show();
				}
                else
                {
					mbrSpiritLevel.hide();
				}
			}
		}
		#endregion Layout Helpers

		#region Camera Stuff
		
		/// <summary>
		/// Start the camera preview.
		/// </summary>
		private void StartCameraPreview()
		{
			if (!mbrAppPaused)
			{
				if(mbrCamera == null)
				{
					mbrCamera = Camera.Open ();
				}

				SetCameraParams(TORCH);
				
				mbrCamera.SetPreviewDisplay (mbrSurfaceHolder);
				
				int i = 0;
				
				while(i++ < 3)
				{
					try{
						mbrCamera.StartPreview ();
					}
					catch(Exception){
                        Thread.Sleep(100);
                        continue;
					}

					break;
				}
			}
		}
		
		/// <summary>
		/// The torch is turned off before the camera is released. The field is nulled so that the
		/// next StartCameraPreview opens the camera again.
		/// </summary>
		private void StopCameraPreview()
		{
			if (mbrCamera != null){
				SetCameraParams (TORCH_OFF);
				mbrCamera.SetPreviewDisplay (null);
				mbrCamera.Release ();
				mbrCamera = null;
			}
		}

		/// <summary>
		/// Reapplies the preview size, picture size, flash and JPEG quality on every call. Flash is
		/// used only when the toggle is on and the mode is not "off". If the camera rejects the
		/// parameters, it retries once with the flash off; a second rejection propagates.
		/// </summary>
		private void SetCameraParams(string flashMode)
		{
			Camera.Parameters cameraParams = mbrCamera.GetParameters();
			
			SetCameraPreviewSize (ref cameraParams);
			SetPictureSize(ref cameraParams);

			if (mbrTorchToggle && flashMode != TORCH_OFF){
				try {
					SetFlashMode(flashMode, ref cameraParams);
					mbrTorchButton.SetImageResource (Resource.Drawable.Torch);
				}
				catch (Exception){
					SetFlashMode(TORCH_OFF, ref cameraParams);
					mbrTorchButton.SetImageResource (Resource.Drawable.TorchOff);
				}
			}
			else
			{
				SetFlashMode(TORCH_OFF, ref cameraParams);
				mbrTorchButton.SetImageResource (Resource.Drawable.TorchOff);
			}
			
			cameraParams.JpegQuality = mbrScanQuality;
			
			try {
				mbrCamera.SetParameters (cameraParams);
			}
			catch (Exception){
				SetFlashMode(TORCH_OFF, ref cameraParams);
				mbrTorchButton.SetImageResource (Resource.Drawable.TorchOff);
				mbrCamera.SetParameters (cameraParams);
			}
		}
		
		/// <summary>
		/// Camera Preview size
		/// </summary>
		private void SetCameraPreviewSize(ref Camera.Parameters camParams)
		{
			Display display = this.WindowManager.DefaultDisplay;
			
			IList<Camera.Size> sizes = camParams.SupportedPreviewSizes;
			Camera.Size supportedSize = null;
			
			foreach(var size in sizes)
			{
				if (supportedSize == null || (size != null && size.Height <= display.Width && size.Width <= display.Height && size.Height > supportedSize.Height )) {
					supportedSize = size;
				}
			}
			
			camParams.SetPreviewSize (supportedSize.Width, supportedSize.Height);
			
			RelativeLayout.LayoutParams layoutParams = new RelativeLayout.LayoutParams(ScreenWidth, ScreenHeight);
			layoutParams.AddRule(LayoutRules.CenterInParent);
			mbrSurfaceView.LayoutParameters = layoutParams;
		}
		
		/// <summary>
		/// Get the maximum picture size
		/// </summary>
		private void SetPictureSize(ref Camera.Parameters camParams)
		{
			Display display = this.WindowManager.DefaultDisplay;
			
			IList<Camera.Size> sizes = camParams.SupportedPictureSizes;
			Camera.Size supportedSize = null;
			
			foreach(var size in sizes)
			{
				if ( supportedSize == null || (size != null && size.Height > supportedSize.Height)) {
					supportedSize = size;
				}
			}
			
			camParams.SetPictureSize (supportedSize.Width, supportedSize.Height);
		}
		
		/// <summary>
		/// Changes nothing unless the platform reports a flash ("true", compared
		/// case-insensitively). When a flash exists, it also switches to auto focus if that mode is
		/// supported.
		/// </summary>
		private void SetFlashMode(string flashMode, ref Camera.Parameters cameraParams)
		{
			if(TsPlatform.PlatformCamera.hasFlash().ToLower() == "true")
			{
				if(cameraParams.SupportedFocusModes.Contains("auto"))
				{
					cameraParams.FocusMode = "auto";
				}
				cameraParams.FlashMode = flashMode;
			}
		}
		#endregion  Camera Stuff
		
		/// <summary>
		/// Logs the press, then dispatches on the button's English text key. That key is set to
		/// Scan/Complete or Save/Discard by SetViewState.
		/// </summary>
		private void OnButtonPress(Button btn)
		{
			TelveTix.TsLogger.LogButtonPress(new TelveTix.TsButton(btn.Text + "(Act_Scan)",0,0,0,0,TelveTix.TsDrawingEnums.enmButtonColor.Green,btn.Text + "(Act_Scan)",TelveTix.TsDrawingEnums.enmSymbol.None));
			switch (btn.Text)
			{
				case "Scan":
					OnScanButtonPress();
				break;
				
				case "Complete":
					OnCompleteButtonPress();
				break;
				
				case "Save":
					OnSaveButtonPress();
					break;
				
				case "Discard":
					OnDiscardButtonPress();
					break;
				
				default:
					break;
			}
		}
		
		private void OnScanButtonPress()
		{
			// Presses less than three seconds after the last accepted one are ignored.
			if(DateTime.Now.Subtract(mbrScanButtonClickTimestamp).TotalSeconds >= 3)
			{
				// Register current timestamp
				mbrScanButtonClickTimestamp = DateTime.Now;
				mbrScanSaved = false;
				mbrScanFileName = null;
				TelveTix.TsPlaySound.PlayClick();
				
				SetViewState(ViewState.MESSAGE, true);
				mbrScreenMessage.SetText(TelveTix.TsTranslation.translate("Scanning: please hold the device steady", true));
				
				mbrExitButton.Visibility = ViewStates.Invisible;
				mbrTorchButton.Visibility = ViewStates.Invisible;
				mbrBrowseButton.Visibility = ViewStates.Invisible;
				
				HideButtons ();

				// Devices without torch support that have the torch enabled get no background
				// autofocus, so focus is requested here at the moment of the press.
				if(!SupportsTorchMode() && mbrTorchToggle)
				{
					RunOnUiThread(() => startAutoFocus ());
				}

				new System.Threading.Thread(new System.Threading.ThreadStart(() => {
				
					int sleepCounter = 0;
					

					// Waits for autofocus in 100 ms steps. The post-increment returns on the 41st
					// check, after about 4 seconds, leaving the screen in MESSAGE with the buttons
					// hidden.
					while(mbrAutoFocusInProgress){
						System.Threading.Thread.Sleep(100);
						
						if(sleepCounter++ > 39)
						{
							TelveTix.TsCommunications.QueueDiagnosticEmail(new TsPlatform.PlatformException(new Exception("Auto focus sleep timeout"), ""));
							return;
						}
					}
					
					RunOnUiThread(() => {
						
						try
						{
							if(mbrDeviceAlignedToPaper)
							{
								mbrScanPreview.SetScaleType(ImageView.ScaleType.FitXy);
	
								mbrScanPreview.SetImageBitmap(mbrBlackBitmap);
								mbrScanPreview.Visibility = ViewStates.Visible;
	
								// On devices without torch support, the flash is switched to "on"
								// just before the shot.
								if (!SupportsTorchMode())
								{
									SetCameraParams(TORCH_ON);
								}

								// This activity is both the raw and the JPEG callback, so
								// OnPictureTaken may be called twice.
								mbrCamera.TakePicture (null, this, this);	
							}
							else
							{
								TelveTix.TsLogger.LogGeneralLog("Scan failed, device was moved before scanning was complete");
									new AlertDialog.Builder (this)
										.SetTitle (TelveTix.TsTranslation.translate ("Scan failed!", true))
										.SetMessage (TelveTix.TsTranslation.translate ("The device was moved before scanning was complete.", true))
										.SetPositiveButton (TelveTix.TsTranslation.translate ("OK", true), delegate {
									})
									.Show ();
							}
						}
						catch (Exception e){
							TelveTix.TsCommunications.QueueDiagnosticEmail(new TsPlatform.PlatformException(e, ""));
						}
					});
				})).Start();
			}
		}

		/// <summary>
		/// True when the camera lists more than one flash mode. A missing camera, or any error
		/// reading the parameters, gives false.
		/// </summary>
		private bool SupportsTorchMode()
		{
            try
            {
                IList<string> supportedModes = mbrCamera.GetParameters().SupportedFlashModes;

                return supportedModes != null && supportedModes.Count > 1;
            }
            catch
            {
                return false;
            }
		}
		
		/// <summary>
		/// Plays the click, releases the wake lock and the camera, and deletes a capture that is
		/// neither saved nor discarded. It then stops the timer and closes the activity. Clearing
		/// the scanner flag ends the autofocus thread.
		/// </summary>
		private void OnCompleteButtonPress()
		{
			if (TelveTix.TsPlaySound.clicksEnabled())
			{
				TelveTix.TsPlaySound.PlayClick();
			}

			TsPlatform.PlatformApplication.ZenvitecScannerShowing = false;
			
			try{
				if(mbrWakeLock != null){
					mbrWakeLock.Release();
				}
			}
			catch (Exception){}
			
			
			try{
				StopCameraPreview ();
				
				if(!mbrScanSaved && mbrScanFileName != null)
				{
					File.Delete(mbrScanFileName);
					
					mbrPreviewBitmap.Dispose();
					mbrPreviewBitmap = null;
				}
			}
			catch (Exception){}
			
			mbrDelayScreenSaverTimer.Stop();
			Finish ();
		}

        /// <summary>
        /// The file is already on disk, so saving only marks it as kept, frees the preview and
        /// returns to SCAN, which reopens the camera. The flag blocks a second press.
        /// </summary>
        private void OnSaveButtonPress()
        {
			if (!mbrScanSaved)
			{
				mbrScanSaved = true;
				TelveTix.TsPlaySound.PlayClick();
				SetViewState(ViewState.SCAN, true);
				mbrPreviewBitmap.Dispose();
				mbrPreviewBitmap = null;
			}
		}

        /// <summary>
        /// Deletes the capture on a background thread, then returns to SCAN on the UI thread.
        /// mbrScanSaved is set so that Complete does not delete the same path again.
        /// </summary>
        private void OnDiscardButtonPress()
        {
			TelveTix.TsPlaySound.PlayClick();
			SetViewState(ViewState.MESSAGE, false);
			HideButtons();
			mbrScreenMessage.SetText(TelveTix.TsTranslation.translate("Please wait...", true));
			
			new System.Threading.Thread (new System.Threading.ThreadStart (() =>
			{
				File.Delete(mbrScanFileName);
				mbrPreviewBitmap.Dispose();
				mbrPreviewBitmap = null;
				mbrScanSaved = true;
				RunOnUiThread (() => {
					SetViewState(ViewState.SCAN, true);
				});
			})
			).Start ();
		}

        private void HideButtons()
        {
			this.mbrRightButton.Hide();
			this.mbrLeftButton.Hide();
		}

        private void ShowButtons()
        {
			this.mbrRightButton.Show();
			this.mbrLeftButton.Show();
		}

		private RotatableTextView SetupAndReturnMessageTextView(string text)
		{
			RotatableTextView message = new RotatableTextView (this);
		    message.LayoutParameters = new ViewGroup.LayoutParams(-2, -1); // Width - WrapContent, Height - MatchParent
            message.SetBackgroundColor(Color.Black);
		    message.SetTextColor(Color.White);
		    message.SetTextSize(Android.Util.ComplexUnitType.Dip, 20);
		    message.Gravity = GravityFlags.CenterVertical;

		    LinearLayout.LayoutParams messageLayoutParams = new LinearLayout.LayoutParams(-1, -1); // Width - MatchParent, Height - MatchParent
            messageLayoutParams.SetMargins(0, 0, 0, 0);
		    
			mbrButtonContainer.AddView(message, messageLayoutParams);
			
			return message;
		}

        /// <summary>
        /// Each button is half the screen height minus 2 pixels, with 1-pixel top and bottom
        /// margins, so the two buttons fill the container. For a 720-pixel screen that is 358 + 2
        /// per button, 720 in total. The 1-pixel text size keeps the view's own text effectively
        /// invisible.
        /// </summary>
        private RotatableButton CreateAndReturnButton(string text, int backgroundImageRef)
        {
			RotatableButton button = new RotatableButton (this);
			button.SetText (text, TextView.BufferType.Normal);
			
			ViewGroup.LayoutParams btnLayoutParams = new ViewGroup.LayoutParams (-1, ScreenHeight / 2 - 2);
			button.LayoutParameters = btnLayoutParams;
			
			button.SetTextColor (Color.Argb (255, 255, 255, 255));
			button.SetTextSize (Android.Util.ComplexUnitType.Px, 1);
			button.SetTypeface (Typeface.SansSerif, TypefaceStyle.Bold);
			button.Visibility = ViewStates.Visible;

			LinearLayout.LayoutParams ParamsBtn = new LinearLayout.LayoutParams(-1, ScreenHeight / 2 - 2);
			ParamsBtn.SetMargins (0, 1, 0, 1);
			
			mbrButtonContainer.AddView (button, ParamsBtn);
			mbrButtonContainer.Visibility = ViewStates.Visible;

			return button;
		}
		
		private Drawable GetBlueButtonImage(string text)
		{
			Bitmap bmp = BitmapFactory.DecodeResource (this.Resources, Resource.Drawable.Btn_Blue);

            return ScaleWriteRotate(bmp, text);
        }
		
        private Drawable GetGreenButtonImage(string text)
        {
			Bitmap bmp = BitmapFactory.DecodeResource (this.Resources, Resource.Drawable.Btn_Green);

			return ScaleWriteRotate(bmp, text);
        }
		
        private Drawable GetRedButtonImage(string text)
        {
			Bitmap bmp = BitmapFactory.DecodeResource (this.Resources, Resource.Drawable.Btn_Red);

			return ScaleWriteRotate(bmp, text);
		}

        /// <summary>
        /// Matches the bitmap provided to the Button guidance dimensions. Returns a drawable of the final Bitmap.
        /// </summary>
        /// <param name="bmp">The Full sized bitmap image.</param>
        /// <param name="text">The text to display on the image.</param>
        /// <returns>A drawable of the final bitmap, this can then be applied to a Android button</returns>
        private Drawable ScaleWriteRotate(Bitmap bmp, string text)
        {
            int width = ScreenWidth / 2 - 10;
            int height = width / 3;
            float textsize = (float)(height / 2.5);

            bmp = GetResizedBitmap(bmp, height, width);
            bmp = WriteOnBitmap(bmp, text, textsize);
            bmp = GetRotatedBitmap(bmp);

            Drawable drawable = new BitmapDrawable(this.Resources, bmp);

            return drawable;
        }

        /// <summary>
        /// Scales the two axes independently to the exact target size, without filtering, so the
        /// aspect ratio is not kept.
        /// </summary>
        private Bitmap GetResizedBitmap(Bitmap bm, int newHeight, int newWidth) {
			int width = bm.Width;
			int height = bm.Height;
			float scaleWidth = ((float) newWidth) / width;
			float scaleHeight = ((float) newHeight) / height;
			
			Matrix matrix = new Matrix();
			matrix.PostScale(scaleWidth, scaleHeight);
			
            return Bitmap.CreateBitmap(bm, 0, 0, width, height, matrix, false);
		}

        /// <summary>
        /// Write text on the image at bmp.
        /// </summary>
        /// <param name="bmp"></param>
        /// <param name="text"></param>
        /// <param name="textSize"></param>
        /// <returns></returns>
        private Bitmap WriteOnBitmap(Bitmap bmp, string text, float textSize)
        {
            Canvas canvas = new Canvas(bmp);

            float scale = textSize;

            Paint paint = new Paint();
            paint.Color = Color.White;
            paint.TextSize = scale;
            paint.SetTypeface(Android.Graphics.Typeface.DefaultBold);

            paint.AntiAlias = true;
            paint.SetStyle(Paint.Style.Fill);
            paint.TextAlign = Paint.Align.Center;
            canvas.DrawBitmap(bmp, 0, 0, paint);
            
            int xPos = (canvas.Width / 2);
            // Ascent is negative, so subtracting half of descent plus ascent moves the baseline
            // down to centre the text. With example values of ascent -80 and descent 20 on a
            // 210-pixel canvas, the baseline is 105 + 30 = 135.
            int yPos = (int)((canvas.Height / 2) - ((paint.Descent() + paint.Ascent()) / 2));

            canvas.DrawText(text, xPos, yPos, paint);

            return bmp;
        }

        /// <summary>
        /// A -90 degree rotation swaps width and height.
        /// </summary>
        private Bitmap GetRotatedBitmap(Bitmap original)
        {
			Matrix matrix = new Matrix();
            matrix.PostRotate(-90);
            Bitmap rotated = Bitmap.CreateBitmap(original, 0, 0, original.Width, original.Height, matrix, true);

			return rotated;
		}
		
		/// <summary>
		/// Null-tolerant; it flushes, closes and disposes the stream.
		/// </summary>
		private void DisposeStream(FileStream stream)
		{
			if (stream != null) {
				stream.Flush();
				stream.Close();
				stream.Dispose();
				stream = null;
			}
		}
		
		/// <summary>
		/// Null-tolerant wrapper around Dispose.
		/// </summary>
		private void DisposeBitmap(Bitmap bmp)
		{
			if (bmp != null){
				bmp.Dispose();
				bmp = null;
			}
		}
		
		/// <summary>
		/// The flag is set before the AutoFocus request so that waiting threads see focusing as in
		/// progress. If the request throws, the flag is cleared and the exception rethrown.
		/// </summary>
		private void startAutoFocus() {
			mbrAutoFocusInProgress = true;	
			try {
				mbrCamera.AutoFocus(this);	
			}
			catch (Exception e) {
				mbrAutoFocusInProgress = false;
				throw e;
			}
			
		}

		/// <summary>
		/// Every 6 seconds, while the scanner flag is set, it requests focus if none is pending and
		/// the state is SCAN. This happens only when the device supports torch mode or the torch is
		/// off; otherwise focus comes from the Scan press.
		/// </summary>
		private void startAutoFocusThread()
		{
			new Thread (new ThreadStart (() =>
			{
				while (TsPlatform.PlatformApplication.ZenvitecScannerShowing)
				{
					if (!mbrAutoFocusInProgress && mbrCurrentViewState == ViewState.SCAN)
					{
						if (SupportsTorchMode() || !mbrTorchToggle) {
							try {
								startAutoFocus ();
							} catch (Exception) {}
						}
					}

					Thread.Sleep (6000);
				}
			})).Start ();
		}
		
		/// <summary>
		/// Plays a click through the platform sound only when clicks are enabled.
		/// </summary>
		private void playClickSound()
		{
			if (TelveTix.TsPlaySound.clicksEnabled())
			{
				TsPlatform.PlatformSound platSound = new TsPlatform.PlatformSound();
				platSound.PlayClick();
			}
		}
		#endregion helpers
	}
}
