// Stands in for android.telephony: the device's phone (idle, not roaming); a host can ring it through TelephonyManager.SetCallState
// and signal a waiting voicemail through SetMessageWaiting.
using System;
using System.Collections.Generic;
using Android.OS;

namespace Android.Telephony
{
    public enum CallState { Idle = 0, Ringing = 1, Offhook = 2 }
    [Flags] public enum PhoneStateListenerFlags { None = 0, SignalStrength = 2, MessageWaitingIndicator = 4, CallForwardingIndicator = 8, CallState = 32, DataConnectionState = 64, SignalStrengths = 256 }

    public class SignalStrength : Java.Lang.Object
    {
        internal SignalStrength(int asu) { GsmSignalStrength = asu; }
        public int GsmSignalStrength { get; }
    }

    public class PhoneStateListener : Java.Lang.Object
    {
        public virtual void OnCallStateChanged(CallState state, string phoneNumber) { }
        public virtual void OnMessageWaitingIndicatorChanged(bool mwi) { }
        public virtual void OnSignalStrengthsChanged(SignalStrength signalStrength) { }
    }

    public class TelephonyManager : Java.Lang.Object
    {
        readonly List<(PhoneStateListener listener, PhoneStateListenerFlags events, Handler handler)> listeners = new List<(PhoneStateListener, PhoneStateListenerFlags, Handler)>();
        bool messageWaiting;
        public bool IsNetworkRoaming => false;
        public CallState CallState { get; private set; }
        /// <summary>The stand-in device: an IMEI, no SIM card (so no subscriber, operator or voicemail number).</summary>
        public string DeviceId => "358240051111110";
        public string SubscriberId => null;
        public string SimOperatorName => "";
        public string VoiceMailNumber => null;

        /// <summary>Registers a listener; it is told the current state at once (as Android does) on its thread's looper.</summary>
        public void Listen(PhoneStateListener listener, PhoneStateListenerFlags events)
        {
            var handler = new Handler(Looper.MyLooper() ?? Looper.MainLooper);
            lock (listeners) { listeners.RemoveAll(l => l.listener == listener); if (events != PhoneStateListenerFlags.None) listeners.Add((listener, events, handler)); }
            if (events.HasFlag(PhoneStateListenerFlags.CallState)) handler.Post(() => listener.OnCallStateChanged(CallState, ""));
            if (events.HasFlag(PhoneStateListenerFlags.MessageWaitingIndicator)) handler.Post(() => listener.OnMessageWaitingIndicatorChanged(messageWaiting));
            if (events.HasFlag(PhoneStateListenerFlags.SignalStrengths)) handler.Post(() => listener.OnSignalStrengthsChanged(new SignalStrength(31)));
        }

        /// <summary>Host/test: the network's voicemail waiting indicator set or cleared.</summary>
        public void SetMessageWaiting(bool mwi)
        {
            messageWaiting = mwi;
            (PhoneStateListener listener, PhoneStateListenerFlags events, Handler handler)[] ls; lock (listeners) ls = listeners.ToArray();
            foreach (var l in ls) if (l.events.HasFlag(PhoneStateListenerFlags.MessageWaitingIndicator)) l.handler.Post(() => l.listener.OnMessageWaitingIndicatorChanged(mwi));
        }

        /// <summary>Host/test: an incoming call ringing, answered (Offhook) or ended (Idle).</summary>
        public void SetCallState(CallState state, string phoneNumber)
        {
            CallState = state;
            (PhoneStateListener listener, PhoneStateListenerFlags events, Handler handler)[] ls; lock (listeners) ls = listeners.ToArray();
            foreach (var l in ls) if (l.events.HasFlag(PhoneStateListenerFlags.CallState)) l.handler.Post(() => l.listener.OnCallStateChanged(state, phoneNumber));
        }
    }
}
