namespace TsPlatform
{
    public class PlatformColor
    {
        private Android.Graphics.Color mbrColor;

        public PlatformColor(int Red, int Green, int Blue)
        {
            mbrColor = Android.Graphics.Color.Rgb(Red, Green, Blue);
        }

        public Android.Graphics.Color NativeColor
        {
            get { return mbrColor; }
        }
    }
}
