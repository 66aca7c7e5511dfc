using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using com.QuadaBex;
using com.QuadaBex.Activities;
using Xunit;

namespace QuadaBex.Tests
{
    /// <summary>The document scanner (Act_Scan2) as a driver uses it: the camera sees a drawn picture, Scan takes it and the app finds
    /// the page (DetectPoints) and crops it upright (perspective warp), the magic button binarises it; the preview shows each result.
    /// Upright, as the app keeps it after turning the camera's landscape frame, the picture is 1944x2592, dark; the page a light
    /// 1120x1580 rectangle turned 5 degrees about the centre, with dark lines of "text".</summary>
    [Collection("Device")]
    public class ScannerPipelineTests : IDisposable
    {
        const int W = 1944, H = 2592;
        const double Cx = W / 2.0, Cy = H / 2.0, Hw = 560, Hh = 790;
        static readonly double Cos = Math.Cos(5 * Math.PI / 180), Sin = Math.Sin(5 * Math.PI / 180);

        static int Grey(int x, int y, bool page)
        {
            double dx = x - Cx, dy = y - Cy, u = dx * Cos + dy * Sin, v = -dx * Sin + dy * Cos;
            if (!page || Math.Abs(u) > Hw || Math.Abs(v) > Hh) return 30;
            return Math.Abs(u) < Hw - 100 && Math.Abs(v) < Hh - 100 && (v + Hh) % 40 < 8 ? 40 : 230;
        }

        static (double X, double Y) Corner(double u, double v) => (Cx + u * Cos - v * Sin, Cy + u * Sin + v * Cos);

        Act_Scan2 scan;

        /// <summary>Leaves the scanner as the driver does (its exit button), so the next test opens a fresh one.</summary>
        public void Dispose() { if (scan != null && DeviceHost.Tap(scan.FindViewById(Resource.Id.scanner2_btn_exit))) Until(() => !DeviceHost.Activities.Contains(scan)); }

        /// <summary>Opens the scanner as frmScanner and PlatformApplication.LaunchZenvitecScanner do, the camera seeing the picture (with or without the page).</summary>
        void Open(bool page)
        {
            var pixels = new int[W * H]; // the camera's frame is landscape: its pixel (x, y) is upright pixel (W - 1 - y, x)
            for (int y = 0; y < W; y++) for (int x = 0; x < H; x++) pixels[y * H + x] = unchecked((int)0xFF000000) | Grey(W - 1 - y, x, page) * 0x010101;
            var lens = Bitmap.CreateBitmap(H, W, Bitmap.Config.Argb8888);
            lens.SetPixels(pixels, 0, H, 0, 0, H, W);
            using (var file = File.Create(DeviceHost.CameraImage = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".png")))
                lens.Compress(Bitmap.CompressFormat.Png, 100, file);
            TelveTix.TsStateSettings.NewScannerParams = "2~25~1100~1"; // scanner 2; binarising offered
            new TelveTix.frmScanner(null, TelveTix.frmOnSite.ScannedDocumentsPath, "Scan"); // the form that opens the scanner
            string dir = new TsPlatform.PlatformDirectory(TelveTix.frmOnSite.ScannedDocumentsPath, TelveTix.TsDirectory.DirectoryFlag.NONE, false).Directory();
            Looper.PrepareMainLooper();
            DeviceHost.StartActivity(DeviceHost.Application, new Intent(DeviceHost.Application, typeof(Act_Scan2))
                .PutExtra("ScanDirectory", dir).PutExtra("FileName", "Scan").PutExtra("Params", "2000:90"), -1);
            Until(() => DeviceHost.CurrentActivity is Act_Scan2);
            scan = (Act_Scan2)DeviceHost.CurrentActivity;
        }

        /// <summary>Runs the UI thread until done (at most 15 minutes: an emulated x64 machine is slow).</summary>
        static void Until(Func<bool> done) { for (var end = DateTime.Now.AddMinutes(15); !done(); Looper.MainLooper.RunFor(100)) Assert.True(DateTime.Now < end, "timed out"); }

        /// <summary>Taps the button and waits for the next picture the preview shows.</summary>
        Bitmap Shown(int button)
        {
            var preview = scan.FindViewById<ImageView>(Resource.Id.scanner2_scanpreview);
            Bitmap before = (preview.Drawable as BitmapDrawable)?.Bitmap, now = null;
            Assert.True(DeviceHost.Tap(scan.FindViewById(button)));
            Until(() => (now = (preview.Drawable as BitmapDrawable)?.Bitmap) != null && now != before && now.Width > 1);
            return now;
        }

        /// <summary>The corners DetectPoints found last (TL, BL, BR, TR), kept where the app keeps them.</summary>
        static OpenCV.Core.Point[] Found() => (OpenCV.Core.Point[])typeof(Act_Scan2).GetField("mbrRect", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        static int[] Greys(Bitmap b)
        {
            var px = new int[b.Width * b.Height];
            b.GetPixels(px, 0, b.Width, 0, 0, b.Width, b.Height);
            return px.Select(p => p & 0xFF).ToArray();
        }

        /// <summary>The darkest row of the middle half: the share of its middle half that is dark (a straight text line gives nearly 1).</summary>
        static double DarkestLine(Bitmap b)
        {
            var g = Greys(b);
            return Enumerable.Range(b.Height / 4, b.Height / 2).Max(y => Enumerable.Range(b.Width / 4, b.Width / 2).Count(x => g[y * b.Width + x] < 128) / (b.Width / 2.0));
        }

        [OpenCvFact]
        public void PageIsFoundCroppedUprightAndBinarised()
        {
            Open(true);
            var cropped = Shown(Resource.Id.scanner2_btn_left); // "Scan"
            var drawn = new[] { Corner(-Hw, -Hh), Corner(-Hw, Hh), Corner(Hw, Hh), Corner(Hw, -Hh) };
            var found = Found();
            for (int i = 0; i < 4; i++) Assert.True(Math.Abs(found[i].X - drawn[i].X) < 40 && Math.Abs(found[i].Y - drawn[i].Y) < 40, $"corner {i}: {found[i].X},{found[i].Y} drawn {drawn[i]}");
            Assert.InRange(cropped.Height / (double)cropped.Width, 0.95 * Hh / Hw, 1.05 * Hh / Hw);
            Assert.True(DarkestLine(cropped) > 0.9, "text lines run level across the page");
            Assert.Equal(ViewStates.Visible, scan.FindViewById(Resource.Id.scanner2_btn_magic).Visibility);

            var bw = Shown(Resource.Id.scanner2_btn_magic);
            var greys = Greys(bw);
            Assert.Equal((cropped.Width, cropped.Height), (bw.Width, bw.Height));
            Assert.Equal(new[] { 0, 255 }, greys.Distinct().OrderBy(g => g));
            Assert.True(greys.Count(g => g == 255) > 0.7 * greys.Length, "the page is white");
            Assert.True(DarkestLine(bw) > 0.9, "text lines are black");
        }

        [OpenCvFact]
        public void PictureWithoutPageIsKeptWhole()
        {
            Open(false);
            var whole = Shown(Resource.Id.scanner2_btn_left);
            Assert.All(Found(), p => Assert.Null(p));
            Assert.Equal((1500, 2000), (whole.Width, whole.Height)); // uncropped, scaled to 2000 high
            Assert.NotEqual(ViewStates.Visible, scan.FindViewById(Resource.Id.scanner2_btn_crop).Visibility);
            Assert.NotEqual(ViewStates.Visible, scan.FindViewById(Resource.Id.scanner2_btn_magic).Visibility);
        }
    }
}
