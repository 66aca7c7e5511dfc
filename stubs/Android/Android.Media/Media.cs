// Stands in for android.media: stream volumes, a media player that "plays" for the sound's length (no audio out here), EXIF tags of JPEG files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;

namespace Android.Media
{
    public enum Stream { VoiceCall = 0, System = 1, Ring = 2, Music = 3, Alarm = 4, Notification = 5 }
    [Flags] public enum VolumeNotificationFlags { ShowUi = 1, AllowRingerModes = 2, PlaySound = 4 }
    public enum Orientation { Undefined = 0, Normal = 1, FlipHorizontal = 2, Rotate180 = 3, FlipVertical = 4, Transpose = 5, Rotate90 = 6, Transverse = 7, Rotate270 = 8 }

    public class AudioManager : Java.Lang.Object
    {
        static readonly Dictionary<Stream, int> max = new Dictionary<Stream, int> { [Stream.VoiceCall] = 5, [Stream.System] = 7, [Stream.Ring] = 7, [Stream.Music] = 15, [Stream.Alarm] = 7, [Stream.Notification] = 7 };
        readonly Dictionary<Stream, int> volume = new Dictionary<Stream, int> { [Stream.VoiceCall] = 4, [Stream.System] = 5, [Stream.Ring] = 5, [Stream.Music] = 11, [Stream.Alarm] = 6, [Stream.Notification] = 5 };
        public int GetStreamMaxVolume(Stream streamType) => max[streamType];
        public int GetStreamVolume(Stream streamType) { lock (volume) return volume[streamType]; }
        public void SetStreamVolume(Stream streamType, int index, VolumeNotificationFlags flags) { lock (volume) volume[streamType] = Math.Max(0, Math.Min(index, max[streamType])); }
    }

    /// <summary>Plays a sound file or raw resource: lasts its real length (WAV header or MP3 bitrate), written to the device log.</summary>
    public class MediaPlayer : Java.Lang.Object
    {
        string file;
        long started = -1;
        public int Duration { get; private set; }
        public void SetAudioStreamType(Stream streamtype) { }
        public void SetDataSource(string path) => file = path;
        public void SetDataSource(Context context, Android.Net.Uri uri)
        {
            if (uri.Scheme == "android.resource" && int.TryParse(uri.LastPathSegment, out int id)) file = Android.Content.Res.ResourceTable.File(id);
            else file = uri.Path;
            if (file == null || !File.Exists(file)) throw new Java.IO.IOException("setDataSource failed.: status=0x80000000");
        }
        public void Prepare() { if (file == null) throw new Java.Lang.IllegalStateException(); Duration = Length(File.ReadAllBytes(file)); }
        public void Start() { started = Environment.TickCount64; DeviceHost.Log("sound " + Path.GetFileName(file) + " (" + Duration + " ms)"); }
        public void Stop() => started = -1;
        public void Pause() => started = -1;
        public void Release() { Stop(); file = null; }

        static int Length(byte[] d)
        {
            if (d.Length > 44 && Encoding.ASCII.GetString(d, 0, 4) == "RIFF")
            {
                int byteRate = BitConverter.ToInt32(d, 28);
                for (int p = 12; p + 8 <= d.Length; p += 8 + BitConverter.ToInt32(d, p + 4))
                    if (Encoding.ASCII.GetString(d, p, 4) == "data") return (int)(BitConverter.ToInt32(d, p + 4) * 1000L / Math.Max(1, byteRate));
            }
            int[] kbps = { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 };
            for (int p = 0; p + 3 < d.Length; p++)
                if (d[p] == 0xFF && (d[p + 1] & 0xE0) == 0xE0 && (d[p + 2] >> 4) is int b && b > 0 && b < 15)
                    return (int)((d.Length - p) * 8L / kbps[b]);
            return 0;
        }
    }

    /// <summary>EXIF tags of a JPEG file (first IFD): read, changed and written back as Android's ExifInterface does.</summary>
    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation", TagModel = "Model", TagMake = "Make", TagDatetime = "DateTime", TagImageWidth = "ImageWidth", TagImageLength = "ImageLength";
        static readonly Dictionary<string, (ushort tag, bool ascii)> tags = new Dictionary<string, (ushort, bool)>
        {
            [TagImageWidth] = (0x100, false), [TagImageLength] = (0x101, false), [TagMake] = (0x10F, true), [TagModel] = (0x110, true), [TagOrientation] = (0x112, false), [TagDatetime] = (0x132, true),
        };
        readonly string filename;
        readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public ExifInterface(string filename)
        {
            this.filename = filename;
            var d = File.ReadAllBytes(filename);
            var app1 = Segments(d).FirstOrDefault(s => s.marker == 0xE1 && s.len > 14 && Encoding.ASCII.GetString(d, s.start + 4, 4) == "Exif");
            if (app1.len == 0) return;
            int t = app1.start + 10;
            bool le = d[t] == 'I';
            int U16(int i) => le ? d[i] | d[i + 1] << 8 : d[i] << 8 | d[i + 1];
            int U32(int i) => le ? d[i] | d[i + 1] << 8 | d[i + 2] << 16 | d[i + 3] << 24 : d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3];
            int ifd = t + U32(t + 4), n = U16(ifd);
            for (int i = 0; i < n; i++)
            {
                int e = ifd + 2 + i * 12, tag = U16(e), type = U16(e + 2), count = U32(e + 4);
                var name = tags.FirstOrDefault(kv => kv.Value.tag == tag).Key;
                if (name == null) continue;
                values[name] = type == 2 ? Encoding.ASCII.GetString(d, count > 4 ? t + U32(e + 8) : e + 8, Math.Max(0, count - 1)) : type == 3 ? U16(e + 8).ToString() : U32(e + 8).ToString();
            }
        }

        static IEnumerable<(int marker, int start, int len)> Segments(byte[] d)
        {
            for (int p = 2; p + 4 <= d.Length && d[p] == 0xFF && d[p + 1] != 0xDA;)
            {
                int len = d[p + 2] << 8 | d[p + 3];
                yield return (d[p + 1], p, len + 2);
                p += len + 2;
            }
        }

        public string GetAttribute(string tag) => values.TryGetValue(tag, out var v) ? v : null;
        public int GetAttributeInt(string tag, int defaultValue) => int.TryParse(GetAttribute(tag), out var v) ? v : defaultValue;
        public void SetAttribute(string tag, string value) { if (value == null) values.Remove(tag); else values[tag] = value; }

        /// <summary>Writes the tags as the file's APP1 Exif segment (big-endian TIFF, one IFD), replacing the old one.</summary>
        public void SaveAttributes()
        {
            var d = File.ReadAllBytes(filename);
            var known = values.Where(kv => tags.ContainsKey(kv.Key)).OrderBy(kv => tags[kv.Key].tag).ToList();
            var tiff = new List<byte> { (byte)'M', (byte)'M', 0, 42, 0, 0, 0, 8 };
            var extra = new List<byte>();
            int extraAt = 8 + 2 + known.Count * 12 + 4;
            void Add16(List<byte> l, int v) { l.Add((byte)(v >> 8)); l.Add((byte)v); }
            void Add32(List<byte> l, int v) { Add16(l, v >> 16); Add16(l, v); }
            Add16(tiff, known.Count);
            foreach (var kv in known)
            {
                var (tag, ascii) = tags[kv.Key];
                Add16(tiff, tag);
                if (ascii)
                {
                    var bytes = Encoding.ASCII.GetBytes(kv.Value + "\0");
                    Add16(tiff, 2); Add32(tiff, bytes.Length);
                    if (bytes.Length <= 4) { tiff.AddRange(bytes); for (int i = bytes.Length; i < 4; i++) tiff.Add(0); }
                    else { Add32(tiff, extraAt + extra.Count); extra.AddRange(bytes); }
                }
                else { Add16(tiff, 4); Add32(tiff, 1); Add32(tiff, int.TryParse(kv.Value, out var v) ? v : 0); }
            }
            Add32(tiff, 0);
            tiff.AddRange(extra);
            var seg = new List<byte> { 0xFF, 0xE1 };
            Add16(seg, tiff.Count + 8);
            seg.AddRange(Encoding.ASCII.GetBytes("Exif\0\0"));
            seg.AddRange(tiff);
            var old = Segments(d).FirstOrDefault(s => s.marker == 0xE1 && s.len > 14 && Encoding.ASCII.GetString(d, s.start + 4, 4) == "Exif");
            var head = old.len > 0 ? d.Take(old.start) : d.Take(2);
            var tail = old.len > 0 ? d.Skip(old.start + old.len) : d.Skip(2);
            File.WriteAllBytes(filename, head.Concat(seg).Concat(tail).ToArray());
        }
    }
}
