using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.CompilerServices;

namespace QuadaBex.Tests
{
    /// <summary>The server stand-in (stubs/ZenvitecServer, its sample data) on a free 127.0.0.1 port with a fresh received folder, and the
    /// app pointed at it as the README says: its default server in Legacy Mode (http), every request sent through the proxy 127.0.0.1:Port
    /// (in-process, as HTTP_PROXY does for a fresh process). One per test class; the last one pointed at (PointApp) is the one the
    /// in-process app reaches (classes run in parallel).</summary>
    public sealed class ServerFixture : IDisposable
    {
        public readonly int Port;
        /// <summary>The folder where the server keeps each request it receives, as NNNNN_Page.txt.</summary>
        public readonly string Received;
        Process server;

        public ServerFixture()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Received = DeviceFixture.TempDir() + "-received";
            Start(null);
        }

        void Start(string timeZone)
        {
            var start = new ProcessStartInfo("dotnet") { ArgumentList = { Path.Combine(AppContext.BaseDirectory, "ZenvitecServer.dll"), Port.ToString(),
                "--data", Path.Combine(AppContext.BaseDirectory, "data"), "--received", Received }, RedirectStandardOutput = true };
            if (timeZone != null) start.Environment["TZ"] = timeZone;
            server = Process.Start(start);
            if (!server.StandardOutput.ReadLine().Contains("listening")) throw new InvalidOperationException("the server stand-in did not start");
        }

        /// <summary>Restarts the server on the same port, data and received folder with its clock in the time zone (TZ, e.g. Etc/GMT-10:
        /// 10 hours on); the app's clock follows at its next sync with the server.</summary>
        public void Restart(string timeZone)
        {
            server.Kill();
            server.WaitForExit();
            server.Dispose();
            Start(timeZone);
        }

        /// <summary>No request of the test process leaves 127.0.0.1: all go to the proxy, port 9 (nothing) until a test points the app at a server.</summary>
        [ModuleInitializer]
        internal static void LocalOnly() => HttpClient.DefaultProxy = WebRequest.DefaultWebProxy = Proxy.Instance;

        /// <summary>Points the in-process app at this server: the proxy, and the app's own Legacy Mode (http) setting; call once the device is
        /// booted (its settings live on the device).</summary>
        public void PointApp()
        {
            Proxy.Address = new Uri("http://127.0.0.1:" + Port);
            TelveTix.TsPersistentSettings.LegacyMode.Value = "Legacy Mode (http)";
        }

        /// <summary>The pages received so far, in order (e.g. "LogonAndGet", "LogonReport").</summary>
        public string[] Pages() => Files().Select(f => Path.GetFileNameWithoutExtension(f).Substring(6)).ToArray();

        /// <summary>The last request received for the page (its PAGE, PATH, QUERY lines and body), or null.</summary>
        public string Request(string page)
        {
            string file = Files().LastOrDefault(f => f.EndsWith("_" + page + ".txt"));
            return file == null ? null : File.ReadAllText(file);
        }

        string[] Files() => Directory.Exists(Received) ? Directory.GetFiles(Received, "*.txt").OrderBy(f => f, StringComparer.Ordinal).ToArray() : new string[0];

        public void Dispose()
        {
            if (!server.HasExited) server.Kill();
            server.Dispose();
        }

        /// <summary>The proxy every request of the process goes to: the last server started.</summary>
        sealed class Proxy : IWebProxy
        {
            internal static readonly Proxy Instance = new Proxy();
            internal static Uri Address = new Uri("http://127.0.0.1:9");
            public ICredentials Credentials { get; set; }
            public Uri GetProxy(Uri destination) => Address;
            public bool IsBypassed(Uri host) => false;
        }
    }
}
