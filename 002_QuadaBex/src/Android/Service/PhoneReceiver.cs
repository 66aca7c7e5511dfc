/*
 * Takes a relayed phone-state broadcast and, when PlatformDeviceDetails.LockdownIsInstalled()
 * returns true, hands the call state and number to PlatformPhone.ProcessCall on a new background
 * thread. That thread starts ZenvitecService, waits until ZenvitecService.HasInitialised is true,
 * sets TsStateSettings.TemporarilyUnlockLockdown, and turns the integer state extra into a
 * CallState. Exceptions on the worker thread are queued as diagnostic email, while exceptions
 * raised before the thread starts are caught and dropped, so OnReceive itself never throws.
 */
using System;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Telephony;
using TelveTix;
using TsPlatform;

namespace com.QuadaBex.Service
{
    [BroadcastReceiver(Name = ("com.QuadaBex.Service.ReceivePhone"))]
    [IntentFilter(new String[] {"com.QuadaBex.Service.ReceivePhoneFromLockdown"})]
    public class PhoneReceiver : BroadcastReceiver
    {
        /// <summary>
        /// Called when the BroadcastReceiver is receiving an Intent broadcast.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="intent">Intent.</param>
        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                if (PlatformDeviceDetails.LockdownIsInstalled())
                {
                    // OnReceive runs on the main thread, so the open-ended wait below happens on a
                    // separate thread instead.
                    new Thread(() =>
                    {
                        try
                        {
                            //Bugzilla 1250 - if service isn't already running, start it and wait for it to initialise before processing phone state change
                            Application.Context.StartService(new Intent(Application.Context, typeof(ZenvitecService)));
                            // Polls every 500 ms with no upper limit, so this thread waits as long
                            // as the service takes. An exception from Sleep is ignored and the
                            // loop keeps going.
                            while (!ZenvitecService.HasInitialised)
                            {
                                try
                                {
                                    Thread.Sleep(500);
                                }
                                catch (Exception)
                                {
                                }
                            }

                            TsStateSettings.TemporarilyUnlockLockdown = true;

                            // If the extra is missing, GetIntExtra returns the default 0, which
                            // maps to Idle below.
                            int state      = intent.GetIntExtra("PHONE_STATE_RECEIVE_DATA_LOCKDOWN", 0);
                            String phoneNum = intent.GetStringExtra("PHONE_NUM_RECEIVE_DATA_LOCKDOWN");

                            //translate
                            CallState callState = CallState.Idle;
                            // Only 0, 1 and 2 are mapped. For example, 2 becomes Ringing, and any
                            // other value stays at the Idle set above.
                            switch (state)
                            {
                                case 0:
                                    callState = CallState.Idle;
                                    break;
                                case 1:
                                    callState = CallState.Offhook;
                                    break;
                                case 2:
                                    callState = CallState.Ringing;
                                    break;
                            }

                            // phoneNum is null when the broadcast carries no number extra, because
                            // GetStringExtra returns null for an absent key.
                            PlatformPhone.ProcessCall(callState, phoneNum);
                        }
                        catch (Exception ex)
                        {
                            TsCommunications.QueueDiagnosticEmail(new PlatformException(ex));
                        }
                    }).Start();
                }
            }
            catch { }

        } //end methode OnReceive
    }
}
