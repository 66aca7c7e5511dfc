// Stands in for android.hardware: the device's camera (pictures and preview frames from DeviceHost.CameraImage, else a grey frame)
// and its accelerometer (the device lying still).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;

namespace Android.Hardware
{
    public sealed class Camera : Java.Lang.Object
    {
        static Camera open;
        Parameters parameters = new Parameters();
        IPreviewCallback previewCallback;
        bool previewing;
        readonly Handler handler = new Handler(Looper.MyLooper() ?? Looper.MainLooper);

        Camera() { }

        public static Camera Open()
        {
            lock (typeof(Camera))
            {
                if (open != null) throw new Java.Lang.RuntimeException("Fail to connect to camera service");
                return open = new Camera();
            }
        }
        public void Release() { lock (typeof(Camera)) { previewing = false; if (open == this) open = null; } }
        public Parameters GetParameters() => new Parameters(parameters);
        public void SetParameters(Parameters p) => parameters = new Parameters(p);
        public void SetPreviewDisplay(ISurfaceHolder holder) { }
        public void SetPreviewCallback(IPreviewCallback cb) => previewCallback = cb;
        public bool ShutterSound { get; private set; } = true;
        public bool EnableShutterSound(bool enabled) { ShutterSound = enabled; return true; }

        /// <summary>While previewing, a frame (NV21) goes to the preview callback every 100 ms.</summary>
        public void StartPreview()
        {
            if (previewing) return;
            previewing = true;
            void Frame()
            {
                if (!previewing || open != this) return;
                var cb = previewCallback;
                if (cb != null) cb.OnPreviewFrame(Nv21(Image(parameters.PreviewSize)), this);
                handler.PostDelayed(Frame, 100);
            }
            handler.PostDelayed(Frame, 100);
        }
        public void StopPreview() => previewing = false;
        public void AutoFocus(IAutoFocusCallback cb) => handler.Post(() => cb.OnAutoFocus(true, this));
        public void CancelAutoFocus() { }

        /// <summary>Takes a picture at the picture size: shutter, then raw (no data, as most devices), then the JPEG; the preview stops.</summary>
        public void TakePicture(IShutterCallback shutter, IPictureCallback raw, IPictureCallback jpeg)
        {
            previewing = false;
            handler.Post(() =>
            {
                shutter?.OnShutter();
                raw?.OnPictureTaken(null, this);
                if (jpeg == null) return;
                var ms = new MemoryStream();
                Image(parameters.PictureSize).Compress(Bitmap.CompressFormat.Jpeg, parameters.JpegQuality, ms);
                jpeg.OnPictureTaken(ms.ToArray(), this);
            });
        }

        /// <summary>What the lens sees: DeviceHost.CameraImage scaled to the size, else an even grey.</summary>
        internal static Bitmap Image(Size size)
        {
            var file = DeviceHost.CameraImage;
            var src = file != null && File.Exists(file) ? BitmapFactory.DecodeFile(file) : null;
            if (src != null) return Bitmap.CreateScaledBitmap(src, size.Width, size.Height, true);
            var b = Bitmap.CreateBitmap(size.Width, size.Height, Bitmap.Config.Rgb565);
            b.EraseColor(Color.Gray);
            return b;
        }

        static byte[] Nv21(Bitmap b)
        {
            int w = b.Width, h = b.Height;
            var d = new byte[w * h * 3 / 2];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int c = b.GetPixel(x, y), r = (c >> 16) & 255, g = (c >> 8) & 255, bl = c & 255;
                    d[y * w + x] = (byte)Math.Clamp((int)(0.299 * r + 0.587 * g + 0.114 * bl), 0, 255);
                    if ((x & 1) == 0 && (y & 1) == 0)
                    {
                        int uv = w * h + (y / 2) * w + x;
                        d[uv] = (byte)Math.Clamp((int)(0.5 * r - 0.418688 * g - 0.081312 * bl + 128), 0, 255);
                        d[uv + 1] = (byte)Math.Clamp((int)(-0.168736 * r - 0.331264 * g + 0.5 * bl + 128), 0, 255);
                    }
                }
            return d;
        }

        public interface IAutoFocusCallback : Android.Runtime.IJavaObject { void OnAutoFocus(bool success, Camera camera); }
        public interface IPictureCallback : Android.Runtime.IJavaObject { void OnPictureTaken(byte[] data, Camera camera); }
        public interface IShutterCallback : Android.Runtime.IJavaObject { void OnShutter(); }
        public interface IPreviewCallback : Android.Runtime.IJavaObject { void OnPreviewFrame(byte[] data, Camera camera); }

        public class Size : Java.Lang.Object
        {
            public Size(Camera camera, int w, int h) { Width = w; Height = h; }
            public int Width { get; set; }
            public int Height { get; set; }
            public override bool Equals(object obj) => obj is Size s && s.Width == Width && s.Height == Height;
            public override int GetHashCode() => Width * 31 + Height;
        }

        /// <summary>Camera settings as Android keeps them: a key=value map, flattened "k=v;k=v".</summary>
        public class Parameters : Java.Lang.Object
        {
            public const string FocusModeAuto = "auto", FocusModeContinuousPicture = "continuous-picture", FocusModeFixed = "fixed", FocusModeInfinity = "infinity",
                FlashModeOff = "off", FlashModeOn = "on", FlashModeAuto = "auto", FlashModeTorch = "torch";
            readonly Dictionary<string, string> map;
            internal Parameters()
            {
                map = new Dictionary<string, string>
                {
                    ["preview-size"] = "1280x720", ["preview-size-values"] = "1920x1080,1280x720,640x480", ["picture-size"] = "2592x1944", ["picture-size-values"] = "2592x1944,1920x1080,1280x960,640x480",
                    ["focus-mode"] = FocusModeAuto, ["focus-mode-values"] = "auto,continuous-picture,fixed,infinity", ["flash-mode"] = FlashModeOff, ["flash-mode-values"] = "off,on,auto,torch",
                    ["jpeg-quality"] = "90", ["preview-format"] = "yuv420sp",
                };
            }
            internal Parameters(Parameters p) { map = new Dictionary<string, string>(p.map); }

            static IList<Size> Sizes(string v) => v.Split(',').Select(s => s.Split('x')).Select(p => new Size(null, int.Parse(p[0]), int.Parse(p[1]))).ToList();
            public void Set(string key, string value) => map[key] = value;
            public void Set(string key, int value) => map[key] = value.ToString();
            public string Get(string key) => map.TryGetValue(key, out var v) ? v : null;
            public string Flatten() => string.Join(";", map.Select(kv => kv.Key + "=" + kv.Value));
            public string FocusMode { get => Get("focus-mode"); set => Set("focus-mode", value); }
            public string FlashMode { get => Get("flash-mode"); set => Set("flash-mode", value); }
            public int JpegQuality { get => int.Parse(Get("jpeg-quality")); set => Set("jpeg-quality", value); }
            public Size PictureSize => Sizes(Get("picture-size"))[0];
            public Size PreviewSize => Sizes(Get("preview-size"))[0];
            public void SetPictureSize(int width, int height) => Set("picture-size", width + "x" + height);
            public void SetPreviewSize(int width, int height) => Set("preview-size", width + "x" + height);
            public IList<Size> SupportedPictureSizes => Sizes(Get("picture-size-values"));
            public IList<Size> SupportedPreviewSizes => Sizes(Get("preview-size-values"));
            public IList<string> SupportedFocusModes => Get("focus-mode-values").Split(',').ToList();
            public IList<string> SupportedFlashModes => Get("flash-mode-values").Split(',').ToList();
        }
    }

    public enum SensorType { Accelerometer = 1, MagneticField = 2, Orientation = 3, Gyroscope = 4, Light = 5, Proximity = 8, Gravity = 9 }
    public enum SensorDelay { Fastest = 0, Game = 1, Ui = 2, Normal = 3 }
    public enum SensorStatus { Unreliable = 0, AccuracyLow = 1, AccuracyMedium = 2, AccuracyHigh = 3 }

    public class Sensor : Java.Lang.Object
    {
        internal Sensor(SensorType type) { Type = type; }
        public SensorType Type { get; }
        public string Name => "Stand-in " + Type;
    }

    public class SensorEvent : Java.Lang.Object
    {
        internal SensorEvent(Sensor sensor, float[] values) { Sensor = sensor; Values = values; Timestamp = System.Environment.TickCount64 * 1_000_000; Accuracy = SensorStatus.AccuracyHigh; }
        public Sensor Sensor { get; }
        public IList<float> Values { get; }
        public SensorStatus Accuracy { get; }
        public long Timestamp { get; }
    }

    public interface ISensorEventListener : Android.Runtime.IJavaObject
    {
        void OnAccuracyChanged(Sensor sensor, SensorStatus accuracy);
        void OnSensorChanged(SensorEvent e);
    }

    /// <summary>The accelerometer of a device lying flat and still (0, 0, g), reported to listeners on their looper at the rate asked.</summary>
    public class SensorManager : Java.Lang.Object
    {
        public const float GravityEarth = 9.80665f;
        readonly List<(ISensorEventListener listener, Sensor sensor)> listeners = new List<(ISensorEventListener, Sensor)>();
        public Sensor GetDefaultSensor(SensorType type) => type == SensorType.Accelerometer || type == SensorType.Gravity ? new Sensor(type) : null;

        public bool RegisterListener(ISensorEventListener listener, Sensor sensor, SensorDelay rateUs)
        {
            if (sensor == null) return false;
            lock (listeners) listeners.Add((listener, sensor));
            var handler = new Handler(Looper.MyLooper() ?? Looper.MainLooper);
            int period = rateUs switch { SensorDelay.Fastest => 5, SensorDelay.Game => 20, SensorDelay.Ui => 60, _ => 200 };
            void Report()
            {
                lock (listeners) if (!listeners.Contains((listener, sensor))) return;
                listener.OnSensorChanged(new SensorEvent(sensor, new[] { 0f, 0f, GravityEarth }));
                handler.PostDelayed(Report, period);
            }
            handler.Post(Report);
            return true;
        }
        public void UnregisterListener(ISensorEventListener listener) { lock (listeners) listeners.RemoveAll(l => l.listener == listener); }
    }
}
