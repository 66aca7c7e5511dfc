/*
 * Shows the time entry form and bridges its core controls automatically. It then gives the four
 * hour and minute buttons a long-press repeat: while a native button stays pressed, a background
 * thread keeps firing the matching core button's Click on the UI thread, with a shorter wait
 * between fires each time.
 */
using System;
using System.Threading;

using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;

using com.QuadaBex.Utils;

using TelveTix;
using TsPlatform;

namespace com.QuadaBex.Activities
{
    [Activity]
    public class Act_TimeEntry : TsActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Act_TimeEntry);
        }

        protected override void BridgeCoreAndNativeControls(PlatformCollection coreControls = null)
        {
            autoBridge(coreControls, false);
       
            // Core controls are matched by name, and each of the four names pairs with a fixed
            // native button id; any other name is left to autoBridge alone.
            foreach (TsObject obj in coreControls)
            {
                if (obj.Name == "mbrHourUp")
                {
                    TsButton coreButton = (TsButton)obj;
                    Button nativeButton = FindViewById<Button>(Resource.Id.btn_HourUp);
                    addLongClickRepeat(nativeButton, coreButton);
                }
                else if (obj.Name == "mbrHourDown")
                {
                    TsButton coreButton = (TsButton)obj;
                    Button nativeButton = FindViewById<Button>(Resource.Id.btn_HourDown);
                    addLongClickRepeat(nativeButton, coreButton);
                }
                else if (obj.Name == "mbrMinuteUp")
                {
                    TsButton coreButton = (TsButton)obj;
                    Button nativeButton = FindViewById<Button>(Resource.Id.btn_MinUp);
                    addLongClickRepeat(nativeButton, coreButton);
                }
                else if (obj.Name == "mbrMinuteDown")
                {
                    TsButton coreButton = (TsButton)obj;
                    Button nativeButton = FindViewById<Button>(Resource.Id.btn_MinDown);
                    addLongClickRepeat(nativeButton, coreButton);
                }
            }
        }

        private void addLongClickRepeat(Button nativeButton, TsButton coreButton)
        {
            // Each long press starts a new thread, and its loop ends once the button is found not
            // pressed at the next check.
            nativeButton.LongClick += new EventHandler<View.LongClickEventArgs>((sender, e) =>
            {
                Button btn = (Button)sender;
                int speed = 500;

                Thread t = new Thread(() =>
                {
                    while (btn.Pressed)
                    {
                        // Pressed is polled on the worker thread, but the core Click is posted to
                        // the UI thread rather than fired from the worker.
                        CurrentActivity.RunOnUiThread(() => 
                        {
                            //create empty parameters
                            object voidParameter = null;

                            //call the click event of the core form
                            coreButton.Click.Fire(ref voidParameter, ref voidParameter, ref voidParameter);
                        });

                        Thread.Sleep(speed);
                        // The delay shrinks by 15 percent per fire: 500, 425, 361, 306 and so on
                        // down to 96 ms, after which it alternates between 100 and 85 ms.
                        speed = speed < 100 ? 100 : (int)(Convert.ToDouble(speed) * 0.85);
                    }
                });

                t.Start();
            });
        }
    }
}
