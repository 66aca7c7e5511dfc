/*
 * Converts between dp and pixels using the display density. Converting dp to pixels rounds to the
 * nearest pixel, so 32 dp at density 1.5 gives 48.
 */
using Android.Content;
using Android.Util;


namespace com.QuadaBex.Utils
{
    public static class Converter
    {
	   public static float convertDpToPixel(float dp,Context context){
		  var metrics = context.Resources.DisplayMetrics;
		  float px = dp * metrics.Density;
		  return (int)(px + 0.5f);
		}

        public static float convertPixelsToDp(float px, Context context)
        {
            return px / context.Resources.DisplayMetrics.Density;
        }
    }
}
