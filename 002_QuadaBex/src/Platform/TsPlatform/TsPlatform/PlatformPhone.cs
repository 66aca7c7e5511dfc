/*
 * Tracks the phone's call state and keeps short call histories in three text files, one each for
 * missed, outgoing and received calls. A listener on its own looper thread updates the voicemail
 * flag and the GSM signal value, while ProcessCall turns ringing, off-hook and idle transitions
 * into received or missed entries and DialNumber records outgoing ones. Each log line has the form
 * number/name/ticks with the newest line first; registerCallEntry writes these lines and GetCalls
 * parses them back into CallLogEntry objects. Every field is static, so all instances share the
 * same state; other methods report connectivity or start system activities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Telephony;
using Android.Util;
using Android.Widget;
using com.QuadaBex.Activities;
using Java.Util;
using TelveTix;
using static Android.Provider.CallLog;

namespace TsPlatform
{
    public class PlatformPhone
    {
        public enum enumCallerIDType { Available, Unavailable, Blocked};

        /// <summary>
        /// GetCalls fills CallerNumber, CallerName, StartTime and CallerID from one log line;
        /// CallerID is Unavailable when the stored name is "unknown" and Available otherwise.
        /// </summary>
        public class CallLogEntry
        {
            public enumCallerIDType CallerID;
            public String CallerName;
            public String CallerNumber;
            public PlatformDateTime StartTime;
            public PlatformDateTime EndTime;
        }

        /// <summary>
        /// The last state passed to ProcessCall; isInCall and isRinging read it, and ProcessCall
        /// compares against it to tell a missed call from an answered one.
        /// </summary>
        private static Android.Telephony.CallState mbrPreviousPhoneState;
        /// <summary>
        /// Holds the ringing number until the call is answered or missed, and is cleared to null
        /// once it has been logged, so a call is never logged twice.
        /// </summary>
        private static String mbrLastIncomingNumber;
        private static String mbrLastCallNumber;
        /// <summary>
        /// DialNumber sets this to true, and IsCallActive returns it.
        /// </summary>
        public static bool mbrCallingNumber;

        public static String LastCallNumber
        {
            get
            {
                return mbrLastCallNumber;
            }
        }

        //Start Properties
        private static bool mbrMessageWaitingIndicator = false;

        /// <summary>
        /// Set by ProcessCall when a ringing call goes idle without being answered; cleared only by
        /// ResetMissedCalls.
        /// </summary>
        private static bool mbrMissedCallsIndicator = false;
        //End Properties

        //Start Constants
        private static String MISSED_CALLS_FILE = "MissedCalls.txt";

        private static String OUTGOING_CALLS_FILE = "OutgoingCalls.txt";
        private static String RECEIVED_CALLS_FILE = "ReceivedCalls.txt";
        private static String CALL_LOG_RESET_FILE = "CallLogReset.txt";

        /// <summary>
        /// registerCallEntry keeps at most this many older lines beneath a new entry, so a log
        /// holds at most 16 lines; DeleteCallLogEntry reads no further than this index.
        /// </summary>
        public const int MAX_LOG_ENTRIES = 15;
        //End Constants

        //Start private Members
        private static int mbrGsmSignalStrength = 0;

        private static Android.OS.Vibrator vibrator;
        //End private Members

        public static bool isInCall => (mbrPreviousPhoneState == Android.Telephony.CallState.Offhook) || (mbrPreviousPhoneState == Android.Telephony.CallState.Ringing);
        public static bool isRinging => (mbrPreviousPhoneState == Android.Telephony.CallState.Ringing);

        /// <summary>
        /// Call once at startup: it clears stale logs the first time it runs and then starts the
        /// listener thread.
        /// </summary>
        public static void InitialisePhoneStateListener()
        {
            // Initialise Inbox, Outbox & Missed call information if the cradle hasn't previously been initialized.  On the device, the first time a 
            // call is made will fill in the data, but the mobile can't emulate this.
            //
            PlatformFile resetFile = new PlatformFile(CALL_LOG_RESET_FILE);
            // The one-time cleanup only runs when LockdownIsInstalled returns false.
            if (!PlatformDeviceDetails.LockdownIsInstalled())
            {
                // The reset file marks that the cleanup has already run; creating it below stops
                // the three logs from being wiped on later starts.
                if (!resetFile.Exists())
                {
                    PlatformFile missedCalls = new PlatformFile(MISSED_CALLS_FILE);
                    PlatformFile outgoingCalls = new PlatformFile(OUTGOING_CALLS_FILE);
                    PlatformFile receivedCalls = new PlatformFile(RECEIVED_CALLS_FILE);

                    if (missedCalls.Exists())
                        missedCalls.Delete();

                    if (outgoingCalls.Exists())
                        outgoingCalls.Delete();

                    if (receivedCalls.Exists())
                        receivedCalls.Delete();

                    // Write a file so we know that this clean display has been written in the past
                    resetFile.CreateTextFileAndOpenForWrite();
                    resetFile.Close();
                }
            }

            // The listener is registered on a new thread with its own Looper, because
            // PhoneStateListener callbacks are delivered through a looper; Looper.Loop blocks and
            // keeps that thread alive for as long as the app runs.
            TelephonyManager telephonyManager = (TelephonyManager)Android.App.Application.Context.GetSystemService("phone");
            new Thread(new ThreadStart(delegate ()
            {
                Looper.Prepare(); 
                telephonyManager.Listen(new TelephoneStateListener(), PhoneStateListenerFlags.CallState | PhoneStateListenerFlags.MessageWaitingIndicator | PhoneStateListenerFlags.SignalStrengths);
                Looper.Loop();
            })).Start();
        }

        public CallLogEntry[] GetMissedCalls()
        {
            // An empty exclude number excludes none of the stored entries, since GetCalls skips
            // blank lines before it compares numbers.
            return (GetCalls(MISSED_CALLS_FILE, ""));
        }

        public CallLogEntry[] GetOutgoingCalls()
        {
            return (GetCalls(OUTGOING_CALLS_FILE, ""));
        }

        public CallLogEntry[] GetReceivedCalls()
        {
            return (GetCalls(RECEIVED_CALLS_FILE, ""));
        }

        public bool PhoneRadioOff()
        {
            // The device cannot switch off the radio so return false
            return (false);
        }

        public bool Voicemails()
        {
            // The voicemail flag is reported only while Lockdown is the home screen.
            return (mbrMessageWaitingIndicator && PlatformDeviceDetails.LockdownIsHomeScreen());
        }

        public bool MissedCalls()
        {
            return (mbrMissedCallsIndicator && PlatformDeviceDetails.LockdownIsHomeScreen());
        }

        public void ResetMissedCalls()
        {
            mbrMissedCallsIndicator = false;
        }

        public static bool EnableSMS(ref bool SoftResetRequired)
        {
            return false;
        }

        public void TurnOnRadio()
        {
            // needs to match pda really
            // radio cant be switched off on platform, so this isnt used
        }

        // Dual Activity Call Entry
        public static void returnToCallScreen()
        {        
            Intent newIntent = new Intent(Android.Content.Intent.ActionCallButton);
            newIntent.AddFlags(ActivityFlags.NewTask);
            Application.Context.StartActivity(newIntent);
        }

        // Placed in PhonePackage for consistency with PDA
        public void Vibrate()
        {
            vibrator = (Android.OS.Vibrator)Application.Context.GetSystemService("vibrator");
            vibrator.Vibrate(200);
        }

        /// <summary>
        /// Reports no coverage when the connection type is neither WiFi nor mobile data.
        /// </summary>
        public bool NoCoverage()
        {
            return ((PlatformCommunication.getConnectionType() != PlatformCommunication.ConnectionType.Wifi)
                && (PlatformCommunication.getConnectionType() != PlatformCommunication.ConnectionType.MobileData));
        }

        public static int GsmSignalStrength()
        {
            return (mbrGsmSignalStrength);
        }

        public void DialNumber(String TelephoneNumber)
        {
            // Set a flag that a dialog might need to popup.  This will ensure that the Lockdown doesn't pull focus.
            TsStateSettings.TemporarilyUnlockLockdown = true;
            // Spaces are removed before the number is used, so " 01234 567 " becomes
            // "tel:01234567". ActionDial opens the dialer with the number filled in and does not
            // place the call.
            String number = "tel:" + TelephoneNumber.Trim().Replace(" ", "");
            var uri = Android.Net.Uri.Parse(number);
            var whatever = new Intent(Intent.ActionDial, uri);

            // NewTask is required because the activity is started from the application context
            // rather than from an activity.
            whatever.AddFlags(ActivityFlags.NewTask);

            mbrLastCallNumber = TelephoneNumber.Trim().Replace(" ", "");
            // The outgoing entry is logged when the dialer is opened, whether or not the user then
            // places the call.
            registerCallEntry(OUTGOING_CALLS_FILE, TelephoneNumber.Trim().Replace(" ", ""));

            mbrCallingNumber = true;

            // The dialer is started after a 300 ms delay, on the current activity's UI thread.
            new System.Threading.Thread(new System.Threading.ThreadStart(delegate ()
            {
                System.Threading.Thread.Sleep(300);
                TsActivity.CurrentActivity.RunOnUiThread(() => {
                    Application.Context.StartActivity(whatever);
                });
            })).Start();
        }

        public String PhoneVersionInfo()
        {
            return "";
        }

        public static String GetInternetCapability()
        {
            // ActiveNetwork and NetworkCapabilities need API level 21, so older devices return
            // UNSUPPORTED. Any exception, such as one raised when no network is active, is
            // reported as ERROR.
            if (PlatformDeviceDetails.getSDKVersion() >= 21)
            {
                try
                {
                    ConnectivityManager connMgr = Application.Context.GetSystemService(Context.ConnectivityService) as ConnectivityManager;
                    Network activeNetwork = connMgr.ActiveNetwork;
                    NetworkCapabilities networkCapabilities = connMgr.GetNetworkCapabilities(activeNetwork);
                    if (networkCapabilities.HasCapability(NetCapability.Internet))
                        return "ON";
                    else
                        return "OFF";
                }
                catch
                {
                    return "ERROR";
                }
            }
            else
                return "UNSUPPORTED";
        }

        private static void SetMessageWaitingIndicator(bool mwi)
        {
            mbrMessageWaitingIndicator = mwi;
        }

        private class TelephoneStateListener : PhoneStateListener
        {
            public override void OnMessageWaitingIndicatorChanged(bool mwi)
            {
                PlatformPhone.SetMessageWaitingIndicator(mwi);
                base.OnMessageWaitingIndicatorChanged(mwi);
            }

            public override void OnSignalStrengthsChanged(SignalStrength signalStrength)
            {
                base.OnSignalStrengthsChanged(signalStrength);
                // Stores the raw GSM value for GsmSignalStrength to read.
                mbrGsmSignalStrength = signalStrength.GsmSignalStrength;
            }
        }

        /// <summary>
        /// Runs on a new thread so that the contact lookup and the file rewrite don't block the
        /// caller; a failure is sent as a diagnostic email rather than thrown.
        /// </summary>
        private static void registerCallEntry(String filename, String phoneNumber)
        {
            new System.Threading.Thread(new System.Threading.ThreadStart(delegate ()
            {
                try
                {
                    PlatformFile sr = new PlatformFile(filename); 

                    String callerName = PlatformContactList.lookupContactName(phoneNumber);
                    // A '/' in a contact name would add a field to the line and make GetCalls
                    // reject it, so it is replaced with '-'.
                    callerName = callerName.Replace('/', '-');
                    String toAdd = phoneNumber + "/" + callerName + "/" + TsPlatform.PlatformDateTime.Now().TicksAsString();

                    bool notLockdown = PlatformDeviceDetails.LockdownIsInstalled();
                    // Reduces to: write when LockdownIsInstalled is true, or when the contact name
                    // is not "unknown".
                    if (notLockdown ||
                        (!notLockdown && callerName.ToLower() != "unknown"))
                    {
                        if (!sr.Exists())
                        {
                            sr.CreateTextFileAndOpenForWrite();
                            sr.WriteLine(toAdd);
                            sr.Close();
                        }
                        else
                        {
                            // The newest entry goes first: the file is read, deleted and recreated
                            // with the new line followed by at most 15 old lines. With 15 lines
                            // already present, the result is the new line plus all 15; with 16,
                            // the oldest line is dropped.
                            sr.OpenTextFileForRead();
                            String[] lines = sr.TextFileContentArray();
                            sr.Close();
                            sr.Delete();
                            sr.CreateTextFileAndOpenForWrite();
                            sr.WriteLine(toAdd);
                            for (int i = 0; i < lines.Length && i < MAX_LOG_ENTRIES; i++)
                                sr.WriteLine(lines[i]);
                            sr.Close();
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // Don't kill the driver if this logs file is malformed in any way possible
                    TsCommunications.QueueDiagnosticEmail(new PlatformException(ex));
                }
            })).Start();
        }

        private static void removeReceivedCall(String phoneNumber)
        {
            // Rewrites the received log from GetCalls output, leaving out entries for the given
            // number.
            PlatformPhone.CallLogEntry[] startDir = GetCalls(RECEIVED_CALLS_FILE, phoneNumber);
            PlatformFile sr = new PlatformFile(RECEIVED_CALLS_FILE);
            if (sr.Exists())
            {
                sr.Delete();
                sr.CreateTextFileAndOpenForWrite();

                int count = 0;
                foreach (PlatformPhone.CallLogEntry call in startDir)
                {
                    // The pre-increment means the last entry of the array is not written; every
                    // line written gets the current time instead of its stored ticks.
                    if (++count != startDir.Count())
                    {
                        String toAdd = call.CallerNumber + "/" + call.CallerName + "/" + TsPlatform.PlatformDateTime.Now().TicksAsString();
                        sr.WriteLine(toAdd);

                    }
                }
                sr.Close();
            }
        }

        /// <summary>
        /// Parses lines of the form number/name/ticks. Blank lines are skipped, lines without
        /// exactly three parts are logged and dropped, and an entry whose number equals
        /// excludeNumber is left out.
        /// </summary>
        private static PlatformPhone.CallLogEntry[] GetCalls(String filename, String excludeNumber)
        {
            List<PlatformPhone.CallLogEntry> startDir = new List<PlatformPhone.CallLogEntry>();

            PlatformFile sr = new PlatformFile(filename);
            if (sr.Exists())
            {
                sr.OpenTextFileForRead();
                String[] entireFile = sr.TextFileContentArray();

                foreach (String num in entireFile)
                {
                    PlatformPhone.CallLogEntry newEntry = new PlatformPhone.CallLogEntry();

                    // parts[1] is read before the length check at 981, so every non-blank line
                    // needs at least one '/'.
                    String[] parts = num.Split('/');
                    if (num.Trim() == "")
                        continue;

                    if (parts[1].ToLower() == "unknown")
                        newEntry.CallerID = enumCallerIDType.Unavailable;
                    else
                        newEntry.CallerID = enumCallerIDType.Available;

                    if (parts.Length == 3)
                    {
                        newEntry.CallerNumber = parts[0];
                        newEntry.CallerName = parts[1];
                        newEntry.StartTime = new TsPlatform.PlatformDateTime(parts[2]);

                        if (newEntry.CallerNumber != excludeNumber)
                            startDir.Add(newEntry);
                    }
                    else
                        TsLogger.LogGeneralLog("Contact error : Too many parts to contact string : " + num);
                }

                sr.Close();
            }

            return (startDir.ToArray());
        }

        private static void DeleteCallLogEntry(String filename, int deleteIndex)
        {
            try
            {
                PlatformFile sr = new PlatformFile(filename);
                if (sr.Exists())
                {
                    sr.OpenTextFileForRead();
                    String[] lines = sr.TextFileContentArray();
                    sr.Close();
                    sr.Delete();

                    sr.CreateTextFileAndOpenForWrite();
                    for (int i = 0; i < lines.Length && i < MAX_LOG_ENTRIES; i++)
                        if (i != deleteIndex)
                            sr.WriteLine(lines[i]);
                    sr.Close();
                }
            }
            catch (System.Exception ex)
            {
                // Don't kill the driver if this logs file is malformed in any way possible
                TsCommunications.QueueDiagnosticEmail(new PlatformException(ex));
            }
        }

        private static void DeleteAllCallLogs(String filename)
        {
            try
            {
                PlatformFile sr = new PlatformFile(filename);
                if (sr.Exists())
                {
                    sr.Delete();
                    // No stream is open at this point, and Close only disposes streams that aren't
                    // null, so this call does nothing.
                    sr.Close();
                }
            }
            catch (System.Exception ex)
            {
                // Don't kill the driver if this logs file is malformed in any way possible
                TsCommunications.QueueDiagnosticEmail(new PlatformException(ex));
            }
        }

        public static void DeleteMissedCallEntry(int index)
        {
            DeleteCallLogEntry(MISSED_CALLS_FILE, index);
        }

        public static void DeleteMissedCallLogs()
        {
            DeleteAllCallLogs(MISSED_CALLS_FILE);
        }

        public static bool LaunchVodafoneCallPlusHistoryActivity()
        {
            try
            {
                Intent newIntent = new Intent();

                // Lets make a launch intent for CallPlus
                newIntent.SetAction(Intent.ActionView);
                // Starts one external activity by its explicit package and class name; a failure,
                // such as that package being absent, is logged and returns false.
                newIntent.SetComponent(new ComponentName("com.vodafone.messaging", "com.vodafone.callplus.phone.activity.MainActivity"));
                newIntent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ExcludeFromRecents);

                // Shove the intent out there
                Application.Context.StartActivity(newIntent);
            }
            catch (System.Exception ex)
            {
                TsLogger.LogGeneralLog("Exception thrown in platformPhone LauchVodfoneCallPlusHistoryActivity(). Exception = " + ex);
                return false;
            }

            return true;
        }

        public static bool LaunchCallHistoryActivity()
        {
            try
            {
                Intent newIntent = new Intent();

                // Lets make a launch intent for the Call History
                newIntent.SetAction(Intent.ActionView);
                // Viewing the call log content URI opens whichever system app handles the call
                // history.
                newIntent.SetData(CallLog.Calls.ContentUri);
                newIntent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ExcludeFromRecents);

                // Shove the intent out there
                Application.Context.StartActivity(newIntent);
            }
            catch (System.Exception ex)
            {
                TsLogger.LogGeneralLog("Exception thrown in platformPhone LaunchSamsungCallHistoryActivity(). Exception = " + ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Called from incom,mg call listener inside application module.
        /// </summary>
        /// <param name="state">The current call state</param>
        /// <param name="incomingNumber">The number calling in, on the line as we are outbound</param>
        public static void ProcessCall(CallState state, string incomingNumber)
        {
            // If the phone rings, last incoming number is rubbish
            if (state == CallState.Ringing)
            {
                // Some devices report ringing without a number; in that case mbrLastIncomingNumber
                // is set to null so that no entry is logged for this call.
                if (!string.IsNullOrEmpty(incomingNumber))
                {
                    mbrLastIncomingNumber = incomingNumber;
                    mbrLastCallNumber = incomingNumber;
                }
                else
                    mbrLastIncomingNumber = null;
            }
            // Offhook means they either made or answered a call
            else if (state == CallState.Offhook)
            {
                // If this was a ringing call, then it was answered, so register
                if (mbrLastIncomingNumber != null)
                {
                    // Ringing followed by off-hook means the call was answered, so it is logged as
                    // received and the number is cleared. The idle that follows therefore does not
                    // log it as missed.
                    registerCallEntry(RECEIVED_CALLS_FILE, mbrLastIncomingNumber);
                    mbrLastIncomingNumber = null;
                }
            }
            // If now idle, then either they made a call or they missed someone
            else if ((state == CallState.Idle) &&
                     (mbrLastIncomingNumber != null) &&
                     (mbrPreviousPhoneState == CallState.Ringing))
            {
                // If last incoming call isn't null it was actually a missed call
                registerCallEntry(MISSED_CALLS_FILE, mbrLastIncomingNumber);

                // Update missed symbol
                mbrMissedCallsIndicator = true;
                mbrLastIncomingNumber = null;
            }
            // Updated last on every call, so the idle branch above still sees the state from
            // before this call.
            mbrPreviousPhoneState = state;
        }

        /// <summary>
        /// Whether a call placed from the application is treated as active.
        /// </summary>
        public static bool IsCallActive(Android.Content.Context context)
        {
            // Both branches return the flag that DialNumber sets.
            if (NorreLio.LockEnforcer.LockdownInstalled())
            {
                return mbrCallingNumber;
            }
            else
            {
                return mbrCallingNumber;
            }
        }
    }
}
