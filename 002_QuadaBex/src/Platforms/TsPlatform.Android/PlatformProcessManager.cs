namespace TsPlatform
{
    public class PlatformProcessManager
    {
        /* On Android a process is an installed package, started through its launch intent */
        public void StartProcess(string ProcessName)
        {
            if (PlatformApplication.ApplicationIsInstalled(ProcessName))
                new PlatformApplication().LaunchApplication(ProcessName);
        }
    }
}
