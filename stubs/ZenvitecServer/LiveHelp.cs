// Stand-in for the Zenvitec Helpdesk's remote-support service (Live Help, host livehelp.zenvitec.example): opens a session for the
// company and driver a device hands over, keeps each screen the device describes while the session is open, in
// <received>/livehelp/<session>.txt (a line per screen).
using System;
using System.IO;
using System.Linq;

namespace ZenvitecServer
{
    public static partial class Program
    {
        static string LiveHelp(string request, Func<string, string> Q)
        {
            string sessions = Path.Combine(ReceivedDir, "livehelp");
            switch (request)
            {
                case "Status":
                    return "AVAILABLE";
                case "Connect":
                    if (!Companies.TryGetValue(Q("Company"), out var c) || !Users(c).Any(u => S(u, "Username").Equals(Q("Driver"), StringComparison.OrdinalIgnoreCase)))
                        return "REFUSED unknown company or driver";
                    Directory.CreateDirectory(sessions);
                    string session = Q("Company").ToUpper() + "-" + Q("Driver") + "-" + (Directory.GetFiles(sessions).Length + 1);
                    File.WriteAllText(Path.Combine(sessions, session + ".txt"), "SESSION " + session + " company " + Q("Company") + " driver " + Q("Driver") + "\n");
                    return "SESSION=" + session;
                case "Screen":
                    string file = Path.Combine(sessions, Path.GetFileName(Q("Session")) + ".txt");
                    if (Q("Session") == "" || !File.Exists(file)) return "CLOSED";
                    File.AppendAllText(file, "SCREEN " + Q("Screen") + "\n");
                    return "OK";
            }
            return "UNKNOWN " + request;
        }
    }
}
