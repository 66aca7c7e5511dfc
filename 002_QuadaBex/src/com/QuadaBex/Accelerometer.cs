/*
 * Turns accelerometer readings into a bubble position in screen pixels and passes each position to
 * the registered BubbleUpdateListener objects. The constructor registers for sensor updates at UI
 * rate. Each reading is smoothed, scaled by the screen size, centred and clamped to the screen,
 * then fanned out through bubbleLocationChanged. Screen sizes are read from static fields of a
 * scan activity chosen by landscape mode and scanner version.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Hardware;
using Android.Runtime;
using Android.Widget;
using TsPlatform;
namespace com.QuadaBex
{
    class Accelerometer : Activity, ISensorEventListener
    {
        Context mbrContext;
        SensorManager mbrSensorManager;
        Sensor mbrSensor;

        double mbrSmoothGx = 0;
        double mbrSmoothGy = 0;
        ImageView mbrBubble;

        /// <summary>
        /// Android reports acceleration in m/s², so at rest one axis sits near 9.8; dividing by
        /// this turns a reading into roughly a fraction of one g.
        /// </summary>
        double mbrGMax = 10; //maximum accelerometer reading
        bool mbrLandscapeMode = false;
        List<BubbleUpdateListener> mbrListeners = new List<BubbleUpdateListener>();
        public Accelerometer(Context ctx, ImageView bubble, bool landscapeMode)
        {
            mbrContext = ctx;
            mbrLandscapeMode = landscapeMode;
            //get a sensorManager instance
            mbrSensorManager = (SensorManager)mbrContext.GetSystemService(Context.SensorService);

            //get an instance of the accelerometer
            mbrSensor = mbrSensorManager.GetDefaultSensor(SensorType.Accelerometer);
            mbrSensorManager.RegisterListener(this, mbrSensor, SensorDelay.Ui);
            mbrBubble = bubble;
        }

        public int ScreenWidth   //returns the screen width of the current activity
        {
            get
            {
                // In landscape the landscape activity's height is returned as the width, and
                // ScreenHeight does the reverse; otherwise scanner version 2 selects Act_Scan2 and
                // any other version selects Act_ScanPortrait.
                if(mbrLandscapeMode)
                    return com.QuadaBex.Activities.Act_ScanLandscape.ScreenHeight;
                else
                    if(PlatformApplication.ScannerVersionToUse == 2)
                        return com.QuadaBex.Activities.Act_Scan2.ScreenWidth;
                    else
                        return com.QuadaBex.Activities.Act_ScanPortrait.ScreenWidth;
            }
        }

        public int ScreenHeight   //returns the screen height of the current activity
        {
            get
            {
                if(mbrLandscapeMode)
                    return com.QuadaBex.Activities.Act_ScanLandscape.ScreenWidth;
                else
                    if(PlatformApplication.ScannerVersionToUse == 2)
                        return com.QuadaBex.Activities.Act_Scan2.ScreenHeight;
                    else
                        return com.QuadaBex.Activities.Act_ScanPortrait.ScreenHeight;
            }
        }

        /// <summary>
        /// The condition is true whenever ZenvitecScannerShowing is false, in either mode; the
        /// current reading is still processed and passed on below.
        /// </summary>
        public void OnSensorChanged(SensorEvent ev)
        {
            //stop receiving updates once the scanner is no longer showing
            if((mbrLandscapeMode && PlatformApplication.ZenvitecScannerShowing == false) || (mbrLandscapeMode == false && PlatformApplication.ZenvitecScannerShowing == false))
            {
                mbrSensorManager.UnregisterListener(this);
            }
            double Gx = (double)ev.Values[0];
            double Gy = (double)ev.Values[1];

            //get a smooth average version of the accelerometer readings
            double averageX = .8;
            double averageY = .8;
            // This is exponential smoothing with factor 0.8. Starting from 0 with a steady raw 5,
            // the value becomes 4, then 4.8, then 4.96.
            mbrSmoothGx = mbrSmoothGx + (Gx - mbrSmoothGx) * averageX;
            mbrSmoothGy = mbrSmoothGy + (Gy - mbrSmoothGy) * averageY;

            double sensitivity = .30;    //amplifier to signal
            // Worked example for portrait with width 1080 and a smoothed Gx of 5: -5 × 0.3 / 10 =
            // -0.15, then × 1080 = -162 px.
            double tiltXScale = -mbrSmoothGx * sensitivity / mbrGMax;
            double tiltYScale = -mbrSmoothGy * sensitivity / mbrGMax;
            // Swapping the factors here undoes the swap in the properties, so in landscape X tilt
            // is scaled by the landscape activity's own width and Y tilt by its height.
            if (mbrLandscapeMode)
            {
                tiltXScale *= ScreenHeight;
                tiltYScale *= ScreenWidth;
            }
            else
            {
                tiltXScale *= ScreenWidth;
                tiltYScale *= ScreenHeight;
            }

            // X is negated a second time, so a positive Gx moves the bubble right while a positive
            // Gy moves it up. Continuing the example with a 60 px bubble: 540 + 162 - 30 = 672.
            int calcX = (int)((ScreenWidth / 2) + (tiltXScale * -1)) - (mbrBubble.Width / 2);
            int calcY = (int)((ScreenHeight / 2) + (tiltYScale)) - (mbrBubble.Height / 2);
            //make sure the bubble is constrained to the screen area

            if (calcX >= ScreenWidth)
            {
                calcX = ScreenWidth - mbrBubble.Width - 15;
            }
            if (calcY >= ScreenHeight)
            {
                calcY = ScreenHeight - mbrBubble.Height - 15;
            }
            if (calcX < 0)
            {
                calcX = 0;
            }
            if (calcY < 0)
            {
                calcY = 0;
            }

            bubbleLocationChanged(calcX, calcY);


        }

        /// <summary>
        /// Accuracy changes are ignored; the interface requires this method.
        /// </summary>
        public void OnAccuracyChanged(Sensor sensor, [GeneratedEnum] SensorStatus accuracy)
        {

        }

        public void addListener(BubbleUpdateListener listener)
        {
            mbrListeners.Add(listener);
        }
        public void removeListener(BubbleUpdateListener listener)
        {
            mbrListeners.Remove(listener);

        }
        /// <summary>
        /// Listeners are called one after another, in the order they were added, on the thread that
        /// delivered the sensor event.
        /// </summary>
        public void bubbleLocationChanged(int x, int y)
        {
            //move the bubble if required
            foreach (BubbleUpdateListener listener in mbrListeners)
            {
                listener.onLocationChange(x, y);
            }
        }
    }
}
