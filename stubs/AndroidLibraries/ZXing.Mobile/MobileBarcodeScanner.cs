// Stands in for ZXing.Net.Mobile (Android): the scanner activity decodes camera preview frames with ZXing.Net.
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Camera = Android.Hardware.Camera;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanner
    {
        readonly Context context;
        public MobileBarcodeScanner(Context context) { this.context = context; }

        /// <summary>Opens the scanner screen and waits for a decoded barcode; null when the scan is cancelled.</summary>
        public Task<Result> Scan() => Task.Factory.StartNew(() =>
        {
            var done = new ManualResetEvent(false);
            Result scanResult = null;
            ZxingActivity.CanceledHandler = () => done.Set();
            ZxingActivity.ScanCompletedHandler = result => { scanResult = result; done.Set(); };
            context.StartActivity(new Intent(context, typeof(ZxingActivity)).AddFlags(ActivityFlags.NewTask));
            done.WaitOne();
            return scanResult;
        }, TaskCreationOptions.LongRunning);
    }

    /// <summary>The full-screen scanner: camera preview frames (NV21) go through ZXing.Net until one decodes.</summary>
    [Activity(Label = "Scanner")]
    public class ZxingActivity : Activity, Camera.IPreviewCallback
    {
        internal static System.Action CanceledHandler;
        internal static System.Action<Result> ScanCompletedHandler;
        readonly BarcodeReaderGeneric reader = new BarcodeReaderGeneric();
        Camera camera;
        bool finished;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(new TextView(this) { Text = "Place a barcode inside the viewfinder rectangle to scan it." });
        }

        protected override void OnResume()
        {
            base.OnResume();
            camera = Camera.Open();
            var parameters = camera.GetParameters();
            var size = parameters.SupportedPreviewSizes.FirstOrDefault(s => s.Width >= 640 && s.Width <= 1000 && s.Height >= 360 && s.Height <= 1000);
            if (size != null) parameters.SetPreviewSize(size.Width, size.Height);
            camera.SetParameters(parameters);
            camera.SetPreviewCallback(this);
            camera.StartPreview();
        }

        protected override void OnPause()
        {
            base.OnPause();
            if (camera == null) return;
            camera.SetPreviewCallback(null);
            camera.StopPreview();
            camera.Release();
            camera = null;
        }

        public void OnPreviewFrame(byte[] data, Camera cam)
        {
            if (finished || data == null) return;
            var size = cam.GetParameters().PreviewSize;
            var result = reader.Decode(new PlanarYUVLuminanceSource(data, size.Width, size.Height, 0, 0, size.Width, size.Height, false));
            if (result == null) return;
            finished = true;
            ScanCompletedHandler?.Invoke(result);
            Finish();
        }

        public override void OnBackPressed()
        {
            finished = true;
            CanceledHandler?.Invoke();
            base.OnBackPressed();
        }
    }
}
