// Stands in for the Android device and its launcher, and no more: boots the app, launches it, runs the UI thread and reads the user's commands.
using System;
using System.IO;

namespace AndroidHost
{
    static class Program
    {
        /// <summary>Commands one a line from the script file named by the first argument, else from standard input.</summary>
        static void Main(string[] args)
        {
            var input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
            var output = Console.Out;
            Console.SetOut(Console.Error);  // the app's own console lines are the device log
            var device = new Device();
            output.WriteLine("device ready: " + Device.Commands);
            for (string line; (line = input.ReadLine()) != null;)
            {
                if (args.Length > 0) output.WriteLine("> " + line);
                output.Write(device.Run(line));
                if (line.Trim() == "quit") break;
            }
            Environment.Exit(0);
        }
    }
}
