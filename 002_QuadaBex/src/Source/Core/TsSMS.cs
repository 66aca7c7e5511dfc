using System;
using TsPlatform;

namespace TelveTix
{
    /// <summary>
    /// Static interface to SMS messaging functionality
    /// </summary>
    public static class TsSmsMessaging
    {
        #region Local Data
        /// <summary>
        /// Underlying platform specific SMS class...
        /// </summary>
        private static PlatformSMS mbrPlatformSMS = new PlatformSMS();
        #endregion

        #region Public members
        /// <summary>
        /// Send Text Message
        /// </summary>
        /// <param name="Address"></param>
        /// <param name="Message"></param>
        public static void SendSMS(string Address, string Message)
        {
            // This forwards to the shared platform instance, which is created once for the whole
            // class.
            mbrPlatformSMS.SendSMS(Address, Message);
        }

        /// <summary>
        /// Prepare for receiving SMS messages
        /// </summary>
        public static void Initialise()
        {
            //initialise platform SMS messaging
            PlatformSMS.Initialise();

            //intercept SMS messages
            PlatformSMS.SMSreceived.AddEventHandler(new HandleSMSReceived(), null);        //create message adaptor 
        }
        #endregion
        #region Platform SMS interface
        /// <summary>
        /// SMS message event handler to convert platform event into TS event
        /// and pass up to interested application
        /// </summary>
        private class HandleSMSReceived : TsEvent.EventHandler
        {
            /// <summary>
            /// Handles the event when it receives data from the platform
            /// </summary>
            /// <param name="Param1">sender of the message</param>
            /// <param name="Param2">message text</param>
            public override void EventFired(ref object Param1, ref object Param2)
            {
                // Both parameters must be non-null, because ToString on null throws inside the
                // handler.
                string theMessageFrom = Param1.ToString();
                string theMessageTxt = Param2.ToString();

                // Colons in the body become '.', so the colon after the sender is the only one the
                // body contributes.
                TsMessaging.StoreNewMessage("SMS from " + theMessageFrom + " : " + theMessageTxt.Replace(":", "."));
            }
        }
        #endregion
    }   
}
