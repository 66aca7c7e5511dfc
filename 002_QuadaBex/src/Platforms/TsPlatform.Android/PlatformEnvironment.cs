namespace TsPlatform
{
    public class PlatformEnvironment
    {
        /* Milliseconds since the device started */
        public long TickCount()
        {
            return Android.OS.SystemClock.ElapsedRealtime();
        }
    }
}
