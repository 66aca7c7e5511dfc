// Stands in for android.speech.tts.TextToSpeech: an engine with English voices that "speaks" to the device log.
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Speech.Tts
{
    public enum OperationResult { Error = -1, Success = 0 }
    public enum QueueMode { Flush = 0, Add = 1 }
    public enum LanguageAvailableResult { NotSupported = -2, MissingData = -1, Available = 0, CountryAvailable = 1, CountryVarAvailable = 2 }

    public class TextToSpeech : Java.Lang.Object
    {
        Java.Util.Locale language = Java.Util.Locale.Us;
        /// <summary>The engine starts on the UI thread and then calls back onInit, as Android's does.</summary>
        public TextToSpeech(Context context, IOnInitListener listener) => new Handler(Looper.MainLooper).Post(() => listener.OnInit(OperationResult.Success));
        /// <summary>Everything spoken, in order.</summary>
        public static readonly List<string> Spoken = new List<string>();
        public LanguageAvailableResult IsLanguageAvailable(Java.Util.Locale loc) =>
            loc.Language != "en" ? LanguageAvailableResult.NotSupported : loc.Country == "" ? LanguageAvailableResult.Available : loc.Country == "US" || loc.Country == "GB" ? LanguageAvailableResult.CountryAvailable : LanguageAvailableResult.Available;
        public LanguageAvailableResult SetLanguage(Java.Util.Locale loc)
        {
            var r = IsLanguageAvailable(loc);
            if (r >= LanguageAvailableResult.Available) language = loc;
            return r;
        }
        public OperationResult Speak(string text, QueueMode queueMode, Bundle @params, string utteranceId)
        {
            lock (Spoken) Spoken.Add(text);
            DeviceHost.Log("speak (" + language + ") " + text);
            return OperationResult.Success;
        }
        public OperationResult Speak(string text, QueueMode queueMode, IDictionary<string, string> @params) => Speak(text, queueMode, null, null);
        public OperationResult Stop() => OperationResult.Success;

        public interface IOnInitListener : Android.Runtime.IJavaObject
        {
            void OnInit(OperationResult status);
        }
    }
}
