/*
 * Builds a sound settings panel whose option buttons are bound to persistent settings, with extra
 * controls only on Android. When the lockdown home screen is in use, it adds a volume picker for
 * each of the ringer, media and notification streams whose maximum volume is above zero. Otherwise
 * it shows the play-alerts option instead. Helper methods turn volume levels into picker labels
 * ("Silent", numbers, "Max") and back, reading the shared PlatformSound instance. Changing one
 * stream sets its level, waits half a second and refreshes the other pickers from the device.
 * Enabling text-to-speech waits for the engine and may install language support.
 */
namespace TelveTix;

using System;
using TsPlatform;
using static TelveTix.TsPersistentSettings;
using static TsPlatform.TsPersistentSetting;

public class frmSoundSetup : TsPanelForm
{
    /// <summary>
    /// Created only on the Android home-screen path. The volume helpers and handlers dereference
    /// it, and they run only after volume pickers have been built there.
    /// </summary>
    private PlatformSound soundSettings;
    private readonly TsOptionButton mbrSoundButton = new TsOptionButton("mbrSoundButton", SoundSetting);
    private readonly TsOptionButton mbrTextToSpeechButton = new TsOptionButton("mbrTextToSpeechButton", TextToSpeech);
    private readonly TsOptionButton mbrVibrateOnAlert = new TsOptionButton("mbrVibrateOnAlert", VibrateOnAlert);
    private readonly TsOptionButton mbrEnableAlerts = new TsOptionButton("mbrEnableAlerts", PlayAlerts);
    /// <summary>
    /// Each picker stays null unless its stream's maximum is above zero, which is why handlers
    /// null-check before refreshing.
    /// </summary>
    private TsEntryButton mbrRingerVolume;
    private TsEntryButton mbrMediaVolume;
    private TsEntryButton mbrNotificationVolume;

    public frmSoundSetup(TsForm ParentForm)
    : base(ParentForm, "Sound Settings", TsPanel.enmBackoutOptions.EnableBackout)
    {
        // The sound option is added on every platform; the remaining options appear only on
        // Android.
        this.Panel.AddObject(this.mbrSoundButton);
        if (PlatformDeviceDetails.DeviceIsAndroid())
        {
            this.mbrTextToSpeechButton.ValueChanged.AddEventHandler(new mbrTextToSpeechButton_ValueChanged(), this);
            this.Panel.AddObject(this.mbrTextToSpeechButton);
            this.Panel.AddObject(this.mbrVibrateOnAlert);
            if (PlatformDeviceDetails.LockdownIsHomeScreen())
            {
                this.soundSettings = new PlatformSound();
                // A stream reporting a maximum of zero gets no picker.
                if (this.soundSettings.getMaxVolume(PlatformSound.Types.Ringer) > 0)
                {
                    this.mbrRingerVolume = new TsEntryButton("mbrRingerVolume", 0, 195, 220, 60, "Ringer Volume", this.volumeValueDescription(PlatformSound.Types.Ringer),
                                                             enmKeyBoardOption.None, null, this.getVolumeOptions(PlatformSound.Types.Ringer), false, false, true);
                    this.mbrRingerVolume.ValueChanged.AddEventHandler(new mbrRigerVolumeButton_ValueChanged(), this);
                    this.Panel.AddObject(this.mbrRingerVolume);
                }
                if (this.soundSettings.getMaxVolume(PlatformSound.Types.Media) > 0)
                {
                    this.mbrMediaVolume = new TsEntryButton("mbrMediaVolume", 0, 195, 220, 60, "Media Volume", this.volumeValueDescription(PlatformSound.Types.Media),
                                                            enmKeyBoardOption.None, null, this.getVolumeOptions(PlatformSound.Types.Media), false, false, true);
                    this.mbrMediaVolume.ValueChanged.AddEventHandler(new mbrMediaVolumeButton_ValueChanged(), this);
                    this.Panel.AddObject(this.mbrMediaVolume);
                }
                if (this.soundSettings.getMaxVolume(PlatformSound.Types.Notification) > 0)
                {
                    this.mbrNotificationVolume = new TsEntryButton("mbrNotificationVolume", 0, 195, 220, 60, "Notification Volume", this.volumeValueDescription(PlatformSound.Types.Notification),
                                                                   enmKeyBoardOption.None, null, this.getVolumeOptions(PlatformSound.Types.Notification), false, false, true);
                    this.mbrNotificationVolume.ValueChanged.AddEventHandler(new mbrNotificationVolumeButton_ValueChanged(), this);
                    this.Panel.AddObject(this.mbrNotificationVolume);
                }
            }
            else
            {
                // only show this option when in non-homescreen mode as no sounds emitted when in homescreen mode.
                this.Panel.AddObject(this.mbrEnableAlerts);
            }
        }
    }
       
    /// <summary>
    /// Index equals volume level, so a label's position matches the level it stands for. Example:
    /// max 7 gives 8 entries, "Silent", "1" to "6", then "Max". With max 1 the loop does not run,
    /// giving "Silent" and "Max".
    /// </summary>
    private string[] getVolumeOptions(PlatformSound.Types type)
    {
        var maxVolume = this.soundSettings.getMaxVolume(type);
        var options = new string[maxVolume + 1];
        options[0] = "Silent";
        for (var i = 1; i < maxVolume; i++)
        {
            options[i] = Convert.ToString(i);
        }
        options[maxVolume] = "Max";

        return options;
    }

    /// <summary>
    /// Produces the same labels getVolumeOptions uses. Example with max 7: level 0 gives "Silent",
    /// 7 gives "Max", 3 gives "3".
    /// </summary>
    private string volumeValueDescription(PlatformSound.Types type)
    {
        var value = this.soundSettings.getCurrentVolume(type);
        var maxValue = this.soundSettings.getMaxVolume(type);
        if (value == 0)
            return "Silent";
        else if (value == maxValue)
            return "Max";
        else
            return Convert.ToString(value);
    }

    /// <summary>
    /// Inverse of volumeValueDescription. The two labels match in any letter case. Any other text
    /// goes to Convert.ToInt32, which throws on non-numeric input.
    /// </summary>
    private int volumeDescriptionToValue(PlatformSound.Types type, string volume)
    {
        if (volume.ToLower() == "silent")
            return 0;
        else if (volume.ToLower() == "max")
            return this.soundSettings.getMaxVolume(type);
        else
            return Convert.ToInt32(volume);
    }
  
    #region class mbrRigerVolumeButton_ValueChanged

    private class mbrRigerVolumeButton_ValueChanged : TsEvent.EventHandler
    {
        public override void EventFired(ref object Param1)
        {
            var Form = (frmSoundSetup)this.ParentObject;            
            var volume = Param1.ToString();
            // Sets the ringer level, then after half a second re-reads the media and notification
            // levels so their pickers show what the device now reports.
            Form.soundSettings.setVolume(PlatformSound.Types.Ringer, Form.volumeDescriptionToValue(PlatformSound.Types.Ringer, volume));
            PlatformThread.Sleep(500);
            if (Form.mbrMediaVolume != null)
                Form.mbrMediaVolume.Value = Form.volumeValueDescription(PlatformSound.Types.Media);
            if (Form.mbrNotificationVolume != null)
                Form.mbrNotificationVolume.Value = Form.volumeValueDescription(PlatformSound.Types.Notification);
        }
    }

    #endregion

    #region class mbrMediaVolumeButton_ValueChanged

    private class mbrMediaVolumeButton_ValueChanged : TsEvent.EventHandler
    {
        public override void EventFired(ref object Param1)
        {
            var Form = (frmSoundSetup)this.ParentObject;
            var volume = Param1.ToString();
            // Same pattern as the ringer handler, refreshing the ringer and notification pickers
            // afterwards.
            Form.soundSettings.setVolume(PlatformSound.Types.Media, Form.volumeDescriptionToValue(PlatformSound.Types.Media, volume));
            PlatformThread.Sleep(500);
            if (Form.mbrRingerVolume != null)
                Form.mbrRingerVolume.Value = Form.volumeValueDescription(PlatformSound.Types.Ringer);
            if (Form.mbrNotificationVolume != null)
                Form.mbrNotificationVolume.Value = Form.volumeValueDescription(PlatformSound.Types.Notification);
        }
    }

    #endregion

    #region class mbrNotificationVolumeButton_ValueChanged

    private class mbrNotificationVolumeButton_ValueChanged : TsEvent.EventHandler
    {
        public override void EventFired(ref object Param1)
        {
            var Form = (frmSoundSetup)this.ParentObject;
            var volume = Param1.ToString();
            // Same pattern again, refreshing the ringer and media pickers afterwards.
            Form.soundSettings.setVolume(PlatformSound.Types.Notification, Form.volumeDescriptionToValue(PlatformSound.Types.Notification, volume));
            PlatformThread.Sleep(500);
            if (Form.mbrRingerVolume != null)
                Form.mbrRingerVolume.Value = Form.volumeValueDescription(PlatformSound.Types.Ringer);
            if (Form.mbrMediaVolume != null)
                Form.mbrMediaVolume.Value = Form.volumeValueDescription(PlatformSound.Types.Media);
        }
    }

    #endregion

    #region class mbrTextToSpeechButton_ValueChanged

    private class mbrTextToSpeechButton_ValueChanged : TsEvent.EventHandler
    {
        public override void EventFired(ref object Param1)
        {
            var Form = (frmSoundSetup)this.ParentObject;
            // Acts only when the persisted setting value starts with "enable" in any letter case.
            // Turning speech off does nothing here.
            if (TextToSpeech.Value.ToLower().StartsWith("enable"))
            {
                TsPleaseWaitForm.Show(Form, "");
                var myInstance = PlatformTextToSpeech.getInstance();
                myInstance.setLanguage(Language.Value);
                // Polls once a second, with no limit, until initialisation has ended and the
                // language is set.
                while (myInstance.isInitInProgress() || !myInstance.isLanguageSetFinished())
                {
                    PlatformThread.Sleep(1000);
                }
                // Then checks up to 11 more times, a second apart, starting at 10 and stopping
                // below 0. It stops early once initialisation is no longer in progress.
                var tries = 10;
                while (tries >= 0)
                {
                    tries--;
                    PlatformThread.Sleep(1000);
                    if (!myInstance.isInitInProgress())
                        break;
                }

                if (myInstance.isInstallRequired())
                {
                    // The persisted attempt count chooses the source. At counts 0 and 1 it
                    // installs from the APK and raises the count, so the third and later requests
                    // install from the market.
                    var downloadApkTries = Convert.ToInt32(LangPackDownloadAttempts.Value);
                    if (downloadApkTries < 2)
                    {
                        TsLogger.LogGeneralLog("Downloading language pack APK");
                        LangPackDownloadAttempts.Value = Convert.ToString(downloadApkTries + 1);
                        myInstance.installTTSSupportFromApk();
                    }
                    else
                    {
                        TsLogger.LogGeneralLog("Installing language pack from market");
                        myInstance.installTTSSupportFromMarket();
                    }
                }
                // The wait form closes whether or not an install was started.
                TsPleaseWaitForm.Close();
            }
        }
    }

    #endregion
}
