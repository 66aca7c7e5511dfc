/*
 * Keeps the phone's data connection set up. SetNetwork points the access point at a named carrier,
 * then saves that choice and the matching voicemail number. A background one-second tick,
 * registered by Initialise, turns the radio back on whenever it finds it off. The shared
 * mbrInhibitAutoRadioOn flag is raised while SetNetwork runs, so the tick leaves the radio alone
 * during the change. HandleCommunicationException decides after a failed send whether to retry and
 * what to tell the user.
 */
using System;
using TsPlatform;


namespace TelveTix
{
    public static class TsConnectionManagement
    {
        /// <summary>
        /// Read by the tick handler; set only for the span of SetNetwork.
        /// </summary>
        private static bool mbrInhibitAutoRadioOn;

        public static void Initialise()
        {
            TsSystemTimers.BackgroundTimer.OneSecondTick.AddEventHandler(new mbrTimer_Tick());
        }

        public static void SetNetwork(string NewValue)
        {
            mbrInhibitAutoRadioOn = true;
            PlatformAPNSetup APN = new PlatformAPNSetup();

            // Only these six exact, case-sensitive names change the access point; any other value
            // skips the APN step but is still saved and passed on for the voicemail number.
            if (NewValue == "Orange")
            {
                APN.SetAccessPoint("Orange");
            }

            else if (NewValue == "Internet VPN")
            {
                APN.SetAccessPoint("Internet VPN");
            }
            else if (NewValue == "Vodafone")
            {
                APN.SetAccessPoint("Vodafone");
            }
            else if (NewValue == "T-mobile")
            {
                APN.SetAccessPoint("T-mobile");
            }
            else if (NewValue == "O2")
            {
                APN.SetAccessPoint("O2");
            }
            else if (NewValue == "BT")
            {
                APN.SetAccessPoint("BT");
            }

            TsPersistentSettings.NetworkAlreadySet.Value = NewValue;
            SetVoicemailNumber(NewValue);
            mbrInhibitAutoRadioOn = false;
        }

        /// <summary>
        /// A name matched by none of the branches leaves the stored voicemail number unchanged.
        /// </summary>
        public static void SetVoicemailNumber(string network)
        {
            if (network == "Orange")
            {
                TsPersistentSettings.VoicemailNumber.Value = "123";
            }
            else if (network == "Internet VPN")
            {
                TsPersistentSettings.VoicemailNumber.Value = "123";
            }
            else if (network == "Vodafone")
            {
                TsPersistentSettings.VoicemailNumber.Value = "121";
            }
            else if (network == "T-mobile")
            {
                TsPersistentSettings.VoicemailNumber.Value = "123";
            }
            else if (network.IndexOf("O2") != -1)
            {
                TsPersistentSettings.VoicemailNumber.Value = "901";
            }
            else if (network == "BT")
            {
                TsPersistentSettings.VoicemailNumber.Value = "1571";
            }
        }

        /// <summary>
        /// Coverage is checked first, and that path does not touch RetryCount. The post-increment
        /// compares the old count: 0 through 3 each sleep 5 seconds and ask for a retry. Starting
        /// from 0, the fifth failure (count 4) gives up and sets the message.
        /// </summary>
        public static void HandleCommunicationException(PlatformException theException, ref string UserMessage, ref bool RetrySend, ref int RetryCount)
        {
            PlatformPhone Phone = new PlatformPhone();

            if (Phone.NoCoverage())
            {
                RetrySend = false;
                UserMessage = "There is no network coverage at present. Please move to a different location or retry later";
                return;
            }
            if (RetryCount++ <= 3)
            {
                PlatformThread.Sleep(5000);
                RetrySend = true;
                return;
            }
            else
            {
                RetrySend = false;
                UserMessage = "An unexpected network error occurred connecting to " + TsPersistentSettings.Server.Value + ". Please move to a different location or retry later";

                // Errors while queuing the email are swallowed, so RetrySend and UserMessage still
                // reach the caller.
                try
                {
                    TsCommunications.QueueDiagnosticEmail(theException);
                }
                catch
                {
                }
            }
        }


        private class mbrTimer_Tick : TsPlatform.TsEvent.EventHandler
        {
            public override void EventFired()
            {
                var Phone = new PlatformPhone();
                if (Phone.PhoneRadioOff() && !mbrInhibitAutoRadioOn)
                {
                    TsPhoneUtilities.TurnOnRadio();
                }
            }
        }
    }
}
