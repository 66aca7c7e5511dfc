/*
 * A singleton wrapper around Android TextToSpeech that also runs as a Java thread. Once triggered,
 * the thread creates the engine and polls each second until it exists. When the engine reports
 * success, OnInit applies the stored locale or English through updateLanguage. That step sets the
 * static available and install-required flags and marks the language as settled. voice speaks only
 * when an engine exists and no language data is missing. All status flags are static and shared.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Speech.Tts;
using Android.Views;
using Android.Widget;

using Java.Util;


namespace TsPlatform
{
/// <summary>
/// Summary description for PlatformTextToSpeech.
/// </summary>
public class PlatformTextToSpeech: Java.Lang.Thread, TextToSpeech.IOnInitListener
{
    // indicates whether TTS is avaliable or not
    private static bool mbrAvaliable = false;
    // indicates whether TTS request for install
    private static bool mbrInstallRequired = false;

    // indicates whether TTS is init'ing
    private static bool mbrInitInProgress = false;

    // indicates whether TTS language has been definitely decided
    private static bool mbrLanguageSetFinished = false;


    // Our TTS object.
    private static TextToSpeech mbrTTS = null;
    // The langauge requested.
    private Java.Util.Locale mbrLanguage = null;

    // Singleton structure
    private static PlatformTextToSpeech instance = null;

    /// <summary>
    /// Set by the constructor and read through HasStarted; the static hasStarted method does not
    /// read it and returns false.
    /// </summary>
    private static bool mbrHasStarted = false;


    /// <summary>
    /// Tells the run loop to create an engine on its next pass; cleared right after creation.
    /// </summary>
    private static bool mbrRetryFlag = false;

    // Implements OnInitListener
    // Called to signal the completion of the Text-To-Speech engine initialization.
    public void OnInit(OperationResult result)
    {
        // A failed result leaves mbrLanguageSetFinished false, so callers polling
        // isLanguageSetFinished keep waiting.
        mbrLanguageSetFinished = false;
        mbrInitInProgress = false;
        if(result == OperationResult.Success)
        {
            mbrInitInProgress = false;

            if(mbrTTS == null)
            {
                // well, it failed
                mbrLanguageSetFinished = true;
                return;
            }

            // Need to call updateLanguage after
            // tts engine has finished initializing.
            updateLanguage(mbrLanguage == null ? Java.Util.Locale.English : mbrLanguage);
        }
    }

    public bool HasStarted
    {
        get{ return mbrHasStarted; }
    }

    /// <summary>
    /// Creates the instance lazily on first use; creating it does not start the thread or the
    /// engine.
    /// </summary>
    public static PlatformTextToSpeech getInstance()
    {
        if(instance == null)
        {
            instance = new PlatformTextToSpeech();
        }

        return instance;
    }

    public PlatformTextToSpeech()
    {
        mbrHasStarted = true;
    }

    /// <summary>
    /// Does nothing once an engine exists, and starts the thread only if it is not already running.
    /// </summary>
    private void triggerInit()
    {
        if(mbrTTS == null)
        {
            mbrInitInProgress = true;
            mbrRetryFlag = true;

            if(!IsAlive)
            {
                Start();
            }
        }
    }

    public override void Run()
    {
        run();
    }

    /// <summary>
    /// The loop ends on the pass after the engine is assigned, so in practice it creates one engine
    /// and exits.
    /// </summary>
    public void run()
    {
        while(mbrTTS == null)
        {
            if(mbrRetryFlag)
            {
                mbrTTS = new TextToSpeech(Application.Context, this);
                mbrRetryFlag = false;
            }

            try
            {
                Sleep(1000);
            }
            catch(Exception)
            {
            }
        }
    }

    public static bool hasStarted()
    {
        return false;
    }

    public bool installTTSSupportFromApk()
    {
        return true;
    }

    public bool installTTSSupportFromMarket()
    {
        if(mbrInstallRequired)
        {
            PlatformApplication platformApplication = new PlatformApplication();
            platformApplication.DownloadFromMarket("com.svox.langpack.installer");
        }

        return true;
    }


    public bool isAvaliable()
    {
        return mbrAvaliable;
    }

    /// <summary>
    /// QueueMode.Flush drops any speech still queued. Returns false before initialisation or when
    /// language data must be installed.
    /// </summary>
    public bool voice(string toBeSpoken)
    {
        if(mbrInstallRequired || mbrTTS == null)
        {
            return false;
        }

        mbrTTS.Speak(toBeSpoken, QueueMode.Flush, null);
        return true;
    }

    /// <summary>
    /// Ignores its argument and always requests English.
    /// </summary>
    public bool setLanguage(string language)
    {
        updateLanguage(Locale.English);
        return true;
    }

    public bool isInitInProgress()
    {
        return mbrInitInProgress;
    }

    public bool isInstallRequired()
    {
        return mbrInstallRequired;
    }

    public bool isLanguageSetFinished()
    {
        return mbrLanguageSetFinished;
    }


    // Update language on user's demand.
    // Creates the engine first if needed; the language is then applied from OnInit.
    private void updateLanguage(Java.Util.Locale lang)
    {
        if(mbrLanguage != lang)
        {
            // With no engine yet, it only creates one and returns without marking the language as
            // settled; OnInit then calls back into this method.
            if(mbrTTS == null)
            {
                mbrTTS = new TextToSpeech(Application.Context, this);
                return;
            }

    #pragma warning disable 612,618
            // The deprecated-API warning is suppressed around this availability check.
            LanguageAvailableResult ttsAvailability = mbrTTS.IsLanguageAvailable(lang);
            switch(ttsAvailability)
            {
                case LanguageAvailableResult.Available:
                case LanguageAvailableResult.CountryAvailable:
                case LanguageAvailableResult.CountryVarAvailable:
                {
                    mbrLanguage = lang;
                    mbrTTS.SetLanguage(mbrLanguage);
                    mbrAvaliable = true;
                    mbrInstallRequired = false;
                    break;
                }

                // Missing or unsupported data marks an install as needed, which blocks voice and
                // makes installTTSSupportFromMarket open the market.
                case LanguageAvailableResult.MissingData:
                case LanguageAvailableResult.NotSupported:
                {
                    mbrAvaliable = false;
                    mbrInstallRequired = true;
                    break;
                }
            }
        }
    #pragma warning restore 612,618

        // Also reached when lang matches the current language, so repeated requests still count as
        // settled.
        mbrLanguageSetFinished = true;
    }

}
}
