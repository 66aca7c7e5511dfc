/*
 * Runs a full-screen portrait document scanner. It shows the device camera on a SurfaceView, finds
 * the largest contour in each preview frame that simplifies to a convex quadrilateral covering 10
 * to 90 percent of the frame, and draws it as an overlay; it then takes a full-resolution picture,
 * writes it to disk, perspective-crops and optionally thresholds it, and lets the user save or
 * discard the result. Preview frames flow OnPreviewFrame → DetectPoints → the static mbrRect →
 * DrawingView.OnDraw, while a capture flows OnPictureTaken → SetViewState(CROP_ACCEPTANCE) →
 * processImage → displayPreview. Camera, preview size, corners, screen geometry and debug data sit
 * in static fields shared by worker threads, the nested DrawingView and any recreated instance.
 * Worker threads do the image work and hand UI changes back through RunOnUiThread, while
 * OnCompleteButtonPress releases everything and finishes.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Hardware;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using com.refractored.monodroidtoolkit;
using com.QuadaBex.BridgeControls;
using com.QuadaBex.Utils;
using Java.Lang.Reflect;
using OpenCV.Android;
using OpenCV.Core;
using OpenCV.ImgCodecs;
using OpenCV.ImgProc;
using OpenCV.Utils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using TelveTix;
using TsPlatform;
using Bitmap = Android.Graphics.Bitmap;
using Camera = Android.Hardware.Camera;
using Color = Android.Graphics.Color;
using Environment = Android.OS.Environment;
using JavaObject = Java.Lang.Object;
using Process = Android.OS.Process;
using Rect = Android.Graphics.Rect;
using Thread = System.Threading.Thread;

namespace com.QuadaBex.Activities
{
    // This class and its layout are completely separate to the ZenmeFen activity.  It is a complete hack to show the camera preview and overlay the UI over the top of it.
    // There are still issues on Kernel v3 as, when the camera preview starts, the OS crops the centre out of the aspect ratio of the preview so our guide isn't accurate.
    [Android.App.Activity(Label = "Act_Scan2", Theme = "@android:style/Theme.NoTitleBar.Fullscreen", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class Act_Scan2 : Activity, ISurfaceHolderCallback, Camera.IAutoFocusCallback, Camera.IPictureCallback, Camera.IShutterCallback, Camera.IPreviewCallback,  ISensorEventListener
    {
        /// <summary>
        /// Log tags for the Android debug log: LTAG for the accelerometer summaries, LTAGM for the
        /// autofocus-unsupported note, LTAGS for the debug-scan copies made by LogScan.
        /// </summary>
        public static string LTAG = "com.QuadaBex NewScanning";
        public static string LTAGM = "QuadaBex_Memory";
        public static string LTAGS = "QuadaBex_LogDebugScans";
        /// <summary>
        /// Set by the browse button before it opens the scanned-documents screen; OnPause reads it
        /// to tell that hand-off from the user leaving the activity, then clears it.
        /// </summary>
        static bool inAppBtnPressed = false;

        // Horrible static vars that could possibly be moved into a different class
        //  http://docs.xamarin.com/guides/android/application_fundamentals/activity_lifecycle#Recreation .. 
        // static state is, therefore, fine: http://stackoverflow.com/questions/16306789/static-fields-and-oncreate-in-android ,
        // - and we are discouraged to put this sorts of data in Bundle:  http://stackoverflow.com/questions/20823846/android-bundle-data-size-limit/20834797#20834797
        static private Camera mbrCamera;
        /// <summary>
        /// View the camera preview renders into; OnCreate shifts it down by YCoord and
        /// SurfaceChanged sizes it to the surface width by ScreenHeight.
        /// </summary>
        private SurfaceView mbrSurfaceView;
        private ISurfaceHolder mbrSurfaceHolder;

        /// <summary>
        /// True from startAutoFocus until OnAutoFocus reports back or the AutoFocus request throws;
        /// the autofocus loop skips its cycle while this is set. Being static, it is reset in
        /// OnCreate.
        /// </summary>
        static private bool mbrAutoFocusInProgress = false;

        /// <summary>
        /// Torch choice flipped by the torch button and read by SetCameraParams and the autofocus
        /// loop; being static it keeps its value when the activity is recreated, starting as on.
        /// </summary>
        static private bool mbrTorchToggle = true;

        // Scan button click event UI smoothing members
        private string mbrFileName = "Scan";
        /// <summary>
        /// Default target folder; OnCreate replaces it with the ScanDirectory intent extra and
        /// creates the folder when missing.
        /// </summary>
        private string mbrScanDirectory = TsPlatform.PlatformDirectory.GetApplicationDirectory() + "/Zenvitec/Scanned Documents";
        
        /// <summary>
        /// Parsed in OnCreate from the first colon-separated field of the Params extra.
        /// </summary>
        private int mbrMaximumDimension = 2000;  // Default value is updated through transmitted params
        /// <summary>
        /// Second field of Params; SetCameraParams uses it as the camera JPEG quality and
        /// OnPictureTaken uses it, raised to at least 92, when recompressing the file.
        /// </summary>
        private int mbrScanQuality = 90; // Default value is updated through transmitted params

        /// <summary>
        /// Stamped when the capture UI switch runs in OnScanButtonPress.
        /// </summary>
        private DateTime mbrScanButtonClickTimestamp;
        
        /// <summary>
        /// Raw captured JPEG at ScanDirectory/FileName_ticks.jpg, set in OnPictureTaken;
        /// processImage always reads from this file, so the crop and binarise toggles reprocess the
        /// untouched original, and Save replaces it with the processed image.
        /// </summary>
        private string mbrScanFilePath;
        /// <summary>
        /// Processed output, made from the raw path by swapping ".jpg" for ".processed.png";
        /// deleted on Discard and on exit, moved onto mbrScanFilePath on Save.
        /// </summary>
        private string mbrScanFilePathProcessImage;
        
        /// <summary>
        /// Guards OnScanButtonPress so a second press doesn't start another capture worker while
        /// the first one is still running.
        /// </summary>
        private bool mbrScanInProgress;

        // Empty UI fields - designed to fix the kitkat landscape scan activity issue - applied as work around
        private Android.Widget.RelativeLayout mbrTopDockedLayout;
        /// <summary>
        /// Bar holding the two main buttons; hidden while an image is captured or processed so they
        /// can't be pressed midway.
        /// </summary>
        private Android.Widget.LinearLayout mbrBottomDockedButtonsLayout;
        /// <summary>
        /// Spinner shown by processImage while it works, hidden once the preview appears or an
        /// error returns to SCAN.
        /// </summary>
        private Android.Widget.ProgressBar mbrProgressBar;

        // Button Bar Controls
        private ImageView mbrExitButton;
        private ImageView mbrTorchButton;
        private ImageView mbrBrowseButton;
        /// <summary>
        /// Binarise toggle, revealed only after a cropped scan when binarisation is enabled in the
        /// settings; its icon follows BinariseImage.
        /// </summary>
        private ImageView mbrMagicButton;
        /// <summary>
        /// Crop toggle, revealed after a scan where corners were found; its icon follows CropImage.
        /// </summary>
        private ImageView mbrCropButton;

        // Controls
        private ScaleImageView mbrScanPreview;

        /// <summary>
        /// Status line showing the please-wait text during capture, processing and discard; hidden
        /// in SCAN state.
        /// </summary>
        private TextView mbrScreenMessage;
        /// <summary>
        /// Its role follows its text: it shows Scan or Save, and OnButtonPress picks the action by
        /// comparing that text with the translated labels.
        /// </summary>
        private Button mbrRightButton;
        /// <summary>
        /// Shows Finish in SCAN state and Discard after processing; OnBackPressed also reads its
        /// text.
        /// </summary>
        private Button mbrLeftButton;

        // Black bitmap shown while the camera preview is hidden
        private Bitmap mbrBlackBitmap;

        // OpenCV variables
        private float mbrPercentageDiff = PlatformDeviceDetails.getSDKVersion() >= 26 ? 0.02f : 0.01f;

        // Size of the image the detected corners were found in
        private static System.Drawing.Size mbrRectSize;

        /// <summary>
        /// Names the two optional toggle buttons ShowButton can reveal after processing.
        /// </summary>
        private enum enmDockedButtonName
        {
            Crop,
            Binarize
        };

        // - accelerometer member variables
        private SensorManager sensorMan;
        /// <summary>
        /// Default accelerometer, registered in OnResume and unregistered in OnPause.
        /// </summary>
        private Sensor accelerometer;
        /// <summary>
        /// Latest raw x, y, z reading; allocated in OnResume, so an event arriving before that
        /// throws inside OnSensorChanged and is swallowed.
        /// </summary>
        private float[] mGravity;
        /// <summary>
        /// High-pass filtered change of the acceleration magnitude, in m/s².
        /// </summary>
        private float mAccel;
        /// <summary>
        /// Magnitude of the latest reading, seeded with standard gravity in OnCreate so a still
        /// device starts with a delta near zero.
        /// </summary>
        private float mAccelCurrent;
        private float mAccelLast;

        // these 2 allow for a single event to be taken every 1 seconds..
        DateTime mAcellLast = DateTime.MinValue;
        /// <summary>
        /// Count and sum of mAccel samples in the current one-second window, their average, and the
        /// window peak; they feed only the debug log line.
        /// </summary>
        int mAcellCount = 0;
        float mAcellSum = 0.0f;
        float mAcellAverage = 0.0f;
        float mMaxAcell = 0.0f;

        /// <summary>
        /// Peak filtered acceleration since the capture began; OnScanButtonPress resets it to 0
        /// right before TakePicture and OnPictureTaken rejects the picture when it exceeds 1.2.
        /// </summary>
        float mbrMaxMovement = 0.0f;

        // - delay screen saver
        private static System.Timers.Timer mbrDelayScreenSaverTimer;

        /// <summary>
        /// Backing fields of BinariseImage and CropImage.
        /// </summary>
        private bool mbrBinariseImage = true;
        private bool mbrCropImage = true;

        // Width of the overlay guide
        private static float mbrGuideWidth;

        // Power management
        private PowerManager mbrPowerManager;
        /// <summary>
        /// Screen-bright wake lock, created once and acquired in OnResume, released when the
        /// scanner shuts down.
        /// </summary>
        private PowerManager.WakeLock mbrWakeLock;

        // Cache or Session Debug variables
        bool mbrCachedDebugScanIsEnabled = true; // Cleared once the debug scans module is found to be disabled
        private double debugPercentWhite = -1d;

        /// <summary>
        /// Parameterless constructor Android uses to create the activity.
        /// </summary>
        public Act_Scan2()
        {

        }

        /// <summary>
        /// Constructor the Xamarin.Android runtime uses when it wraps an existing Java instance of
        /// this activity.
        /// </summary>
        protected Act_Scan2(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Setting the value also swaps the binarise icon; the swap is posted to the UI thread, so
        /// processImage can set this from its worker thread. true shows the eraser_off image.
        /// </summary>
        bool BinariseImage
        {
            get
            {
                return mbrBinariseImage;
            }
            set
            {
                mbrBinariseImage = value;
                RunOnUiThread(delegate { mbrMagicButton.SetImageResource(value ? Resource.Drawable.scannerbtn_eraser_off : Resource.Drawable.scannerbtn_eraser); });
            }
        }

        /// <summary>
        /// Same pattern for cropping: the icon change is posted to the UI thread, and true shows
        /// cropping_on.
        /// </summary>
        bool CropImage
        {
            get
            {
                return mbrCropImage;
            }
            set
            {
                mbrCropImage = value;
                RunOnUiThread(delegate { mbrCropButton.SetImageResource(value ? Resource.Drawable.scannerbtn_cropping_on : Resource.Drawable.scannerbtn_cropping); });
            }
        }
        /// <summary>
        /// Asks the package manager for the autofocus camera feature; it decides the focus mode in
        /// SetCameraParams and whether startAutoFocusThread runs a loop at all.
        /// </summary>
        bool SupportsAutoFocus { get { return Android.App.Application.Context.PackageManager.HasSystemFeature(Android.Content.PM.PackageManager.FeatureCameraAutofocus); } }
        /// <summary>
        /// Focus modes the camera reports, read by bestFocusModeSupported.
        /// </summary>
        IList<string> supportedFocusModes(Camera camera)
        {
            return camera.GetParameters().SupportedFocusModes;
        }

        /// <summary>
        /// ScreenWidth is the display width read in OnCreate; ScreenHeight is not the display
        /// height but ScreenWidth times the picture aspect ratio, set by SetPictureSize.
        /// </summary>
        public static int ScreenWidth { get; set; }
        public static int ScreenHeight { get; set; }
        /// <summary>
        /// Surface size recorded by SurfaceChanged; DrawingView uses SurfaceViewWidth to scale
        /// corner X values to view pixels.
        /// </summary>
        public static double SurfaceViewHeight { get; set; }
        public static double SurfaceViewWidth { get; set; }

        // Overlay vars
        private OpenCV.Core.Point TLC;
        /// <summary>
        /// Clones of the last corners DetectPoints found; when a later preview frame finds no
        /// quadrilateral they are returned once and then cleared.
        /// </summary>
        private OpenCV.Core.Point TRC;
        private OpenCV.Core.Point BRC;
        private OpenCV.Core.Point BLC;

        /// <summary>
        /// Current UI mode; SetViewState ignores a repeat of this state unless forced, and the
        /// autofocus loop only focuses while it is SCAN.
        /// </summary>
        private ViewState mbrCurrentViewState;

        /// <summary>
        /// Transparent overlay that draws the detected document outline over the preview.
        /// </summary>
        private DrawingView mbrOverlayDrawingView;

        // Camera resolution ratio
        private float mbrCameraRatio;

        /// <summary>
        /// Vertical offset in pixels of the preview inside the space under the 70dp top row;
        /// applied to the SurfaceView and added to every overlay Y coordinate.
        /// </summary>
        private static float YCoord { get; set;}

        // Bug T-9066 (life cycle for cached SCAN class) methods moved to class static scope so that static member variables are initialised for every recreate.
        
        protected override void OnCreate(Bundle bundle)
        {
            // Builds the screen in a fixed order: per-launch static flags are reset, button
            // handlers are wired, the camera is opened and SetPictureSize fixes ScreenHeight
            // before YCoord and the surface use it, then the intent parameters are read, the
            // autofocus loop starts and the overlay is added. If the camera can't be opened the
            // method returns right after OpenCamera, which has already shut the scanner down.
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Scanner2);

            // The showing flag keeps every autofocus loop alive and the paused flag lets
            // StartCameraPreview attach the camera; OnPause, OnDestroy and OnCompleteButtonPress
            // change them later.
            PlatformApplication.ZenvitecScannerShowing = true;
            PlatformApplication.ZenvitecScannerIsPaused = false;

            mbrAutoFocusInProgress = false;   // NOTE This init is done in OnCreate because Activity can be recreated after screen has been rotated. Camera session has to be opened only once.
            // Static state survives from an earlier instance, so the frame-worker guard and last
            // corners are cleared here; otherwise a stale true flag would drop every preview frame
            // and an old outline could be drawn.
            threadRunning = false;
            mbrRect = null;

            // Display width in pixels; SetPictureSize multiplies it by the picture aspect ratio to
            // get ScreenHeight.
            ScreenWidth = WindowManager.DefaultDisplay.Width;
            

            // ScreenHeight will be updated using setpicturesize
         
            mbrGuideWidth = Converter.convertDpToPixel(8, this);
            
            // Torch Button
            mbrTorchButton = this.FindViewById<ImageView>(Resource.Id.scanner2_btn_torch);
            // Flips the torch choice and reapplies the full parameter set; with mbrTorchToggle
            // false, SetCameraParams takes its off branch whatever mode string is passed.
            mbrTorchButton.Click += delegate
            {
                // toggle torch mode
                mbrTorchToggle = !mbrTorchToggle;

                SetCameraParams(flashMode: "torch");

                new TsPlatform.PlatformSound().PlayClick();

                // Log btn press for fonder usage monitoring
                TelveTix.TsLogger.LogButtonPress(new TelveTix.TsButton("Flash (" + (mbrTorchToggle ? "ON" : "OFF") + ")", 0, 0, 0, 0, TelveTix.TsDrawingEnums.enmButtonColor.Green, "Flash (" + (mbrTorchToggle ? "ON" : "OFF") + ")", TelveTix.TsDrawingEnums.enmSymbol.None, true));
            };

            // Browse Button
            mbrBrowseButton = this.FindViewById<ImageView>(Resource.Id.scanner2_btn_browse);
            // Leaving for the document list must not count as quitting: the flag makes OnPause
            // skip the shutdown, and NOT_SET lets the later SetViewState(SCAN) from SurfaceCreated
            // go through instead of being ignored as a repeat.
            mbrBrowseButton.Click += delegate
            {
                // Bug fix - Ensure any code in onRestart() for lockdown is not called.
                inAppBtnPressed = true;

                SetViewState(ViewState.NOT_SET); // View state would have been set to ViewState.CROP_ACCEPTANCE after taking a picture..
                // The document list is opened from a separate thread, not the UI thread.
                Thread t = new Thread(delegate ()
                {
                    TelveTix.frmScanner.OpenScanningScreen.viewScannedDocuments();
                });
                t.Start();
                new TsPlatform.PlatformSound().PlayClick();

                // Log btn press for fonder usage monitoring
                TelveTix.TsLogger.LogButtonPress(new TelveTix.TsButton("Browse scans", 0, 0, 0, 0, TelveTix.TsDrawingEnums.enmButtonColor.Green, "Browse scans", TelveTix.TsDrawingEnums.enmSymbol.None, true));
            };

            // Exit Button
            mbrExitButton = FindViewById<ImageView>(Resource.Id.scanner2_btn_exit);
            // Exit releases the camera, wake lock and timer and finishes the activity through
            // OnCompleteButtonPress.
            mbrExitButton.Click += delegate
            {
                OnCompleteButtonPress();

                // Log btn press for fonder usage monitoring
                TelveTix.TsLogger.LogButtonPress(new TelveTix.TsButton("Exit", 0, 0, 0, 0, TelveTix.TsDrawingEnums.enmButtonColor.Green, "Exit", TelveTix.TsDrawingEnums.enmSymbol.None, true));
            };

            // Magic Button
            mbrMagicButton = this.FindViewById<ImageView>(Resource.Id.scanner2_btn_magic);
            // Reprocesses the raw file with binarisation inverted and cropping kept; processImage
            // decides the final values itself and writes them back to the two properties.
            mbrMagicButton.Click += delegate
            {
                processImage(mbrScanFilePath, CropImage, !BinariseImage);

                // Log btn press for fonder usage monitoring
                TelveTix.TsLogger.LogButtonPress(new TelveTix.TsButton("Binarise (" + (BinariseImage ? "ON" : "OFF") + ")", 0, 0, 0, 0, TelveTix.TsDrawingEnums.enmButtonColor.Green, "Binarise (" + (BinariseImage ? "ON" : "OFF") + ")", TelveTix.TsDrawingEnums.enmSymbol.None, true));
            };

            // Crop Button
            mbrCropButton = this.FindViewById<ImageView>(Resource.Id.scanner2_btn_crop);
            // Reprocesses with cropping inverted and binarisation kept; if no corners are found
            // processImage turns cropping off again.
            mbrCropButton.Click += delegate
            {
                new TsPlatform.PlatformSound().PlayClick();

                processImage(mbrScanFilePath, !CropImage, BinariseImage);

                // Log btn press for fonder usage monitoring
                TelveTix.TsLogger.LogButtonPress(new TelveTix.TsButton("Flash (" + (CropImage ? "ON" : "OFF") + ")", 0, 0, 0, 0, TelveTix.TsDrawingEnums.enmButtonColor.Green, "Flash (" + (CropImage ? "ON" : "OFF") + ")", TelveTix.TsDrawingEnums.enmSymbol.None, true));
            };

            //Finish Button
            mbrLeftButton = FindViewById<Button>(Resource.Id.scanner2_btn_right);
            (mbrLeftButton as TextView).Text = TelveTix.TsTranslation.translate("Finish", true);
            ApplyButtonTheme(mbrLeftButton, TelveTix.TsDrawingEnums.enmButtonColor.Blue);
            mbrLeftButton.Click += delegate
            {
                // Both main buttons go through OnButtonPress, which chooses the action from the
                // button's current text.
                OnButtonPress(mbrLeftButton);
            };

            //Scan Button
            mbrRightButton = FindViewById<Button>(Resource.Id.scanner2_btn_left);
            (mbrRightButton as TextView).Text = TelveTix.TsTranslation.translate("Scan", true);
            ApplyButtonTheme(mbrRightButton, TelveTix.TsDrawingEnums.enmButtonColor.Green);
            mbrRightButton.Click += delegate
            {
                OnButtonPress(mbrRightButton);
            };

            // Releases any earlier camera and opens a new one; on failure OnCompleteButtonPress
            // has already finished the activity and mbrCamera stays null.
            OpenCamera();

            if (mbrCamera == null)
                return;

            // Reading the supported picture sizes here sets mbrCameraRatio and ScreenHeight, which
            // YCoord, the surface size and the preview-size choice all depend on; SetCameraParams
            // applies the parameters later.
            Camera.Parameters parameters = mbrCamera.GetParameters();
            SetPictureSize(ref parameters);

            // (WindowManage.DefaultDisplay.Height    -       ctrl_toprow (70dp)    -      ScreenHeight) / 2
            //      this will center the viewport on the active screen space
            //         i.e. it puts the viewport under the toprow and the space viewport is essentially fixed, its the cameraframe inside this viewport that moves
            YCoord = (WindowManager.DefaultDisplay.Height - Converter.convertDpToPixel(70, this) - ScreenHeight) / 2;
            mbrSurfaceView = (SurfaceView)FindViewById(Resource.Id.scanner2_surfaceview);
            // Centres the preview under the top row: with a 2160 px display, 70dp converting to
            // 184 px and ScreenHeight 1440, YCoord is (2160 − 184 − 1440) / 2 = 268. A preview
            // taller than the space gives a negative offset and moves the view up.
            mbrSurfaceView.SetY(YCoord);
            mbrSurfaceHolder = mbrSurfaceView.Holder;
            // Surface events drive the camera: SurfaceCreated enters SCAN, SurfaceChanged attaches
            // the camera to the holder, SurfaceDestroyed releases it.
            mbrSurfaceHolder.AddCallback(this);
            mbrSurfaceHolder.SetType(SurfaceType.PushBuffers);
            
            mbrScanPreview = (ScaleImageView)FindViewById(Resource.Id.scanner2_scanpreview);

            // Empty docked UI - desinged to fix kitkat landscape reveal screen config onResume() loop - Applied as a workaround.
            mbrTopDockedLayout = (Android.Widget.RelativeLayout)FindViewById(Resource.Id.lay_topRow);
            mbrBottomDockedButtonsLayout = (LinearLayout)FindViewById(Resource.Id.scanner2_btns);
            mbrScreenMessage = (TextView)FindViewById(Resource.Id.scanner2_message);
            mbrScreenMessage.Visibility = ViewStates.Gone;

            // Generate a black bitmap to show when we're not ready to have the last view hidden.
            //  i.e. behind scan button pressed - putting a black view under the image so when taking a photo 
            //  - so when stopping the preview, we wont show the previous image scanned before saving any new scan, or when using browse button, 
            if (mbrBlackBitmap == null)
            {
                //<Modified Comments>
                //Previously mbrBlackBitmap = Bitmap.CreateBitmap(mbrPreviewSize.Width, mbrPreviewSize.Height, Bitmap.Config.Rgb565), however, instanciation of Bitmap.???
                // - calculates that you want a 'blob' (chunk of memory) of that many bytes, 
                // - and goes : "memory allocation exceeds vm budget, throwing OurOfMemoryExceotion" .. this has now been modified - with reduced capacity in mind.
                //</Modified Comments>

                mbrBlackBitmap = Bitmap.CreateBitmap(1, 1, Bitmap.Config.Rgb565);
                // A single black pixel keeps the allocation tiny; it is shown in mbrScanPreview
                // while a picture is being taken.
                Canvas c = new Canvas(mbrBlackBitmap);
                c.DrawColor(Android.Graphics.Color.Black);
                c.Save();
            }

            // Add 5 second delay before activating the screen saver.
            // - this was added because, if we scan, we are not registering a click
            if (mbrDelayScreenSaverTimer != null)
                mbrDelayScreenSaverTimer.Stop();

            // Any timer from a previous instance is stopped first; this one repeats every 5
            // seconds and registers a click each time, holding off the screen saver until
            // OnCompleteButtonPress stops it.
            mbrDelayScreenSaverTimer = new System.Timers.Timer();
            mbrDelayScreenSaverTimer.Interval = 5000;
            mbrDelayScreenSaverTimer.Elapsed += delegate { TsActivity.registerClick(); };
            mbrDelayScreenSaverTimer.Start();



            // Get intent parameters
            mbrScanDirectory = Intent.Extras.GetString("ScanDirectory");

            // Creates the folder so File.WriteAllBytes in OnPictureTaken has somewhere to write.
            if (!Directory.Exists(mbrScanDirectory))
                Directory.CreateDirectory(mbrScanDirectory);

            mbrFileName = Intent.Extras.GetString("FileName");

            // Params has the form "maxDimension:quality", so "2000:85" gives 2000 and 85; fields
            // left out keep their defaults.
            var configSettings = Intent.Extras.GetString("Params").Split(':');

            // A bad number stops parsing at that field, keeping the defaults for it and any later
            // field; "abc:85" keeps both 2000 and 90.
            try
            {
                if (configSettings.Length >= 1)
                    mbrMaximumDimension = Convert.ToInt32(configSettings[0]);

                if (configSettings.Length >= 2)
                    mbrScanQuality = Convert.ToInt32(configSettings[1]);


            }
            catch { }

            // Start camera preview and autofocus
            startAutoFocusThread();

            // Set scanned document count
            updateScanDocumentsCount();

            // Calls the camera's shutter-sound method through reflection; see
            // disableCameraShutter.
            disableCameraShutter();

            // Overlay Canvase and Draw the rect coordinates over the view.
            Bitmap bmp = Bitmap.CreateBitmap(ScreenWidth, ScreenHeight, Bitmap.Config.Rgb565);
            Canvas canvas = new Canvas(bmp);

            // Clear the canvas and make the dark background transparent
            canvas.DrawColor(Color.White);


            // The overlay gets the SurfaceView reference, but it draws from the static corner and
            // size fields.
            mbrOverlayDrawingView = new DrawingView(this, ref mbrSurfaceView);
            // Add the Drawing Canvas on top of the Scan Image Preview. This is called the overlay and is used to interate a 'picture frame' drawed on the camera preview
            Android.Widget.RelativeLayout layScannerConsole = FindViewById<Android.Widget.RelativeLayout>(Resource.Id.scanner2_image_and_overlay_container);
            Android.Widget.RelativeLayout.LayoutParams relLayoutParams = new Android.Widget.RelativeLayout.LayoutParams(Android.Widget.LinearLayout.LayoutParams.MatchParent, Android.Widget.LinearLayout.LayoutParams.MatchParent);
            // Fills the container above the button bar, so the overlay shares its origin with the
            // surface view in the same container.
            relLayoutParams.AddRule(LayoutRules.Above, Resource.Id.scanner2_btns);
            layScannerConsole.AddView(mbrOverlayDrawingView, relLayoutParams);


            //Show the overlay behind the top row buttons
            mbrTopDockedLayout.BringToFront();
            // Just as a safety, hide the two extra buttons
            mbrMagicButton.BringToFront();
            // The toggles only apply to a processed scan, so they start hidden and processImage
            // reveals them.
            mbrMagicButton.Visibility = mbrCropButton.Visibility = ViewStates.Gone;
            
            // get the replacement for the topcontrols progress bar.
            mbrProgressBar = (Android.Widget.ProgressBar)FindViewById(Resource.Id.scanner2_progress);
            mbrProgressBar.BringToFront();
            mbrProgressBar.Visibility = ViewStates.Gone;

            // - initialise sensors
            sensorMan = (SensorManager) GetSystemService(Context.SensorService);
            // May be null on a device without an accelerometer; the RegisterListener call in
            // OnResume sits inside a try.
            accelerometer = sensorMan.GetDefaultSensor(SensorType.Accelerometer);
            mAccel = 0.00f;
            // Both magnitudes start at gravity so the first filtered delta for a still device is
            // near zero.
            mAccelCurrent = SensorManager.GravityEarth;
            mAccelLast = SensorManager.GravityEarth;
            // - dont start hte sensor here - as we loose it when we rotate the screen!!
            // - moving it to the onResume()

            // Adding OpenCV Debug variables
            mbrDebugMap = new Dictionary<string, string>();

        }
        /// <summary>
        /// From API 17 finds the camera's enableShutterSound method by reflection and invokes it
        /// with true. First throws when no such method is listed, and that, like any access or
        /// invocation error, is swallowed, so the scanner carries on either way.
        /// </summary>
        void disableCameraShutter()
        {
            if ((int)Build.VERSION.SdkInt >= 17)
            {
                try
                {
                    // Takes the first public method with that name, overloads aside.
                    Java.Lang.Reflect.Method method = mbrCamera.Class.GetMethods().Where(m => m.Name == "enableShutterSound").First();
                    try
                    {
                        method.Accessible = true;
                        method.Invoke(mbrCamera, true);
                    }
                    catch { } // Ignore security violation exceptions
                }
                catch { } // Ignore if method is not available
            }
        }

        /// <summary>
        /// Clears the paused flag so StartCameraPreview will attach again, takes the screen-bright
        /// wake lock and starts accelerometer updates at UI rate. Registration lives here because
        /// OnPause unregisters it; a failure anywhere in the block is swallowed so the document
        /// count still refreshes.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                TsPlatform.PlatformApplication.ZenvitecScannerIsPaused = false;
                // Power manager on Resume 
                mbrPowerManager = (PowerManager)GetSystemService(Context.PowerService);
                // The lock object is created once per instance and reused across pause and resume;
                // the IsHeld check stops a second Acquire.
                if (mbrWakeLock == null)
                    mbrWakeLock = mbrPowerManager.NewWakeLock(WakeLockFlags.ScreenBright, "ScanAct Wakelock");
                if (!mbrWakeLock.IsHeld)
                    mbrWakeLock.Acquire();

                sensorMan.RegisterListener(this, accelerometer, SensorDelay.Ui);
                // Fresh buffer for the x, y, z values OnSensorChanged writes.
                mGravity = new float[3];
            }
            catch { }

            updateScanDocumentsCount();
            
            base.OnResume();
        }

        /// <summary>
        /// Any pause not caused by the browse button sets the paused flag, which stops
        /// StartCameraPreview from attaching the camera, and shuts the scanner down through
        /// OnCompleteButtonPress, finishing the activity. A browse-triggered pause only stops the
        /// accelerometer. inAppBtnPressed is cleared last so the next pause is judged afresh.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            
            // The |= keeps the flag set if it already was; only OnCreate and OnResume clear it.
            TsPlatform.PlatformApplication.ZenvitecScannerIsPaused |= !inAppBtnPressed;

            // Only fire this if the camera is open
            if (mbrCamera != null)
            {
                // turn off the torch - doesn't work apparently..  (reworked.. 2-6-13)
                // NOTE: this code is also called in the OnButtonPress method when Exiting the scanner

                Camera.Parameters cam_params = mbrCamera.GetParameters();
                SetFlashMode("off", ref cam_params);

                // Backup cleanup - this means if the app is closed without pressing the back button the camera is still shut down.
                if (!inAppBtnPressed)
                    OnCompleteButtonPress();

            }


            // sensorMan is null when OnCreate returned early after the camera failed to open.
            sensorMan?.UnregisterListener(this);

            inAppBtnPressed = false;
        }

        /// <summary>
        /// Clearing the showing flag ends every autofocus loop thread at its next 3-second check.
        /// </summary>
        protected override void OnDestroy()
        {
            TsPlatform.PlatformApplication.ZenvitecScannerShowing = false;
            base.OnDestroy();
        }
        // - Accelerometer listener implementation
        public void OnSensorChanged(SensorEvent ev)
        {
            // Turns each accelerometer reading into a movement score: the magnitude sqrt(x² + y² +
            // z²) is compared with the previous one and the change is fed into mAccel = 0.9 ×
            // mAccel + delta, so steady gravity decays toward zero while sudden changes show.
            // Example: at rest mAccel is about 0; a jump from 9.8 to 11.3 adds 1.5, which exceeds
            // the 1.2 limit OnPictureTaken applies. Any exception, such as an event before
            // mGravity exists, is swallowed.
            try
            {
                // - taken from http://developer.android.com/reference/android/hardware/SensorEvent.html#values
                float x = mGravity[0] = ev.Values[0];
                float y = mGravity[1] = ev.Values[1];
                float z = mGravity[2] = ev.Values[2];

                mAccelLast = mAccelCurrent;
                mAccelCurrent = Android.Util.FloatMath.Sqrt(x * x + y * y + z * z);
                float delta = mAccelCurrent - mAccelLast;
                mAccel = mAccel * 0.9f + delta; // perform low-cut filter

                // include this method to act only on interval rather than each event.
                // - makes debugging easier.
                if (DateTime.Now.Ticks > mAcellLast.AddSeconds(1).Ticks)
                {
                    // Once more than a second has passed since the last summary, that window's
                    // average is logged and the counters restart; the very first summary averages
                    // no samples, 0/0, and logs NaN.
                    mAcellAverage = mAcellSum / (float)mAcellCount;
                    mAcellCount = 0;
                    mAcellSum = 0.0f;
                    mAcellLast = DateTime.Now;
                    // The window peak restarts from the current value.
                    mMaxAcell = mAccel;
                    Android.Util.Log.Debug(LTAG, "Cur: " + mAccel.ToString() + " Max: " + mMaxAcell.ToString() + " Avg: " + mAcellAverage.ToString());
                }

                mAcellSum += mAccel;
                mAcellCount++;
                mMaxAcell = Math.Max(mAccel, mMaxAcell);

                // Unlike mMaxAcell this peak is reset only by OnScanButtonPress, so it covers the
                // time from TakePicture onward.
                mbrMaxMovement = Math.Max(mAccel, mbrMaxMovement);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Entering SCAN here restarts the preview whenever the surface is recreated; a repeat of
        /// SCAN is ignored by SetViewState, which is why the browse button sets NOT_SET first.
        /// </summary>
        public void SurfaceCreated(ISurfaceHolder holder)
        {
            // the surface is ready for us to add a camera preview object
            SetViewState(ViewState.SCAN);
        }

        /// <summary>
        /// Resizes the surface to the given width and ScreenHeight, points the camera at the holder
        /// and records the size for DrawingView's scaling. A camera error, including a null
        /// mbrCamera, is only printed to the console.
        /// </summary>
        public void SurfaceChanged(ISurfaceHolder holder, Android.Graphics.Format format, int width, int height)
        {
            // Set the surface viewport to match the scanner aperture
            mbrSurfaceView.LayoutParameters = new RelativeLayout.LayoutParams(width, ScreenHeight);

            try
            {
                mbrCamera.SetPreviewDisplay(mbrSurfaceHolder);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }

            // Height comes from ScreenHeight rather than the height argument, matching the layout
            // params set above.
            SurfaceViewHeight = ScreenHeight;
            SurfaceViewWidth = mbrSurfaceView.Width;
        }

        public void SurfaceDestroyed(ISurfaceHolder holder)
        {
            // Releases the camera completely; a new surface leads back through SurfaceCreated and
            // StartCameraPreview, which reopens it.
            StopCameraPreview();
        }

        /// <summary>
        /// Required by the sensor listener interface; accuracy changes are ignored.
        /// </summary>
        public void OnAccuracyChanged(Sensor sensor, [GeneratedEnum] SensorStatus accuracy)
        {
        }

        /// <summary>
        /// Called by the camera when a focus attempt from startAutoFocus ends; clearing the pending
        /// flag lets the autofocus loop issue the next one. For the debug report it records the
        /// time of the first success and of every failure: once a success is stored, later
        /// successes leave the time alone until a failure or a new SCAN state resets it.
        /// </summary>
        public void OnAutoFocus(bool autoFocusSuccess, Camera camera)
        {
            mbrAutoFocusInProgress = false;

            if (TelveTix.TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.NewScanning))
            {
                TsLogger.LogGeneralLog("OnAutoFocus() Success = " + autoFocusSuccess.ToString());
            }

            if (!debugLastFocusResult || !autoFocusSuccess)
            {
                debugLastFocus = DateTime.Now;
                debugLastFocusResult = autoFocusSuccess;
            }
        }

        /// <summary>
        /// Shutter callback from the camera; the message change is posted to the UI thread.
        /// </summary>
        public void OnShutter()
        {
            // Occurs when the image is captured
            RunOnUiThread(delegate
            {
                mbrScreenMessage.Text = TsTranslation.translate("Please wait...", true);

                if (TelveTix.TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.NewScanning))
                {
                    TsLogger.LogGeneralLog("Please Wait in OnShutter() (inside RunOnUiThread())");
                }

            });
        }

        /// <summary>
        /// Runs corner detection for a preview frame on a worker thread. The static threadRunning
        /// flag drops frames that arrive while one is still processed, so at most one detection
        /// runs at a time. The NV21 frame is re-encoded as JPEG at quality 95 and decoded to a
        /// Bitmap because DetectPoints takes a Bitmap; the result lands in the static mbrRect and
        /// the overlay is asked to repaint on the UI thread.
        /// </summary>
        public void OnPreviewFrame(byte[] data, Camera camera)
        {
            // Ignore callback if thread is still running - otherwise callbacks will stack up and eventually OOM...
            if (!threadRunning)
            {
                // Set before the thread starts, so a callback arriving before the worker runs is
                // already dropped.
                threadRunning = true;

                // Run method on new thread to avoid blocking and to take advantage of parallelism..
                new Thread(() =>
                {
                    try
                    {
                        MemoryStream stream = new MemoryStream();
                        Rect rect = new Rect(0, 0, mbrPreviewSize.Width, mbrPreviewSize.Height);
                        YuvImage yuvImage = new YuvImage(data, ImageFormatType.Nv21, mbrPreviewSize.Width, mbrPreviewSize.Height, null);
                        yuvImage.CompressToJpeg(rect, 95, stream);

                        var bmp = BitmapFactory.DecodeByteArray(stream.ToArray(), 0, Convert.ToInt32(stream.Length));

                        mbrRectSize = default(System.Drawing.Size);
                        // No height argument, so DetectPoints rotates the landscape frame to
                        // portrait and may hand back the last drawn corners when the outline
                        // hasn't moved.
                        mbrRect = DetectPoints("", ref mbrRectSize, ref bmp);

                        RunOnUiThread(() =>
                        {
                            mbrOverlayDrawingView.flagReDraw();
                        });
                    }
                    catch (Exception) { }
                    // Cleared after the try, so a failing detection doesn't leave frame handling
                    // blocked for good.
                    threadRunning = false;
                }).Start();
            }
        }

        /// <summary>
        /// Finds a document outline in bmp and returns its corners in full-image pixels as {TL, BL,
        /// BR, TR}, or four nulls. It recycles bmp, rotates it 90° clockwise when height is 0
        /// (preview frames), shrinks it to 500 px tall and reports that size through scaledSize,
        /// then blurs, edge-detects and dilates before searching contours. With a height given
        /// (processImage) it skips the rotation and returns the fresh result; with height 0 it may
        /// return the last drawn corners instead when the new ones lie within tolerance of them.
        /// </summary>
        OpenCV.Core.Point[] DetectPoints(string imagePath, ref System.Drawing.Size scaledSize, ref Bitmap bmp, int height = 0)
        {

            var providedHeight = height > 0;
            Mat mat = new Mat();
            Mat structuring = new Mat();
            Mat output = new Mat();


            // bmp is recycled right after the conversion, so callers must not use their Bitmap
            // afterwards.
            OpenCV.Android.Utils.BitmapToMat(bmp, mat);
            bmp.Recycle();
            if (!providedHeight)
            {
                // Transpose followed by a flip around the vertical axis rotates the image 90°
                // clockwise, turning the landscape camera frame into the screen's portrait
                // orientation.
                OpenCV.Core.Core.Transpose(mat, mat);
                OpenCV.Core.Core.Flip(mat, mat, 1);
            }
            var resizedHeight = 500;
            // Factor back to full size: a 1080×1440 rotated frame gives ratio 1440 / 500 = 2.88
            // and a 375×500 working image.
            var ratio = mat.Height() / (double)resizedHeight;

            Imgproc.Resize(mat, mat, new OpenCV.Core.Size(new OpenCV.Core.Point((mat.Width() / ratio), resizedHeight)), 0, 0, 3);
            Mat TempImg = new Mat();
            mat.CopyTo(TempImg);

            // The caller receives the 500-px-tall working size, not the full size;
            // PointsWithinDiff bases its tolerance on it.
            scaledSize = new System.Drawing.Size(Convert.ToInt32(mat.Width()), Convert.ToInt32(mat.Height()));
            // Converts to one grey channel, the same conversion processImage uses before
            // thresholding.
            Imgproc.CvtColor(mat, mat, 6);

            // A 15-px median blur suppresses small detail, the bilateral filter smooths further
            // while keeping strong edges, Canny with low thresholds and the L2 gradient finds
            // edges, and three dilations with the default kernel close gaps so a page border forms
            // one contour.
            Imgproc.MedianBlur(mat, mat, 15);
            Imgproc.BilateralFilter(mat, output, 5, 70, 70, 4);
            mat = output;
            Imgproc.Canny(mat, mat, 10, 35, 3, true);
            Imgproc.Dilate(mat, mat, structuring, new OpenCV.Core.Point(-1, -1), 3);

            Mat hierarchy = new Mat();
            var contours1 = new Android.Runtime.JavaList<MatOfPoint>();

            // Collects the outlines of the dilated edge image into contours1.
            Imgproc.FindContours(mat, contours1, hierarchy, 1, 2);

            // Largest-area contours are tried first, so the first qualifying shape is also the
            // biggest qualifying one.
            var largest = new List<MatOfPoint>(contours1.ToArray().OrderByDescending(x => Imgproc.ContourArea(x)));
            MatOfPoint2f largestRectangle = null;
            double largestRectangleArea = -1;
            double largestRectangleArcLength = -1;
            MatOfPoint2f approx;
            MatOfPoint2f matOfPointTemp;
            float imgArea = mat.Height() * mat.Width();
            // Only shapes covering more than 10% and less than 90% of the working image qualify:
            // at 375×500 (187,500 px²) that is between 18,750 and 168,750 px².
            var upper = imgArea * 0.1f;
            var lower = imgArea - upper;
            OpenCV.Core.Point TL, TR, BR, BL;
            foreach (var matOfPoint in largest)
            {
                var matOfPoint2f = new MatOfPoint2f(matOfPoint.ToArray());
                largestRectangleArcLength = Imgproc.ArcLength(matOfPoint2f, true);
                approx = new MatOfPoint2f();
                // Simplifies the contour with a tolerance of 2% of its perimeter, so a page edge
                // with slight curves or noise reduces to 4 vertices.
                Imgproc.ApproxPolyDP(matOfPoint2f, approx, 0.02 * largestRectangleArcLength, true);
                matOfPointTemp = new MatOfPoint2f(approx.ToArray());
                largestRectangleArea = Math.Abs(Imgproc.ContourArea(matOfPointTemp));
                if (largestRectangleArea > upper && largestRectangleArea < lower)
                {
                    // Needs exactly four vertices and a convex shape; the loop stops at the first
                    // match.
                    if (approx.ToArray().Length == 4 && (Imgproc.IsContourConvex(new MatOfPoint(matOfPointTemp.ToArray()))))
                    {
                        largestRectangle = matOfPointTemp;
                        break;
                    }
                }
            }


            if (largestRectangle != null)
            {
                var matOfPoints = new Android.Runtime.JavaList<MatOfPoint>();
                var points = new Android.Runtime.JavaList<OpenCV.Core.Point>();
                // Scales the four vertices back to full-image pixels: with ratio 2.88 a working
                // point (100, 200) becomes (288, 576).
                points.Add(new OpenCV.Core.Point(largestRectangle.ToArray()[0].X * ratio, largestRectangle.ToArray()[0].Y * ratio));
                points.Add(new OpenCV.Core.Point(largestRectangle.ToArray()[1].X * ratio, largestRectangle.ToArray()[1].Y * ratio));
                points.Add(new OpenCV.Core.Point(largestRectangle.ToArray()[2].X * ratio, largestRectangle.ToArray()[2].Y * ratio));
                points.Add(new OpenCV.Core.Point(largestRectangle.ToArray()[3].X * ratio, largestRectangle.ToArray()[3].Y * ratio));

                var mat1 = Converters.Vector_Point2f_to_Mat(points);
                MatOfPoint matOfPoint1 = new MatOfPoint(points.ToArray());
                matOfPoints.Add(matOfPoint1);


                List<OpenCV.Core.Point> listTopDocumentPoint = new List<OpenCV.Core.Point>();
                List<OpenCV.Core.Point> listBottomDocumentPoint = new List<OpenCV.Core.Point>();

                int counter = 0;
                // Sorting by Y puts the two smallest Y values in the top pair and the other two in
                // the bottom pair.
                foreach (OpenCV.Core.Point point in matOfPoints.ToArray()[0].ToArray().OrderBy(arg =>
                {
                    return arg.Y;
                }))
                {
                    if (counter++ >= 2)
                    {
                        listBottomDocumentPoint.Add(point);
                    }
                    else
                    {
                        listTopDocumentPoint.Add(point);
                    }
                }

                // Within each pair the smaller X is the left corner: a top pair (288, 576) and
                // (900, 560) gives TL (288, 576) and TR (900, 560).
                TL = listTopDocumentPoint[0].X < listTopDocumentPoint[1].X
                                    ? listTopDocumentPoint[0] : listTopDocumentPoint[1];
                BL = listBottomDocumentPoint[0].X < listBottomDocumentPoint[1].X
                                    ? listBottomDocumentPoint[0] : listBottomDocumentPoint[1];
                BR = listBottomDocumentPoint[0].X > listBottomDocumentPoint[1].X
                                    ? listBottomDocumentPoint[0] : listBottomDocumentPoint[1];
                TR = listTopDocumentPoint[0].X > listTopDocumentPoint[1].X
                                    ? listTopDocumentPoint[0] : listTopDocumentPoint[1];
                // Clones are stored so a later frame that finds nothing can fall back to them.
                TLC = TL.Clone();
                TRC = TR.Clone();
                BLC = BL.Clone();
                BRC = BR.Clone();
            }
            else
            {
                // Nothing found: during preview the saved corners are reused once and then
                // cleared, so one missed frame keeps the outline and two in a row remove it;
                // processImage always gets four nulls here and turns cropping off.
                if (TLC != null && !providedHeight)
                {
                    TL = TLC;
                    TR = TRC;
                    BR = BRC;
                    BL = BLC;
                    TLC = TRC = BLC = BRC = null;
                }
                else
                {
                    BR = null;
                    BL = null;
                    TR = null;
                    TL = null;
                }
                // This early return skips the movement check below.
                return new OpenCV.Core.Point[] { TL, BL, BR, TR };
            }

            // A capture always uses the fresh corners; during preview they are used only when at
            // least one corner moved beyond tolerance from what was last drawn.
            if ((HasBoxMoved(TL, BL, BR, TR) == true) || providedHeight == true)
            {
                return new OpenCV.Core.Point[] { TL, BL, BR, TR };
            }
            else
            {
                // Returns the Point objects held in RawXYRectValues; OnDraw stores fresh clones in
                // that array before it scales these objects in place.
                return new OpenCV.Core.Point[] {
                    DrawingView.RawXYRectValues[0],
                    DrawingView.RawXYRectValues[1],
                    DrawingView.RawXYRectValues[2],
                    DrawingView.RawXYRectValues[3]
                };
            }
        }

        /// <summary>
        /// True when nothing has been drawn to compare with, when TL is null, or when any corner
        /// has shifted beyond PointsWithinDiff's tolerance from the matching entry of
        /// RawXYRectValues (same TL, BL, BR, TR order); false only when all four stayed within it.
        /// </summary>
        private bool HasBoxMoved(OpenCV.Core.Point TL, OpenCV.Core.Point BL, OpenCV.Core.Point BR, OpenCV.Core.Point TR)
        {
            if (DrawingView.RawXYRectValues[0] != null && TL != null)
            {
                if (PointsWithinDiff(TL, DrawingView.RawXYRectValues[0], mbrPercentageDiff) &&
                PointsWithinDiff(BL, DrawingView.RawXYRectValues[1], mbrPercentageDiff) &&
                PointsWithinDiff(BR, DrawingView.RawXYRectValues[2], mbrPercentageDiff) &&
                PointsWithinDiff(TR, DrawingView.RawXYRectValues[3], mbrPercentageDiff))
                    return false;
                else
                    return true;
            }
            return true;
        }
        /// <summary>
        /// The tolerance is a fraction of mbrRectSize, the 500-px-tall working size: at 375×500 and
        /// the 0.01 factor used below API 26 a corner may move 3.75 px in X and 5 px in Y, and from
        /// API 26 the 0.02 factor doubles both. The compared points themselves are in full-image
        /// pixels.
        /// </summary>
        private bool PointsWithinDiff(OpenCV.Core.Point current, OpenCV.Core.Point previous, float maxDiff)
        {
            double maxMovement = mbrRectSize.Width * maxDiff;
            double maxMovementHeight = mbrRectSize.Height * maxDiff;
            if (Math.Abs(current.X - previous.X) > maxMovement)
            {
                return false;
            }
            if (Math.Abs(current.Y - previous.Y) > maxMovementHeight)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Field 1 of the '~'-separated scanner settings string; a missing field or bad number
        /// gives 25.
        /// </summary>
        private int areaThreshold
        {
            get
            {
                try
                {
                    return Convert.ToInt32(TelveTix.TsStateSettings.NewScannerParams.Split('~')[1]);
                }
                catch { return 25; }
            }
        }
        /// <summary>
        /// Field 2: the longer side, in pixels, a cropped image must reach for binarisation to stay
        /// on; defaults to 1100.
        /// </summary>
        private int binarizationPixelThreshold
        {
            get
            {
                try
                {
                    return Convert.ToInt32(TelveTix.TsStateSettings.NewScannerParams.Split('~')[2]);
                }
                catch { return 1100; }
            }
        }
        /// <summary>
        /// Field 3: binarisation is offered only when it parses to exactly 1, so settings
        /// "x~25~1100~1" enable it; anything else or a parse failure disables it.
        /// </summary>
        private bool binarizationEnabled
        {
            get
            {
                try
                {
                    return Convert.ToInt32(TelveTix.TsStateSettings.NewScannerParams.Split('~')[3]) == 1;
                }
                catch { return false; }
            }
        }

        /// <summary>
        /// Registered as both the raw and the JPEG picture callback, so it can arrive with null
        /// data, which is skipped. The work runs on a new thread: a picture taken while the device
        /// moved is rejected, otherwise the JPEG is written to mbrScanFilePath, recompressed with
        /// shrinking size limits on failure, and handed on by switching to CROP_ACCEPTANCE, which
        /// starts processImage. Any other error returns to SCAN with a toast.
        /// </summary>
        public void OnPictureTaken(byte[] imageData, Camera camera)
        {
            // Set on every call, the null raw callback included, so the debug finish time is that
            // of the last callback.
            debugScanFinishTime = DateTime.Now;

            // Need to stream the image data to a file due to memory constraints
            new Thread(() =>
            {
                try
                {
                    // 1.2 is the limit on filtered movement since TakePicture; with null data (the
                    // raw callback) neither branch runs.
                    if (mbrMaxMovement > 1.2 && imageData != null)
                    {
                        TsLogger.LogGeneralLog("Scan failed, device was moved before scanning could complete");

                        RunOnUiThread(delegate
                        {
                            try
                            {
                                new AlertDialog.Builder(this)
                                .SetTitle(TsTranslation.translate("Scan failed", true))
                                .SetMessage(TsTranslation.translate("The device was moved before scanning was complete.", true))
                                .SetPositiveButton(TsTranslation.translate("OK", true), (a, b) => { })
                                .Show();
                            }
                            catch { }


                            // Forced because the state is still SCAN, and an unforced call would
                            // not restart the preview or bring the buttons back.
                            SetViewState(ViewState.SCAN, true);
                        });
                    }
                    else if (imageData != null)
                    {

                        RunOnUiThread(delegate
                        {
                            // Hides the live preview and overlay so the black placeholder stays on
                            // screen while the file is written.
                            mbrOverlayDrawingView.Visibility = ViewStates.Invisible;

                            mbrScreenMessage.Text = TsTranslation.translate("Please wait...", true);

                            if (TelveTix.TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.NewScanning))
                            {
                                TsLogger.LogGeneralLog("Please Wait OnPictureTaken() (inside Thread & RunOnUiThread();)");
                            }

                            mbrSurfaceView.Visibility = ViewStates.Invisible;
                        });

                        // We need to let the UI thread process above change
                        Thread.Yield();

                        // Recompression starts with a 3000-px limit; each failure cuts it by a
                        // quarter and caps it at 2000, so attempts run at 3000, 2000, 1500, 1125,
                        // 843, 632 and 474 before 355 ends the loop.
                        int maximumDimension = 3000;
                        bool noMemory = true;

                        // The tick count makes each capture's file name unique and prefixes the
                        // debug copies, whose folder LogScan names after it.
                        mbrTimestampOnPictureTaken = DateTime.Now.Ticks.ToString();

                        mbrScanFilePath = mbrScanDirectory + "/" + mbrFileName + "_" + mbrTimestampOnPictureTaken + ".jpg";

                        // Written straight to disk; dropping the reference afterwards lets the
                        // byte array be collected before the memory-heavy recompression.
                        File.WriteAllBytes(mbrScanFilePath, imageData);
                        imageData = null;
                        LogScan(mbrScanFilePath, mbrTimestampOnPictureTaken + "_Stage1_rawImage.jpg");

                        // Memory OOM
                        while (noMemory)
                        {
                            noMemory = false;

                            try
                            {
                                System.GC.Collect();

                                bool compressResult = false;
                                // The quality passed is at least 92 whatever the Params extra
                                // said.
                                TsPlatform.PlatformImageUtils.CompressImage(new TsPlatform.PlatformFile(mbrScanFilePath), maximumDimension, maximumDimension, ref compressResult, Math.Max(mbrScanQuality, 92), 90);
                                LogScan(mbrScanFilePath, mbrTimestampOnPictureTaken + "_Stage2_PostCompression.jpg");
                            }
                            catch
                            {
                                // Every exception from CompressImage is handled as an
                                // out-of-memory case.
                                System.GC.Collect();

                                // Log returns lets us investigate issue with the limited Memory devices further..
                                TsLogger.LogGeneralLog(string.Format("Out of Memory Exception. Method : OnPictureTake() | Scan File Path : {0} | Max Dimensions : {1} | Scan Quality : {2} ", mbrScanFilePath, maximumDimension, mbrScanQuality));

                                maximumDimension = (int)(maximumDimension * 0.75);


                                maximumDimension = Math.Min(maximumDimension, 2000);

                                if (maximumDimension > 400)
                                    noMemory = true;

                                if (TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.NewScanning))
                                {
                                    TelveTix.TsLogger.LogGeneralLog("OnPictureTaken() loop. retry flag = " + noMemory.ToString() + "| Max Dimentions = " + maximumDimension.ToString());
                                }
                            }
                        }

                        // After the seventh failure the limit is 355, so the user is told memory
                        // is low and the scanner returns to SCAN; the raw file stays on disk.
                        if (maximumDimension <= 400)
                        {
                            RunOnUiThread(() =>
                            {
                                try
                                {
                                    new AlertDialog.Builder(this)
                                    .SetTitle(TsTranslation.translate("Scan failed (Out of Memory Exception)", true))
                                    .SetMessage(TsTranslation.translate("Error - Maximum dimensions below 400. The device is possibly low on Memory. By closing other background Apps memory may become available.", true))
                                    .SetPositiveButton(TsTranslation.translate("OK", true), (a, b) => { })
                                    .Show();
                                }
                                catch { }

                                // Log user facing alert as it gives insight into further investigating device memory limitations.
                                TsLogger.LogGeneralLog(string.Format("Alert Raised to User - Possibly low or out of Memory. Max Dimensions : {0} (<= 400)", maximumDimension));

                                SetViewState(ViewState.SCAN, false);
                            });
                        }
                        else
                        {
                            // Memory success - save image
                            RunOnUiThread(() => { SetViewState(ViewState.CROP_ACCEPTANCE); });
                        }

                    } // End of imageData != null

                }

                catch (Exception handling_exception)
                {
                    // Errors outside the retry loop are reported as diagnostics and end back in
                    // SCAN with a toast.
                    TelveTix.TsCommunications.QueueDiagnosticEmail(handling_exception, "OnPictureTaken - main try catch");
                    TelveTix.TsLogger.LogGeneralLog("OnPictureTaken - main try catch Error - " + handling_exception.Message + " | " + handling_exception.StackTrace);

                    RunOnUiThread(() => { SetViewState(ViewState.SCAN, false); });
                    PlatformToast plat_toast = new PlatformToast();
                    plat_toast.showToastMessageLong("Scanning Error, please retry");
                }

            }).Start();
        }

        /// <summary>
        /// Switches the screen between modes; a request for the current state does nothing unless
        /// forceChangeView is set. SCAN reopens the camera preview and shows Scan/Finish,
        /// CROP_ACCEPTANCE hides the live view and starts processImage on the captured file with
        /// cropping on and binarisation off, and MESSAGE leaves only the top row and status text.
        /// NOT_SET and BINARIZE_ACCEPTANCE have no case and only change the stored state.
        /// </summary>
        private void SetViewState(ViewState state, bool forceChangeView = false)
        {
            // The non-short-circuit | evaluates both sides; the result is the same as with ||.
            if (!(mbrCurrentViewState == state) | forceChangeView == true)
            {
                mbrCurrentViewState = state;

                switch (state)
                {
                    case ViewState.SCAN:
                        // Entering SCAN resets the debug times that processImage later reports.
                        debugScanStartTime = DateTime.Now;
                        debugLastFocus = DateTime.MinValue;
                        debugLastFocusResult = false;

                        mbrMagicButton.Visibility = mbrCropButton.Visibility = ViewStates.Gone;
                        (mbrRightButton as TextView).Text = TsTranslation.translate("Scan", true);
                        
                        ApplyButtonTheme(mbrRightButton, TsDrawingEnums.enmButtonColor.Green);
                        (mbrLeftButton as TextView).Text = TsTranslation.translate("Finish", true);
                        ApplyButtonTheme(mbrLeftButton, TsDrawingEnums.enmButtonColor.Blue);

                        mbrScanPreview.Visibility = ViewStates.Invisible;
                        mbrSurfaceView.Visibility = ViewStates.Visible;

                        // StartCameraPreview releases and reopens the camera through OpenCamera
                        // before starting the preview.
                        StartCameraPreview();

                        mbrOverlayDrawingView.Visibility = ViewStates.Visible;
                        mbrScreenMessage.Visibility = ViewStates.Gone;

                        ShowTopDockedButtons();
                        ShowBottomDockedButtons();
                        break;

                    case ViewState.CROP_ACCEPTANCE:
                        mbrMagicButton.Visibility = mbrCropButton.Visibility = ViewStates.Gone;
                        HideBottomDockedButtons();

                        mbrScreenMessage.Text = TsTranslation.translate("Please Wait...", true);

                        if (TelveTix.TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.NewScanning))
                        {
                            TsLogger.LogGeneralLog("Please Wait in SetViewState() ViewState.CROP_ACCEPTANCE");
                        }

                        mbrOverlayDrawingView.Visibility = ViewStates.Invisible;
                        mbrSurfaceView.Visibility = ViewStates.Invisible;

                        // First pass is crop on and binarise off; the toggle buttons call
                        // processImage again with other values.
                        processImage(mbrScanFilePath, true, false);
                        break;

                    // Used by Discard while files are deleted; the status text the caller sets
                    // stays visible.
                    case ViewState.MESSAGE:
                        ShowTopDockedButtons();
                        HideBottomDockedButtons();
                        mbrScreenMessage.Visibility = ViewStates.Visible;
                        break;
                }
            }
        }
        /// <summary>
        /// Produces the processed scan on a worker thread: it reads originalImagePath, re-detects
        /// corners without rotation, warps the page to a rectangle when cropping is on and corners
        /// were found, writes a PNG to mbrScanFilePathProcessImage, optionally thresholds it to
        /// black and white, and shows the result with Save/Discard. The crop and binarise values it
        /// ends with are written back to CropImage and BinariseImage for the toggles. stage records
        /// progress for the error report; any failure returns to SCAN and starts another autofocus
        /// loop.
        /// </summary>
        internal void processImage(string originalImagePath, bool crop, bool binarise)
        {
            System.GC.Collect();


            // Read by the worker's catch blocks to report the last step reached.
            int stage = 0;
            new Thread(() =>
            {
                try
                {
                    RunOnUiThread(delegate
                    {
                        HideBottomDockedButtons();
                        mbrScreenMessage.Text = "Please wait...";

                        if (TelveTix.TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.NewScanning))
                        {
                            TsLogger.LogGeneralLog("Please Wait in ProcessImage() (RunOnUiThread() inside thread)");
                        }

                        mbrScreenMessage.Visibility = ViewStates.Visible;
                        mbrProgressBar.Visibility = ViewStates.Visible;
                    });

                    // JPEG quality 90
                    MatOfInt compressionOpts = new MatOfInt(1, 90);
                    // For example Scan_123.jpg becomes Scan_123.processed.png.
                    mbrScanFilePathProcessImage = originalImagePath.Replace(".jpg", ".processed.png");

                    // Load as a colour image
                    Mat processedImage = OpenCV.ImgCodecs.Imgcodecs.Imread(originalImagePath, 1);

                    // Used to detect page corners from resized image (otherwise will OOM for large resolution scans)
                    // - scope to reclaim memory
                    {

                        mbrRectSize = default(System.Drawing.Size);

                        Bitmap bitmap = Act_ScanUtils.getBitmap(originalImagePath, -1);
                        // Passing a height skips the rotation used for preview frames and makes
                        // DetectPoints return the fresh result, or nulls, rather than the last
                        // drawn outline.
                        mbrRect = DetectPoints("", ref mbrRectSize, ref bitmap, bitmap.Height);

                        // Without corners cropping is turned off for this pass, so the image is
                        // saved uncropped and both toggle buttons stay hidden.
                        if (mbrRect == null || mbrRect[0] == null)
                        {
                            crop = false;
                        }

                    }
                    stage = 1;

                    bool showBinariseBtn = binarizationEnabled;

                    if (crop)
                    {
                        // The entries follow DetectPoints' {TL, BL, BR, TR} order, and by position
                        // entries 0 to 3 are mapped onto (0,0), (0,height), (width,height) and
                        // (width,0) below.
                        OpenCV.Core.Point TL = mbrRect[0];
                        OpenCV.Core.Point TR = mbrRect[1];
                        OpenCV.Core.Point BL = mbrRect[2];
                        OpenCV.Core.Point BR = mbrRect[3];

                        var matOfPointsFound = new Android.Runtime.JavaList<OpenCV.Core.Point>();
                        matOfPointsFound.Add(TL);
                        matOfPointsFound.Add(TR);
                        matOfPointsFound.Add(BL);
                        matOfPointsFound.Add(BR);
                        Mat matPointsFound = Converters.Vector_Point2f_to_Mat(matOfPointsFound);

                        // The output height is the longer of the two side edges: with entries 0 to
                        // 3 at (100,50), (90,800), (600,810) and (610,40) the sides measure about
                        // 750.1 and 770.1, so height is about 770.
                        var height = calculateHeight(TL, BR, TR, BL);
                        // With the same corners this is min(entry3.X − entry0.X, entry2.X +
                        // entry1.X) = min(610 − 100, 600 + 90) = 510.
                        var width = Math.Min(BR.X-TL.X, BL.X +TR.X);

                        var matOfPoints = new Android.Runtime.JavaList<OpenCV.Core.Point>();
                        matOfPoints.Add(new OpenCV.Core.Point(0, 0));
                        matOfPoints.Add(new OpenCV.Core.Point(0, height));
                        matOfPoints.Add(new OpenCV.Core.Point(width, height));
                        matOfPoints.Add(new OpenCV.Core.Point(width, 0));
                        Mat matSrc = Converters.Vector_Point2f_to_Mat(matOfPoints);
                        // Maps the four found corners onto the output rectangle and warps the
                        // full-resolution image, about 510×770 in the example.
                        Mat getPerspectiveTransform = OpenCV.ImgProc.Imgproc.GetPerspectiveTransform(matPointsFound, matSrc);
                        Mat outputMat = new Mat();
                        var size = new OpenCV.Core.Size(width, height);
                        OpenCV.ImgProc.Imgproc.WarpPerspective(processedImage, outputMat, getPerspectiveTransform, size);
                        processedImage = outputMat;

                        // A small crop isn't binarised: in the example the longer side 770 is
                        // under the default 1100, so binarise is switched off.
                        if (Math.Max(processedImage.Height(), processedImage.Width()) < binarizationPixelThreshold && binarise == true)
                            binarise = false;
                    }
                    else
                        showBinariseBtn = false;

                    // A non-binarised image taller than 2000 px is scaled to 2000 px tall before
                    // writing, so 3000×4000 becomes 1500×2000; a binarised one is written at full
                    // size.
                    if (!binarise && processedImage.Height() > 2000)
                    {
                        double resizeScale = 2000 / (double)processedImage.Height();
                        OpenCV.ImgProc.Imgproc.Resize(processedImage, processedImage, new OpenCV.Core.Size(new OpenCV.Core.Point((int)(processedImage.Width() * resizeScale), (int)(processedImage.Height() * resizeScale))));

                        OpenCV.ImgCodecs.Imgcodecs.Imwrite(mbrScanFilePathProcessImage, processedImage, compressionOpts);
                    }
                    else
                    {
                        OpenCV.ImgCodecs.Imgcodecs.Imwrite(mbrScanFilePathProcessImage, processedImage, compressionOpts);
                    }
                    stage = 2;

                    // Setting the property also updates the crop icon on the UI thread.
                    CropImage = crop;

                    stage = 3;

                    // Binarisation applies only to a cropped page: grey conversion, then a mean
                    // adaptive threshold over 15-px neighbourhoods with offset 15, overwriting the
                    // PNG written above.
                    if (binarise && crop)
                    {
                        HideBottomDockedButtons();

                        // Convert color to gray so only 1 channel needs to be thresholded
                        OpenCV.ImgProc.Imgproc.CvtColor(processedImage, processedImage, 6);

                        // Adaptive thresholding
                        OpenCV.ImgProc.Imgproc.AdaptiveThreshold(processedImage, processedImage, 255,
                            OpenCV.ImgProc.Imgproc.AdaptiveThreshMeanC,
                            OpenCV.ImgProc.Imgproc.ThreshBinary, 15, 15);

                        OpenCV.ImgCodecs.Imgcodecs.Imwrite(mbrScanFilePathProcessImage, processedImage, compressionOpts);
                    }
                    else
                        RunOnUiThread(() => { mbrMagicButton.Visibility = ViewStates.Invisible; });

                    stage = 4;

                    // Stores the final choice, which the magic button inverts on its next press.
                    BinariseImage = binarise;

                    // Frees the native image memory before the file-based steps below.
                    processedImage.Release();

                    var fileInfo = new FileInfo(mbrScanFilePathProcessImage);
                    // Length throws when the PNG wasn't written, which sends the run to the error
                    // handler.
                    long fileLen = fileInfo.Length;

                    LogScan(mbrScanFilePathProcessImage, mbrTimestampOnPictureTaken + "_Stage3_PostProcessing.png");

                    if (!binarise)
                        Act_ScanUtils.memorySafeScaleAndSave(mbrScanFilePathProcessImage, 2000);

                    stage = 5;

                    // Shows the processed image and relabels the buttons as Discard (red) and Save
                    // (green), which OnButtonPress later matches by text.
                    RunOnUiThread(() =>
                    {
                        displayPreview(mbrScanFilePathProcessImage);

                        if (crop)
                            ShowButton(enmDockedButtonName.Crop);

                        // The binarise toggle needs both a cropped page and the setting enabled.
                        if (crop && showBinariseBtn)
                            ShowButton(enmDockedButtonName.Binarize);

                        ShowBottomDockedButtons();

                        mbrScreenMessage.Visibility = ViewStates.Gone;

                        ApplyButtonTheme(mbrRightButton, TsDrawingEnums.enmButtonColor.Green);
                        (mbrLeftButton as TextView).Text = TsTranslation.translate("Discard", true);
                        (mbrRightButton as TextView).Text = TsTranslation.translate("Save", true);
                        ApplyButtonTheme(mbrLeftButton, TsDrawingEnums.enmButtonColor.Red);

                        mbrProgressBar.Visibility = ViewStates.Gone;
                    });


                    // With the scanning debug module on, timing, choices and device details go
                    // into mbrDebugMap and are stored as EXIF data in the processed file; a
                    // failure here is ignored and doesn't affect the scan.
                    if (TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.NewScanning))
                    {
                        try
                        {
                            setDebugValue("start", debugScanStartTime.Ticks);
                            setDebugValue("Finish", debugScanFinishTime.Ticks);

                            // Seconds from entering SCAN to the last picture callback; a start 2.5
                            // s before the finish gives 2.5.
                            setDebugValue("TimeDiff", (debugScanFinishTime.Subtract(debugScanStartTime)).TotalSeconds);

                            setDebugValue("Binarise", binarise);
                            setDebugValue("Crop", crop);
                            setDebugValue("White", debugPercentWhite);
                            // Seconds from the focus time OnAutoFocus recorded to the picture
                            // callback; with nothing recorded since SCAN began, it is measured
                            // from DateTime.MinValue and comes out huge.
                            setDebugValue("LastFocus", debugScanFinishTime.Subtract(debugLastFocus).TotalSeconds);
                            setDebugValue("LastFocusResult", debugLastFocusResult);
                            setDebugValue("Version", new TsPlatform.PlatformDeviceDetails().DeviceDetailsString());

                            Act_ScanUtils.storeExifData(mbrScanFilePathProcessImage, mbrDebugMap);
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }
                catch (Exception e)
                {
                    TelveTix.TsCommunications.QueueDiagnosticEmail(new TsPlatform.PlatformException(e, string.Format("Error in new Scanner OpenCV block, stage: {0}", stage)));
                    TelveTix.TsLogger.LogGeneralLog(string.Format("Exception - Error processing scan (E1). Last stage reached (see code): {0}. Message = {1} : StackTrace = {2}", stage, e.Message, e.StackTrace));

                    RunOnUiThread(() =>
                    {
                        Toast.MakeText(Android.App.Application.Context, "Error processing scan (E1)", ToastLength.Long).Show();

                        SetViewState(ViewState.SCAN, false);
                        mbrProgressBar.Visibility = ViewStates.Gone;
                    });

                    // This path returned to SCAN, so focusing is restarted with a new loop thread
                    // running alongside any loop already running.
                    startAutoFocusThread();
                }
                catch
                {
                    // Out of memory exception..
                    TelveTix.TsCommunications.QueueDiagnosticEmail(new TsPlatform.PlatformException(new Exception("Possible OOM exception in Act_Scan2"), ""));
                    // Reached only for thrown objects that don't derive from System.Exception,
                    // since the handler above takes every one that does.
                    TsLogger.LogGeneralLog(string.Format("Exception - Error processing scan (E2 OOM), Possible OOM exception in Act_Scan2"));
                    RunOnUiThread(() =>
                    {
                        Toast.MakeText(Android.App.Application.Context, "Error processing scan (E2 OOM).", ToastLength.Long).Show();
                        SetViewState(ViewState.SCAN, false);
                        mbrProgressBar.Visibility = ViewStates.Gone;
                    });

                    startAutoFocusThread();
                }

            }).Start();

            // Runs right after the worker starts, not after it finishes.
            System.GC.Collect();
        }

        /// <summary>
        /// Adds or overwrites the string form of val under key in the static map; a null val throws
        /// NullReferenceException.
        /// </summary>
        public static void setDebugValue(string key, object val)
        {
            if (!mbrDebugMap.ContainsKey(key))
            {
                mbrDebugMap.Add(key, val.ToString());
            }
            else
            {
                mbrDebugMap[key] = val.ToString();
            }
        }

        /// <summary>
        /// Returns the longer of two segment lengths, first argument to third and second to fourth;
        /// processImage passes its corners so these are the page's two side edges.
        /// </summary>
        double calculateHeight(OpenCV.Core.Point TL, OpenCV.Core.Point TR, OpenCV.Core.Point BL, OpenCV.Core.Point BR)
        {
            var heightA = Math.Sqrt(Math.Pow(TL.X - BL.X, 2) + Math.Pow(BL.Y - TL.Y, 2));
            var heightB = Math.Sqrt(Math.Pow(TR.X - BR.X, 2) + Math.Pow(BR.Y - TR.Y, 2));
            return Math.Max(heightA, heightB);
        }

        /// <summary>
        /// Decodes the processed file for display; if that helper throws, falls back to a scaled
        /// decode with 750 by 750 limits. The image is set on the UI thread.
        /// </summary>
        private void displayPreview(string imageFilePath)
        {
            try
            {
                mbrBitmapHolder = Act_ScanUtils.getBitmap(imageFilePath, -1);
            }
            catch
            {
                mbrBitmapHolder = TsPlatform.PlatformImageUtils.ScaledBitmap(new TsPlatform.PlatformFile(imageFilePath), 750, 750, false);
            }

            RunOnUiThread(delegate { mbrScanPreview.SetImageBitmap(mbrBitmapHolder); });
        }

        /// <summary>
        /// Always releases any current camera first, then opens the default camera and registers
        /// this activity for preview frames. If opening fails the user is told, the scanner shuts
        /// down through OnCompleteButtonPress and a diagnostic is queued, leaving mbrCamera null.
        /// </summary>
        void OpenCamera()
        {
            StopCameraPreview();

            if (mbrCamera == null)
            {
                try
                {
                    mbrCamera = Camera.Open();
                    mbrCamera.SetPreviewCallback(this);
                }

                catch (Exception exception)
                {
                    RunOnUiThread(() =>
                    {
                        Toast.MakeText(Android.App.Application.Context, "Failed to connect to camera", ToastLength.Long).Show();
                    });
                    OnCompleteButtonPress();

                    TelveTix.TsCommunications.QueueDiagnosticEmail(new TsPlatform.PlatformException(exception, "Scanner failed to connect to camera"));
                }
            }
        }
        /// <summary>
        /// Does nothing while the scanner is paused. Otherwise it reopens the camera, applies all
        /// parameters with the torch mode, attaches the surface holder and starts the preview; if
        /// reopening or attaching throws, the scanner is shut down.
        /// </summary>
        void StartCameraPreview()
        {
            // If camera lost locus on the foreground activity then dont recouple
            if (!PlatformApplication.ZenvitecScannerIsPaused)
            {
                // We'll get in to a locus here if the the scanner has already been closed
                try
                {
                    OpenCamera();

                    SetCameraParams("torch");

                    if (mbrCamera != null)
                        mbrCamera.SetPreviewDisplay(mbrSurfaceHolder);
                }
                catch
                {
                    PlatformToast plat_toast = new PlatformToast();
                    plat_toast.showToastMessageLong("Camera failed to start please re-open the scanner.");

                    OnCompleteButtonPress();
                }


                int cameraOpenAttempts = 0;
                // Up to three StartPreview attempts 100 ms apart; after the third failure the
                // method returns without a running preview.
                while (cameraOpenAttempts++ < 3)
                {
                    try
                    {
                        mbrCamera.StartPreview();
                    }
                    catch
                    {
                        Thread.Sleep(100);
                        continue;
                    }
                    break;
                }



            }
        }

        /// <summary>
        /// Turns the flash off, detaches the preview display and frame callback, releases the
        /// camera and nulls mbrCamera, then removes this activity from the surface holder's
        /// callbacks. Detaching the frame callback before Release stops further OnPreviewFrame
        /// calls for this camera. Errors are queued as diagnostics and swallowed.
        /// </summary>
        void StopCameraPreview()
        {
            try
            {
                if (mbrCamera != null)
                {

                    // fromStop skips SetCameraParams' first diagnostic report during shutdown.
                    SetCameraParams("off", fromStop: true);

                    if (mbrCamera != null)
                        mbrCamera.SetPreviewDisplay(null);

                    if (mbrCamera != null)
                        mbrCamera.SetPreviewCallback(null);

                    if (mbrCamera != null)
                        mbrCamera.Release();

                    mbrCamera = null;

                    if (mbrSurfaceHolder != null)
                        mbrSurfaceHolder.RemoveCallback(this);
                }
            }
            catch (Exception e) { TelveTix.TsCommunications.QueueDiagnosticEmail(e, "Caught exception in Act_Scan2.StopCameraPreview() "); }
        }

        /// <summary>
        /// Rebuilds and applies the whole parameter set: picture size, preview size, flash, focus
        /// mode, JPEG quality and display orientation. The flash mode is applied only when the
        /// torch choice is on and the mode isn't "off", falling back to off if setting it throws.
        /// Failures are logged or queued as diagnostics rather than thrown, so callers carry on.
        /// </summary>
        void SetCameraParams(string flashMode, string focusMode = null, bool fromStop = false)
        {
            string CamParams = "";

            try
            {
                Camera.Parameters camParams = mbrCamera.GetParameters();

                // Both size setters run on every call; SetPictureSize also recomputes
                // mbrCameraRatio and ScreenHeight, while the preview size is chosen once and
                // cached.
                SetPictureSize(ref camParams);
                SetCameraPreviewSize(ref camParams);

                // Turn on / off the torch as appropriate
                if (mbrTorchToggle && flashMode != "off")
                {
                    //If a Focus Mode fails in some devices, it will continue to use the last successed mode used in the same Activity Life cycle, this will affect and change the colors in some scanned documents.
                    //Additional try catch which will go back to the easiest flashmode will be added as a workaround

                    try
                    {
                        SetFlashMode(flashMode, ref camParams);

                        // While the torch is on the button shows the flash_off image.
                        mbrTorchButton.SetImageResource(Resource.Drawable.scannerbtn_flash_off);
                    }
                    catch (Exception ex)
                    {
                        SetFlashMode("off", ref camParams);
                        mbrTorchButton.SetImageResource(Resource.Drawable.scannerbtn_flash);

                    }
                }
                else
                {
                    SetFlashMode("off", ref camParams);

                    mbrTorchButton.SetImageResource(Resource.Drawable.scannerbtn_flash);
                }

                if (SupportsAutoFocus)
                {
                    // The major number of the release string decides: "8.1.0" gives 8 and
                    // continuous-picture, "7.1.2" gives 7 and auto; a release string that doesn't
                    // start with a number throws into the catch below.
                    if (int.Parse(Build.VERSION.Release.ToString().Split('.')[0]) >= 8)
                    {
                        camParams.FocusMode = "continuous-picture"; // Native camera mode - Autofocus if focus more than 10 cm far
                    }
                    else
                    {
                        camParams.FocusMode = "auto";
                    }
                }
                else
                {
                    // Without the autofocus feature the best listed mode is used; an empty result
                    // leaves the focus mode unchanged.
                    string bestSupportedFocusMode = bestFocusModeSupported();
                    if (!string.IsNullOrWhiteSpace(bestSupportedFocusMode))
                    {
                        camParams.FocusMode = bestSupportedFocusMode;
                    }
                    if (TelveTix.TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.NewScanning))
                    {                        
                        TsLogger.LogGeneralLog("Camera does not support Autofocus. Using Focus mode = " + camParams.FocusMode);
                    }
                }

                // Captures are encoded at the scan quality from the Params extra.
                camParams.JpegQuality = mbrScanQuality; // Using this means image capture will match scanquality setting

                // Turns the preview 90° for the portrait activity.
                SetCameraOrientation(mbrCamera, camParams, 90);

                // The following is added to collect the cam params for debugging purposes
                CamParams = camParams.Flatten();

                // CamParams holds the flattened set, so the diagnostic below can include it if
                // this call throws.
                mbrCamera.SetParameters(camParams);

            }
            catch (Exception e)
            {
                // Empty-parameter failures and failures during shutdown skip this first report.
                if (!fromStop && !e.Message.Contains("getParameters failed (empty parameters)"))
                    TelveTix.TsCommunications.QueueDiagnosticEmail(e, "Caught exception in Act_Scan2.SetCameraParams() ");

                if (mbrCamera != null)
                {
                    TelveTix.TsCommunications.QueueDiagnosticEmail("Exception thrown in setCameraParams. If the exception is 'setParameters failed at System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw'. " +
                        "The likely cause is mbrCamera.SetParameters(camParams); \n" +
                        "Current Camera Params : " + CamParams + " \n" +
                        string.Format("Exception : {0}", e));
                }
                else
                {
                    TelveTix.TsLogger.LogGeneralLog("Camera is null in method : SetCameraParams(string flashMode, string focusMode = null) | Exception Target Site : " + e.TargetSite?.ToString());
                }
            }




        }
        /// <summary>
        /// Prefers auto, then continuous-picture, then fixed; when none is listed it logs the
        /// device's list and returns an empty string.
        /// </summary>
        public string bestFocusModeSupported()
        {
            IList<string> listSupportedFocusModes = supportedFocusModes(mbrCamera);

            // now checking modes that were supported for automatic focus.
            if (listSupportedFocusModes.Contains(Camera.Parameters.FocusModeAuto))
            {
                return Camera.Parameters.FocusModeAuto;
            }
            if (listSupportedFocusModes.Contains(Camera.Parameters.FocusModeContinuousPicture))
            {
                return Camera.Parameters.FocusModeContinuousPicture;
            }
            if (listSupportedFocusModes.Contains(Camera.Parameters.FocusModeFixed))
            {
                return Camera.Parameters.FocusModeFixed;
            }

            TsLogger.LogGeneralLog("Unable to find a Focus Mode in Act_Scan2.bestFocusModeSupported(). Current Modes on this device = " + string.Join(",", (listSupportedFocusModes.ToArray())));
            //if we reach this point we have a bug that needs investigating - we need Auto on the scanner
            return "";

        }
        /// <summary>
        /// From API 8 finds setDisplayOrientation by reflection and invokes it with angle, ignoring
        /// failures and leaving parameters untouched. Below API 8 it writes orientation and
        /// rotation keys into parameters instead, which SetCameraParams applies afterwards.
        /// </summary>
        protected void SetCameraOrientation(Android.Hardware.Camera camera, Android.Hardware.Camera.Parameters parameters, int angle)
        {

            if ((int)Build.VERSION.SdkInt >= 8)
            {
                try
                {
                    Java.Lang.Reflect.Method method = camera.Class.GetMethods().Where(m => m.Name == "setDisplayOrientation").First();
                    try
                    {
                        method.Accessible = true;
                        method.Invoke(camera, angle);
                    }
                    catch { } // Ignore security violation exceptions
                }
                catch { } // Ignore if method is not available
            }
            else
            {

                if (Resources.Configuration.Orientation == Android.Content.Res.Orientation.Portrait)
                {
                    parameters.Set("orientation", "portrait");
                    parameters.Set("rotation", angle);
                }

                if (Resources.Configuration.Orientation == Android.Content.Res.Orientation.Landscape)
                {
                    parameters.Set("orientation", "landscape");
                    parameters.Set("rotation", angle);
                }
            }
        }
    

        /// <summary>
        /// Chooses the preview size once. A candidate must have exactly the picture ratio
        /// mbrCameraRatio and lie within 0.12 of the ScreenHeight/ScreenWidth ratio; among those
        /// the height nearest ScreenHeight wins, a later size winning ties. If none passes, the
        /// margin test is dropped. Example: ratio 4000/3000 and ScreenHeight 1440, sizes 1440×1080
        /// and 1280×960 differ by 360 and 480, so 1440×1080 is used.
        /// </summary>
        void SetCameraPreviewSize(ref Camera.Parameters camParams)
        {
            // Being static, the choice survives activity recreation and is not recomputed.
            if (mbrPreviewSize == null)
            {
                Display display = WindowManager.DefaultDisplay;
                IList<Camera.Size> localSizes = camParams.SupportedPreviewSizes;
                float margin = 0.12f;   // <--- this has to be massive because we're cropping out a huge chunk of the preview using our portrait viewport
                float minimumDelta = float.MaxValue;
                float displayAspectRatio = ((float)ScreenHeight / ScreenWidth);

                foreach (Camera.Size size in localSizes)
                {
                    float cameraAspectRatio = ((float)size.Width) / size.Height;

                    if (Math.Abs(cameraAspectRatio - displayAspectRatio) > margin) continue;

                    if (cameraAspectRatio != mbrCameraRatio) continue;  // ensure all supported preview sizes have the same camera ratio

                    if (Math.Abs(size.Height - ScreenHeight) > minimumDelta) continue;

                    mbrPreviewSize = size;
                    minimumDelta = Math.Abs(size.Height - ScreenHeight);
                }

                if (mbrPreviewSize == null)
                {
                    minimumDelta = float.MaxValue;

                    foreach (Camera.Size size in localSizes)
                    {
                        float cameraAspectRatio = ((float)size.Width) / size.Height;

                        if (cameraAspectRatio != mbrCameraRatio) continue;

                        if (Math.Abs(size.Height - ScreenHeight) > minimumDelta) continue;

                        mbrPreviewSize = size;
                        minimumDelta = Math.Abs(size.Height - ScreenHeight);
                    }
                }
            }

            // Throws NullReferenceException when no size had exactly the picture ratio;
            // SetCameraParams catches it and reports it.
            camParams.SetPreviewSize(mbrPreviewSize.Width, mbrPreviewSize.Height);
        }

        /// <summary>
        /// Picks the supported picture size with the largest height, the first one on a tie, and
        /// sets it; its width/height ratio becomes mbrCameraRatio and ScreenHeight becomes
        /// ScreenWidth times that ratio. Example: 4000×3000 gives 1.333, so a 1080-px-wide screen
        /// gets ScreenHeight 1440.
        /// </summary>
        void SetPictureSize(ref Camera.Parameters camParams)
        {
            Display display = WindowManager.DefaultDisplay;
            IList<Camera.Size> localSizes = camParams.SupportedPictureSizes;
            Camera.Size maximum = null;

            foreach (Camera.Size size in localSizes)
            {
                if (maximum == null)
                    maximum = size;
                else
                {
                    if (size != null && size.Height > maximum.Height) maximum = size;
                }
            }

            mbrCameraRatio = ((float)maximum.Width / maximum.Height);
            ScreenHeight = (int)(ScreenWidth * mbrCameraRatio);
            camParams.SetPictureSize(maximum.Width, maximum.Height);
        }

        /// <summary>
        /// Acts only when the platform reports a flash as the string "true". It switches focus to
        /// auto when supported, which SetCameraParams overwrites afterwards with its own focus
        /// choice, and sets the flash mode only when the device lists it; an unlisted mode leaves
        /// the flash unchanged.
        /// </summary>
        void SetFlashMode(string flashMode, ref Camera.Parameters cameraParams)
        {
            if (TsPlatform.PlatformCamera.hasFlash().ToLower() == "true")
            {
                IList<string> focusModes = cameraParams.SupportedFocusModes;
                IList<string> flashModes = cameraParams.SupportedFlashModes;

                if (focusModes.Contains(Camera.Parameters.FocusModeAuto))
                    cameraParams.FocusMode = Camera.Parameters.FocusModeAuto;

                if (flashModes != null && flashModes.Contains(flashMode))
                    cameraParams.FlashMode = flashMode;
            }

        }

        // Button Handlers
        void OnButtonPress(Button btn)
        {
            // Both main buttons share this handler, and the action comes from the label compared
            // with the translated Finish, Scan, Discard and Save, so the labels set by
            // SetViewState and processImage define what a press does. Every action except Finish
            // also refreshes the document count, logs the press and clears mbrPreviousRect on a
            // background thread.
            string buttonText = (btn as TextView).Text;

            // Handle complete and scan buttons
            if ((btn as TextView).Text == TsTranslation.translate("Finish", true))
                OnCompleteButtonPress();
            else
            {
                if ((btn as TextView).Text == TsTranslation.translate("Scan", true))
                    OnScanButtonPress();
                else if ((btn as TextView).Text == TsTranslation.translate("Discard", true))
                    OnDiscardButtonPress();
                else if ((btn as TextView).Text == TsTranslation.translate("Save", true))
                    OnSaveButtonPress();

                new Thread(() =>
                {
                    // Update scanned document count
                    updateScanDocumentsCount();

                    // Log btn press for fonder usage monitoring
                    TelveTix.TsLogger.LogButtonPress(new TelveTix.TsButton((btn as TextView).Text + "(Act_Scan)", 0, 0, 0, 0, TelveTix.TsDrawingEnums.enmButtonColor.Green, (btn as TextView).Text + "(Act_Scan)", TelveTix.TsDrawingEnums.enmSymbol.None, true));

                    // Reset...
                    mbrPreviousRect = null;
                }).Start();
            }

            // The click sound plays for every press, Finish included.
            new TsPlatform.PlatformSound().PlayClick();
        }

        /// <summary>
        /// Hides the buttons and, when no capture is running, starts a worker that triggers a fresh
        /// focus and posts the capture to the UI thread: black placeholder shown, top row hidden,
        /// flash set on for devices without torch mode, movement peak reset, then TakePicture.
        /// </summary>
        private void OnScanButtonPress()
        {
            HideBottomDockedButtons();
            if (!mbrScanInProgress)
            {
                // This pause blocks the UI thread for 100 ms.
                Thread.Sleep(100); // This delay allows the auto focus to lock on to the paperwork
                new Thread(() =>
                {
                    mbrScanInProgress = true;

                    // Start new auto focus before taking a picture
                    startAutoFocus();

                    RunOnUiThread(() =>
                    {
                        try
                        {
                            // Switch to the black bitmap camera preview is obscured when taking a picture
                            mbrOverlayDrawingView.Visibility = ViewStates.Invisible;
                            mbrScanPreview.SetImageBitmap(mbrBlackBitmap);
                            mbrScanPreview.Visibility = ViewStates.Visible;

                            // Reset click timer to smooth out 2 clicks
                            mbrScanButtonClickTimestamp = DateTime.Now;

                            HideTopDockedButtons();

                            // Take picture
                            if (!SupportsTorchMode())
                            {
                                // Devices without a torch mode get the flash mode "on" for the
                                // capture instead.
                                SetCameraParams("on");
                            }

                            // Reset right before the capture, so OnPictureTaken judges only
                            // movement from here on.
                            mbrMaxMovement = 0.0f;
                            // No shutter callback is passed; both the raw and the JPEG callback go
                            // to OnPictureTaken.
                            mbrCamera.TakePicture(null, this, this);
                        }
                        catch (Exception e)
                        {
                            TelveTix.TsCommunications.QueueDiagnosticEmail(new TsPlatform.PlatformException(e));
                        }
                    });

                    // Cleared as soon as the UI work is posted, not when the picture arrives.
                    mbrScanInProgress = false;
                }).Start();
            }
        }

        /// <summary>
        /// Only a positive answer is cached; false or a failure is queried again next time.
        /// </summary>
        private bool cacheSupportsTorchMode = false;
        /// <summary>
        /// True when the camera lists more than one flash mode, such as off and torch, without
        /// checking for torch by name; false when parameters can't be read, including with no
        /// camera.
        /// </summary>
        bool SupportsTorchMode()
        {
            try
            {
                if (cacheSupportsTorchMode)
                    return true;

                Camera.Parameters cameraParameters = mbrCamera.GetParameters();
                IList<string> supportedFlashModes = cameraParameters.SupportedFlashModes;
                return (cacheSupportsTorchMode = supportedFlashModes != null && supportedFlashModes.Count > 1);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Shuts the scanner down: clearing the showing flag ends the autofocus loops, the wake
        /// lock and camera are released, the screen-saver timer stops, the unsaved processed file
        /// is deleted and the activity finishes. Failures of the release and delete steps are
        /// swallowed so the remaining steps still run.
        /// </summary>
        void OnCompleteButtonPress()
        {
            PlatformApplication.ZenvitecScannerShowing = false;

            try
            {
                try
                {
                    mbrWakeLock?.Release();
                }
                catch { }
                StopCameraPreview();
            }
            catch (Exception e) { }

            mbrDelayScreenSaverTimer?.Stop();

            try
            {
                if (System.IO.File.Exists(mbrScanFilePathProcessImage))
                    System.IO.File.Delete(mbrScanFilePathProcessImage);
            }

            catch { }

            Finish();
        }

        /// <summary>
        /// Replaces the raw capture with the processed image under the raw path's .jpg name, then
        /// returns to SCAN and restarts focusing. A zero-length processed file counts as a failed
        /// save: both files are deleted and the user is asked to retry; a missing processed file
        /// throws from Length.
        /// </summary>
        void OnSaveButtonPress()
        {
            RunOnUiThread(() => { mbrMagicButton.Visibility = mbrCropButton.Visibility = ViewStates.Gone; });

            if (System.IO.File.Exists(mbrScanFilePath))
                System.IO.File.Delete(mbrScanFilePath);

            if (new FileInfo(mbrScanFilePathProcessImage).Length > 0)
            {
                File.Move(mbrScanFilePathProcessImage, mbrScanFilePath);
            }
            else
            {
                // Log -  if this is reached we have an issue where the scanner retains the status as COMPLETE but the file size 0... which means we dont have a document saved to history.
                PlatformToast plat_toast = new PlatformToast();
                plat_toast.showToastMessageLong("Scan failed to Save. Please try again");
                TsLogger.LogGeneralLog("Crikey!! Scan file Size 0. Toast Message shown to driver (Scan failed to Save. Please try again). File not saved and deleted at : " + mbrScanFilePathProcessImage);

                // Cleanup
                // delete file at original location (applicable when files location is different that the location stipulated in backup settings. E.g.: Dir_Net_Loads_2_5_4_1)

                if (System.IO.File.Exists(mbrScanFilePath))
                    System.IO.File.Delete(mbrScanFilePath);

                if (System.IO.File.Exists(mbrScanFilePathProcessImage))
                    System.IO.File.Delete(mbrScanFilePathProcessImage);
            }

            mbrRect = null;
            // The state is CROP_ACCEPTANCE here, so this SCAN request goes through and reopens the
            // preview.
            this.SetViewState(ViewState.SCAN);
            mbrScanPreview.SetImageBitmap(null);

            // Issues a focus request right after the preview restarts.
            startAutoFocus(); // Restart the autofocus loop post scan so we can scan again
        }

        /// <summary>
        /// Shows the wait message in MESSAGE state, deletes the raw and processed files on a worker
        /// thread, then clears the corners and preview image and returns to SCAN on the UI thread.
        /// It also starts another autofocus loop.
        /// </summary>
        void OnDiscardButtonPress()
        {
            RunOnUiThread(() => { mbrMagicButton.Visibility = mbrCropButton.Visibility = ViewStates.Gone; });
            SetViewState(ViewState.MESSAGE);
            HideBottomDockedButtons();

            mbrScreenMessage.Text = TsTranslation.translate("Please wait...", true);

            if (TelveTix.TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.NewScanning))
            {
                TsLogger.LogGeneralLog("Please Wait in OnDiscardButtonPress()");
            }


            // This should be in a thread - as scans get very large and takes a few seconds to delete
            new Thread(delegate ()
            {
                // Delete temp processed files
                if (System.IO.File.Exists(mbrScanFilePath))
                    System.IO.File.Delete(mbrScanFilePath);

                if (System.IO.File.Exists(mbrScanFilePathProcessImage))
                    System.IO.File.Delete(mbrScanFilePathProcessImage);

                RunOnUiThread(() =>
                {
                    mbrRect = null;
                    mbrScanPreview.SetImageBitmap(null);
                    this.SetViewState(ViewState.SCAN);
                });
            }).Start();

            startAutoFocusThread();
        }

        /// <summary>
        /// Marks a focus attempt as pending, cancels any attempt in progress and asks the camera to
        /// focus with this activity as callback. If the request throws the flag is cleared so the
        /// loop can try again; a failed cancel is ignored.
        /// </summary>
        void startAutoFocus()
        {
            mbrAutoFocusInProgress = true;

            // Cancel auto focus
            try { if (mbrCamera != null) mbrCamera.CancelAutoFocus(); }
            catch { }

            // Restart auto focus
            try { if (mbrCamera != null) mbrCamera.AutoFocus(this); }
            catch (Exception e)
            {
                mbrAutoFocusInProgress = false;
            }
        }

        /// <summary>
        /// Starts a background loop that, every 3 seconds while the scanner is showing, requests
        /// focus when none is pending and the state is SCAN; on devices without torch mode it
        /// focuses only while the torch choice is off. Each call starts its own loop, and all of
        /// them end when the showing flag is cleared.
        /// </summary>
        void startAutoFocusThread()
        {
            // Autofocus not required on custom focus devices
            if (!SupportsAutoFocus)
            {
                Android.Util.Log.Debug(LTAGM, "AutoFocus not Supported - StartAutoFocusThread()()");
                return;
            }

            new Thread(() =>
            {
                // Background Thread is required because AutoFocus method takes up to 3.5 seconds to execute.
                // - Constant autofocus required to get the card in focus because the native camera is setup to focus to infinity (i.e. too close up nothing will come into focus),
                // - because macro focus is not a user-selectable focus mode using the device autofocus hardware (i.e. native camera)

                while (TsPlatform.PlatformApplication.ZenvitecScannerShowing)
                {
                    if (!mbrAutoFocusInProgress && mbrCurrentViewState == ViewState.SCAN)
                    {
                        // Its pointless to run autoFocus of Torch is Off on devices that dont support it.
                        if (SupportsTorchMode() || !mbrTorchToggle)
                        {
                            try
                            {
                                startAutoFocus();
                            }
                            catch { }
                        }
                    }

                    // The pending flag, not this pause, stops overlapping requests; a slow focus
                    // simply makes the loop skip cycles.
                    Thread.Sleep(3000);
                }
            }).Start();


        }

        /// <summary>
        /// These show/hide helpers post to the UI thread, so worker threads can call them.
        /// </summary>
        void ShowTopDockedButtons()
        {
            RunOnUiThread(() => { mbrTopDockedLayout.Visibility = ViewStates.Visible; });
        }
        void HideTopDockedButtons()
        {
            RunOnUiThread(() => { mbrTopDockedLayout.Visibility = ViewStates.Gone; });
        }

        /// <summary>
        /// Reveals one toggle button on the UI thread; returns false only for a name with no case.
        /// </summary>
        bool ShowButton(enmDockedButtonName buttonName)
        {
            switch (buttonName)
            {
                case enmDockedButtonName.Crop:
                    RunOnUiThread(delegate { mbrCropButton.Visibility = ViewStates.Visible; });
                    return true;
                case enmDockedButtonName.Binarize:
                    RunOnUiThread(delegate { mbrMagicButton.Visibility = ViewStates.Visible; });
                    return true;
                default:
                    return false;
            }
        }
        void ShowBottomDockedButtons()
        {
            RunOnUiThread(delegate { mbrBottomDockedButtonsLayout.Visibility = ViewStates.Visible; });
        }

        void HideBottomDockedButtons()
        {
            RunOnUiThread(delegate { mbrBottomDockedButtonsLayout.Visibility = ViewStates.Gone; });
        }

        void ApplyButtonTheme(Button btn, TsDrawingEnums.enmButtonColor colour)
        {
            brgButton.ApplyButtonTheme(btn, colour);
        }

        /// <summary>
        /// Copies the scanned-document count into the browse label on the UI thread; it is also
        /// called from worker threads, and errors are queued as diagnostics.
        /// </summary>
        void updateScanDocumentsCount()
        {
            try
            {
                TextView tv = (TextView)this.FindViewById(Resource.Id.scanner2_btn_browse_innertext);

                if (tv != null)
                {
                    RunOnUiThread(() =>
                    {
                        tv.Text = TelveTix.frmScanner.OpenScanningScreen.scannedDocumentsCount.ToString();
                    });
                }
            }
            catch (Exception e)
            {
                TelveTix.TsCommunications.QueueDiagnosticEmail(e, "Exception in updateScanDocumentsCount()");
            }
        }

        /// <summary>
        /// Back closes the scanner only when the top row is visible or the left button shows
        /// Finish, and not when lockdown makes this app the home screen; otherwise the press is
        /// consumed, as the base handler is never called.
        /// </summary>
        public override void OnBackPressed()
        {
            bool isFinishView = (mbrLeftButton as TextView).Text == TsTranslation.translate("Finish", false)
            && mbrLeftButton.Visibility == ViewStates.Visible;

            if ((mbrTopDockedLayout.Visibility == ViewStates.Visible
                || (isFinishView == true))
                && !TsPlatform.PlatformDeviceDetails.LockdownIsHomeScreen())
            {
                OnCompleteButtonPress();

                // Log btn press for fonder usage monitoring
                TelveTix.TsLogger.LogButtonPress(new TelveTix.TsButton("Physical back button", 0, 0, 0, 0, TelveTix.TsDrawingEnums.enmButtonColor.Gray, "Physical back button", TelveTix.TsDrawingEnums.enmSymbol.None, true));
            }
        }

        // Copies a stage of the scan into the debug scans folder when the debug scans module is enabled
        private bool LogScan(string sourceFilePath, string destinationFilename)
        {
            // Copies a stage file into a per-scan folder under the debug scans logs directory. The
            // module check runs until it first returns false, after which the cached flag skips
            // copying for the rest of this instance. Returns true only when the source existed and
            // the copy ran.
            try
            {
                if (mbrCachedDebugScanIsEnabled)
                {
                    if (!TelveTix.TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.DebugScans))
                    {
                        Android.Util.Log.Debug(LTAGS, "Debug Module not Enable");
                        mbrCachedDebugScanIsEnabled = false;
                        return false;
                    }

                    Android.Util.Log.Debug(LTAGS, "Incomming Params. Source = " + sourceFilePath + " | Destination Filename = " + destinationFilename);

                    // Each scan gets its own folder, named after the timestamp prefix of the file name
                    string scanFolderName = destinationFilename.Substring(0, destinationFilename.IndexOf('_'));

                    // The folder name is the text before the first '_', so
                    // "6381_Stage1_rawImage.jpg" goes into folder "6381"; a name without '_' makes
                    // Substring throw, which the catch turns into false.
                    PlatformDirectory debugScansDirectory = new PlatformDirectory("\\Storage Card\\Logs\\Debug Scans\\", TelveTix.TsDirectory.DirectoryFlag.NONE, false);
                    Android.Util.Log.Debug(LTAGS, "Debug Scans Dir = " + debugScansDirectory.FullName);
                    debugScansDirectory.CreateIfNotExists();

                    debugScansDirectory = new PlatformDirectory("\\Storage Card\\Logs\\Debug Scans\\" + scanFolderName + "\\", TelveTix.TsDirectory.DirectoryFlag.NONE, false);
                    debugScansDirectory.CreateIfNotExists();

                    PlatformFile sourceFile = new PlatformFile(sourceFilePath, false);
                    Android.Util.Log.Debug(LTAGS, "Source file = " + sourceFile.GetFullPathName());

                    PlatformFile destinationFile = new PlatformFile(debugScansDirectory.FullName + "\\" + destinationFilename, false);
                    Android.Util.Log.Debug(LTAGS, "Destination filepath = " + destinationFile.GetFullPathName());

                    if (sourceFile.Exists())
                    {
                        sourceFile.Copy(destinationFile.GetFullPathName());
                        Android.Util.Log.Debug(LTAGS, string.Format("Copy Complete. New file exists = {0}", destinationFile.Exists()));
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                Android.Util.Log.Debug(LTAGS, string.Format("Exception Occured in LogScan() = {0}", e));
                TsLogger.LogGeneralLog(string.Format("Exception Logging Scan in LogScan(). Exception = {0}", e));
                return false;
            }

            return false;
        }

        /// <summary>
        /// SetViewState acts on SCAN, CROP_ACCEPTANCE and MESSAGE; NOT_SET and BINARIZE_ACCEPTANCE
        /// only change the stored state.
        /// </summary>
        public enum ViewState
        {
            NOT_SET,
            SCAN,
            CROP_ACCEPTANCE,
            BINARIZE_ACCEPTANCE,
            MESSAGE
        };

        // OpenCV method - called on UI thread
        static OpenCV.Core.Point[] mbrRect = null;  // This was a List of system point in the last version..
        /// <summary>
        /// Set by OnDraw to the corners it just drew and cleared after every non-Finish button
        /// press.
        /// </summary>
        static OpenCV.Core.Point[] mbrPreviousRect = null;

        /// <summary>
        /// Chosen once by SetCameraPreviewSize; OnPreviewFrame uses it to read frames and
        /// DrawingView to scale corners, so it must be set before frames arrive.
        /// </summary>
        static Camera.Size mbrPreviewSize = null;
        Bitmap mbrBitmapHolder;
        /// <summary>
        /// Tick count of the current capture; names the raw file and prefixes the debug copies.
        /// </summary>
        public static string mbrTimestampOnPictureTaken = "";

        /// <summary>
        /// True while a preview-frame worker runs; OnCreate resets it because the field is static.
        /// </summary>
        static bool threadRunning = false;

        // Debug CRS - Reporting
        static Dictionary<String, String> mbrDebugMap = new Dictionary<string, string>();
        /// <summary>
        /// Time SCAN was entered and time of the last picture callback, both reported by
        /// processImage.
        /// </summary>
        static DateTime debugScanStartTime = DateTime.MinValue;
        static DateTime debugScanFinishTime = DateTime.MinValue;

        /// <summary>
        /// Time and result of the focus attempt OnAutoFocus last recorded.
        /// </summary>
        static DateTime debugLastFocus = DateTime.MinValue;
        static bool debugLastFocusResult = false;

        /// <summary>
        /// Transparent view over the preview that draws the detected outline. flagReDraw
        /// invalidates it after each detection; OnDraw reads the static mbrRect, stores the
        /// unscaled corners in RawXYRectValues for HasBoxMoved, converts the points to view pixels
        /// in place and strokes them. All the geometry it reads lives in static fields of
        /// Act_Scan2.
        /// </summary>
        public class DrawingView : View
        {
            private Context context;
            private Paint circlePaint;
            private SurfaceView mSurfaceViewRef;
            /// <summary>
            /// Set by flagReDraw; OnDraw strokes the outline only while it is true and then clears
            /// it, so a repaint not requested by flagReDraw draws no outline.
            /// </summary>
            private bool reDraw = true;

            /// <summary>
            /// Prepares a mostly opaque yellow stroke of width mbrGuideWidth with mitred corners,
            /// on a transparent background so the preview shows through.
            /// </summary>
            public DrawingView(Context c, ref SurfaceView sv)
                : base(c)
            {
                context = c;
                mSurfaceViewRef = sv;
                try
                {
                    circlePaint = new Paint();
                    circlePaint.AntiAlias = true;
                    circlePaint.Color = Color.Argb(200, 235, 230, 20); //Color.Yellow;
                    circlePaint.SetStyle(Paint.Style.Stroke);
                    circlePaint.StrokeJoin = Paint.Join.Miter;
                    // mbrGuideWidth has to be set before this runs; OnCreate sets it before
                    // creating the view.
                    circlePaint.StrokeWidth = mbrGuideWidth;
                    SetBackgroundColor(Color.Transparent);

                }
                catch { }
            }

            /// <summary>
            /// Passes size changes to the base class without further handling.
            /// </summary>
            protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
            {
                base.OnSizeChanged(w, h, oldw, oldh);
            }

            /// <summary>
            /// Last drawn corners in frame pixels, order TL, BL, BR, TR; DetectPoints compares new
            /// corners with them and returns these unchanged when nothing moved.
            /// </summary>
            public static OpenCV.Core.Point[] RawXYRectValues = new OpenCV.Core.Point[4];
            /// <summary>
            /// Last drawn corners in view pixels; flagReDraw invalidates their bounding box.
            /// </summary>
            static OpenCV.Core.Point LastTL = null;
            static OpenCV.Core.Point LastTR = null;
            static OpenCV.Core.Point LastBL = null;
            static OpenCV.Core.Point LastBR = null;

            /// <summary>
            /// Draws nothing when mbrRect is null or its first corner is null. Otherwise, when a
            /// redraw was requested, it stores clones of the corners, converts each corner in place
            /// to view pixels and strokes the closed outline.
            /// </summary>
            protected override void OnDraw(Canvas canvas)
            {
                base.OnDraw(canvas);
                
                if (mbrRect != null)
                {


                    // Frames are rotated to portrait, so frame Y spans the preview width and frame
                    // X the preview height: with a 1280×960 preview, ScreenHeight 1440 and
                    // SurfaceViewWidth 1080 both factors are 1.125.
                    float screenRatio = (float)Act_Scan2.ScreenHeight / (float)mbrPreviewSize.Width;
                    float heightRatio = (float)Act_Scan2.SurfaceViewWidth / (float)mbrPreviewSize.Height;


                    // XScaler multiplies Y coordinates and YScaler multiplies X coordinates below.
                    float XScaler = screenRatio;
                    float YScaler = heightRatio;

                    // Capture visual boundaries, scale points to match and position offsets
                    OpenCV.Core.Point TL = mbrRect[0];
                    OpenCV.Core.Point BL = mbrRect[1];
                    OpenCV.Core.Point BR = mbrRect[2];
                    OpenCV.Core.Point TR = mbrRect[3];

                    if (reDraw == true && TL != null)
                    {
                        // Clones are stored before the in-place scaling, so RawXYRectValues stays
                        // in frame pixels while the Point objects in mbrRect become view pixels.
                        RawXYRectValues[0] = TL.Clone();
                        RawXYRectValues[1] = BL.Clone();
                        RawXYRectValues[2] = BR.Clone();
                        RawXYRectValues[3] = TR.Clone();

                        // Scale the points to the surface view and offset them to keep the points in the centre of the scanner guide
                        TL.X = TL.X * YScaler;
                        // Example: frame point (256, 512) with both factors 1.125 and YCoord 268
                        // becomes (288, 844).
                        TL.Y = TL.Y * XScaler + Act_Scan2.YCoord;

                        TR.X = TR.X * YScaler;
                        TR.Y = TR.Y * XScaler + Act_Scan2.YCoord;

                        

                        BR.X = BR.X * YScaler;
                        BR.Y = BR.Y * XScaler + Act_Scan2.YCoord;
                        
                        BL.X = BL.X * YScaler;
                        BL.Y = BL.Y * XScaler + Act_Scan2.YCoord;
                        
                        


                        //Draws a Quadrilateral by making 4 lines using the 4 point combination
                        //                           ____ 
                        // For example rectangle is |____|
                        reDraw = false;

                        Android.Graphics.Path drawPath = new Android.Graphics.Path();
                        // The path starts half a guide width left of TL, clamped at 0, and closes
                        // back at TL itself.
                        drawPath.MoveTo((float)Math.Max(0, TL.X - mbrGuideWidth/2), (float)TL.Y);
                        drawPath.LineTo((float)TR.X, (float)TR.Y);
                        drawPath.LineTo((float)BR.X, (float)BR.Y);
                        drawPath.LineTo((float)BL.X, (float)BL.Y);
                        drawPath.LineTo((float)TL.X, (float)TL.Y);
                        canvas.DrawPath(drawPath, circlePaint);
                        // Records the corners just drawn.
                        mbrPreviousRect = mbrRect;
                    }
                    else
                    {
                        // With no redraw requested nothing is stroked on this pass; any exception
                        // from Restore is ignored.
                        try { canvas.Restore(); }
                        catch (Exception e) { }
                    }

                    
                    // Keeps the view-pixel corners for flagReDraw's invalidation box.
                    if (mbrRect[0] != null && TL != null)
                    {
                      
                        try
                        {
                            LastTL = TL.Clone();
                            LastTR = TR.Clone();
                            LastBL = BL.Clone();
                            LastBR = BR.Clone();
                        }
                        catch { }
                    }
                }
            }

            /// <summary>
            /// Requests a repaint after a detection. With nothing drawn yet or no corners it clears
            /// the request and invalidates the whole view, so the next OnDraw strokes nothing;
            /// otherwise it requests an outline and invalidates the last outline's bounding box
            /// widened by one guide width. Example: corners spanning x 288–1000 and y 844–1700 with
            /// a 21-px guide invalidate (267, 823, 1021, 1721).
            /// </summary>
            public void flagReDraw()
            {
                if (LastTL == null || mbrRect == null)
                {
                    reDraw = false;
                    Invalidate();
                }
                else
                {
                    reDraw = true;
                    Invalidate((int)Math.Min(LastTL.X,LastBL.X) -(int)mbrGuideWidth, (int)Math.Min(LastTL.Y, LastTR.Y) - (int)mbrGuideWidth, (int)Math.Max(LastTR.X, LastBR.X) + (int)mbrGuideWidth, (int)Math.Max(LastBR.Y, LastBL.Y) + (int)mbrGuideWidth);
                }
            }

        }
    }
}
