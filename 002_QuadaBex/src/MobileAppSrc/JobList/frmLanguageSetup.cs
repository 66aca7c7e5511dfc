/*
 * Holds one entry button bound to the persisted language setting. When that value changes, the
 * translation language is switched, the text-to-speech language is also switched if that setting
 * starts with "enable", and the static LanguagesChanged action is invoked if one is assigned.
 * showLanguageOptions lets another form open the chooser directly.
 */
namespace TelveTix
{
    public class frmLanguageSetup : TsPanelForm
    {
        private TsEntryButton mbrLanguageButton;

        public frmLanguageSetup(TsForm ParentTsForm)
            : base(ParentTsForm, "Language Settings", TsPanel.enmBackoutOptions.EnableBackout, true)
        {
            mbrLanguageButton = new TsEntryButton("mbrLanguageButton", 0, 0, 220, 60, TsPersistentSettings.Language, false, false);
            mbrLanguageButton.ValueChanged.AddEventHandler(new mbrLanguageButton_ValueChanged(), this);
            
            Panel.AddObject(mbrLanguageButton);
        }

        public void showLanguageOptions(TsForm parent)
        {
            // The button is re-parented to the caller and a press is simulated, so the chooser
            // opens over the calling form.
            mbrLanguageButton.ParentForm = parent;
            mbrLanguageButton.HandleMouseDown();
        }

        private class mbrLanguageButton_ValueChanged : TsPlatform.TsEvent.EventHandler
        {
            public override void EventFired(ref object Param1)
            {
                TsTranslation.setLanguage(TsPersistentSettings.Language.Value, false);

                if (TsPersistentSettings.TextToSpeech.Value.ToLower().StartsWith("enable"))
                {
                    TsPlatform.PlatformTextToSpeech.getInstance().setLanguage(TsPersistentSettings.Language.Value);
                }

                if (LanguagesChanged != null)
                {
                    LanguagesChanged();
                }
            }
        }

        /// <summary>
        /// This field is static, so one action is shared by every instance.
        /// </summary>
        public static System.Action LanguagesChanged;
    }
}
