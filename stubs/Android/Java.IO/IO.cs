// Stands in for java.io: File over the host file system (paths as the app gives them, but for the device's kernel files) and the streams and readers the app uses.
using System;
using System.IO;
using System.Linq;

namespace Java.IO
{
    public class IOException : Java.Lang.Exception
    {
        public IOException() { }
        public IOException(string message) : base(message) { }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException() { }
        public FileNotFoundException(string message) : base(message) { }
    }

    public class File : Java.Lang.Object
    {
        public static readonly string Separator = "/";
        readonly string path;

        public File(string pathname) { path = Normalize(pathname ?? throw new ArgumentNullException(nameof(pathname))); }
        public File(string parent, string child) : this(parent == null ? child : Normalize(parent) + "/" + child) { }
        public File(File parent, string child) : this(parent?.Path, child) { }
        static string Normalize(string p) => p.Length > 1 ? p.Replace('\\', '/').TrimEnd('/') : p;

        /// <summary>The device's kernel files the app reads, answered by the device rather than the host: /proc/uid_stat lists the uids
        /// with traffic (the app's own) and the Wi-Fi interface's statistics are its counters (Android.Net.TrafficStats).</summary>
        internal static string KernelFile(string path) => path switch
        {
            "/sys/class/net/wlan0/statistics/rx_bytes" => Android.Net.TrafficStats.TotalRxBytes + "\n",
            "/sys/class/net/wlan0/statistics/tx_bytes" => Android.Net.TrafficStats.TotalTxBytes + "\n",
            _ => null
        };
        static string[] KernelDirectory(string path) => path == "/proc/uid_stat" ? new[] { Android.OS.Process.MyUid().ToString() } : null;

        public string Path => path;
        public string AbsolutePath => System.IO.Path.GetFullPath(path);
        public string Name => System.IO.Path.GetFileName(path);
        public string Parent => System.IO.Path.GetDirectoryName(path)?.Replace('\\', '/');
        public File ParentFile => Parent == null ? null : new File(Parent);
        public bool IsDirectory => KernelDirectory(path) != null || Directory.Exists(path);
        public bool IsFile => KernelFile(path) != null || System.IO.File.Exists(path);
        public bool Exists() => IsFile || IsDirectory;
        public long Length() => IsFile ? new FileInfo(path).Length : 0;
        public long LastModified() => Exists() ? new DateTimeOffset(System.IO.File.GetLastWriteTimeUtc(path)).ToUnixTimeMilliseconds() : 0;

        public bool Delete()
        {
            try
            {
                if (IsFile) { System.IO.File.Delete(path); return true; }
                if (IsDirectory && !Directory.EnumerateFileSystemEntries(path).Any()) { Directory.Delete(path); return true; }
            }
            catch (System.IO.IOException) { }
            catch (UnauthorizedAccessException) { }
            return false;
        }
        public bool Mkdir()
        {
            if (Exists() || !Directory.Exists(Parent ?? ".")) return false;
            Directory.CreateDirectory(path);
            return true;
        }
        public bool Mkdirs() { if (Exists()) return false; Directory.CreateDirectory(path); return true; }
        public bool CreateNewFile()
        {
            if (!Directory.Exists(Parent ?? ".")) throw new IOException("No such file or directory");
            if (Exists()) return false;
            System.IO.File.Create(path).Dispose();
            return true;
        }
        public string[] List() => KernelDirectory(path) ?? (IsDirectory ? Directory.EnumerateFileSystemEntries(path).Select(System.IO.Path.GetFileName).ToArray() : null);

        public static File CreateTempFile(string prefix, string suffix, File directory)
        {
            var dir = directory?.Path ?? System.IO.Path.GetTempPath();
            if (!Directory.Exists(dir)) throw new IOException("No such file or directory");
            string name;
            do name = System.IO.Path.Combine(dir, prefix + Random.Shared.NextInt64(1, long.MaxValue) + (suffix ?? ".tmp")); while (System.IO.File.Exists(name));
            System.IO.File.Create(name).Dispose();
            return new File(name);
        }

        public override string ToString() => path;
        public override bool Equals(object obj) => obj is File f && f.path == path;
        public override int GetHashCode() => path.GetHashCode();
    }

    public abstract class InputStream : Java.Lang.Object
    {
        public abstract int Read();
        public virtual int Read(byte[] buffer) => Read(buffer, 0, buffer.Length);
        public virtual int Read(byte[] buffer, int offset, int length)
        {
            int n = 0;
            for (; n < length; n++) { int b = Read(); if (b < 0) break; buffer[offset + n] = (byte)b; }
            return n == 0 && length > 0 ? -1 : n;
        }
        public virtual void Close() { }
    }

    public abstract class OutputStream : Java.Lang.Object
    {
        public abstract void Write(int oneByte);
        public virtual void Write(byte[] buffer) => Write(buffer, 0, buffer.Length);
        public virtual void Write(byte[] buffer, int offset, int count) { for (int i = 0; i < count; i++) Write(buffer[offset + i]); }
        public virtual void Flush() { }
        public virtual void Close() { }
    }

    public class FileInputStream : InputStream
    {
        readonly FileStream stream;
        public FileInputStream(File file) : this(file.Path) { }
        public FileInputStream(string path)
        {
            if (!System.IO.File.Exists(path)) throw new FileNotFoundException(path + ": open failed: ENOENT (No such file or directory)");
            stream = System.IO.File.OpenRead(path);
        }
        public override int Read() => stream.ReadByte();
        public override int Read(byte[] buffer, int offset, int length) { int n = stream.Read(buffer, offset, length); return n == 0 && length > 0 ? -1 : n; }
        public override void Close() => stream.Dispose();
    }

    public class FileOutputStream : OutputStream
    {
        readonly FileStream stream;
        public FileOutputStream(File file) : this(file.Path, false) { }
        public FileOutputStream(File file, bool append) : this(file.Path, append) { }
        public FileOutputStream(string path) : this(path, false) { }
        public FileOutputStream(string path, bool append)
        {
            try { stream = new FileStream(path, append ? FileMode.Append : FileMode.Create); }
            catch (DirectoryNotFoundException) { throw new FileNotFoundException(path + ": open failed: ENOENT (No such file or directory)"); }
        }
        public override void Write(int oneByte) => stream.WriteByte((byte)oneByte);
        public override void Write(byte[] buffer, int offset, int count) => stream.Write(buffer, offset, count);
        public override void Flush() => stream.Flush();
        public override void Close() => stream.Dispose();
    }

    public abstract class Reader : Java.Lang.Object
    {
        internal TextReader Text;
        public virtual void Close() => Text?.Dispose();
    }

    public class FileReader : Reader
    {
        public FileReader(File file) : this(file.Path) { }
        public FileReader(string fileName)
        {
            if (File.KernelFile(fileName) is string kernel) { Text = new StringReader(kernel); return; }
            if (!System.IO.File.Exists(fileName)) throw new FileNotFoundException(fileName + ": open failed: ENOENT (No such file or directory)");
            Text = new StreamReader(fileName);
        }
    }

    public class BufferedReader : Reader
    {
        public BufferedReader(Reader @in) { Text = @in.Text; }
        public string ReadLine() => Text.ReadLine();
    }
}
