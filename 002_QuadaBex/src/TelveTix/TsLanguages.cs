/*
 * Keeps a local translations file in step with a server copy, and maps native language names to
 * flag image resources and to English language names. updateTranslations compares a stored
 * last-modified marker with one read from the server. When they differ, it downloads the
 * translations file, re-applies the stored language and rebuilds the language options, then saves
 * the server marker locally. The two lookup methods build their dictionaries on each call and fall
 * back when a name is unknown.
 */
namespace TelveTix
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TsPlatform;

    public class TsLanguages
    {
        // file format translations.txt

        private static PlatformFile mbrLanguageLocalFile = new PlatformFile("\\Storage Card\\Languages\\translations.txt", false);

        /// <summary>
        /// Holds the server marker saved by the previous update; it is compared as a whole trimmed
        /// string, not parsed as a date.
        /// </summary>
        private static PlatformFile mbrLocalVersionFile = new PlatformFile("\\Storage Card\\Languages\\Version.txt", false);

        private static PlatformCommunication mbrCommunicationPlatform = new PlatformCommunication();

        public static void updateTranslations()
        {
            // download the language file and put it in the correct folder
            // get the last modified date for the file and compare it to one read from the server, if they are the same the translations
            // are up to date, if not download the new file.

            string theLocalLastModified = "";
            string theServerLastModified = "";

            // With no version file the local marker stays empty, so any non-empty server marker
            // causes a download.
            if(mbrLocalVersionFile.Exists())
            {
                mbrLocalVersionFile.OpenTextFileForRead();
                theLocalLastModified = mbrLocalVersionFile.TextFileContents().Trim();
                mbrLocalVersionFile.Close();
            }
            // The scheme switches on legacy mode; both the marker and the translations file are
            // fetched under this base.
            string theBaseUri = (TsCommunications.IsLegacyMode() ? "http" : "https") + "://downloads.example/MobileLanguages/";
            theServerLastModified = new PlatformCommunication().ReadTextFileFromServer(theBaseUri + "LastModified.txt").Trim();

            // An empty server marker skips the download even when it differs from the local one,
            // leaving the current translations file in place.
            if (theLocalLastModified != theServerLastModified && !string.IsNullOrEmpty(theServerLastModified))
            {
                mbrCommunicationPlatform.GetFileFromServer(theBaseUri + "translationsUTF8WithHeaders.txt", mbrLanguageLocalFile.GetFullPathName());

                // If we had Български but it doesn't exist after the update then change the stored value
                try
                {
                    // A stored English name "Bulgarian" is switched to the native name once the
                    // new file offers it; any exception is swallowed so setLanguage and the
                    // options refresh below still run.
                    if (TsTranslation.getAvaliableLanguages(false, false).contains("Български") && TsPersistentSettings.Language.Value == "Bulgarian")
                    {
                        TsPersistentSettings.Language.Value = "Български";
                    }
                }
                catch
                {

                }

                // Re-applies the stored language so the newly downloaded file takes effect.
                TsTranslation.setLanguage(TsPersistentSettings.Language.Value, false);

                // Update the options array
                TsPersistentSettings.Language.SetOptionsArray(TsTranslation.getAvaliableLanguages(true, true).Where(lang => lang != "עברית").ToArray());
            }
            if (mbrLocalVersionFile.Exists())
            {
                mbrLocalVersionFile.Delete();
            }

            // Runs whether or not a download happened; the file is deleted first and recreated, so
            // it holds only the latest server marker.
            mbrLocalVersionFile.CreateTextFileAndOpenForWrite();
            mbrLocalVersionFile.WriteLine(theServerLastModified);
            mbrLocalVersionFile.Close();
        }

        /// <summary>
        /// With no name, the stored language setting is looked up instead; names are trimmed but
        /// matched case-sensitively, so " Polski " gives "flag_poland" while an unlisted name gives
        /// "flag_english".
        /// </summary>
        public static string getFlagResource(string name = "")
        {
            Dictionary<string, string> theFlags = new Dictionary<string, string>()
            {
                { "English", "english" },
                { "Français", "france" },
                { "Nederlands", "netherlands" },
                { "Íslenska", "iceland" },
                { "Polski", "poland" },
                { "Svenska", "sweeden" },
                { "русский", "russian" },
                { "Română", "romania" },
                { "čeština", "czech" },
                { "Suomi", "finland" },
                { "Deutsch", "german" },
                { "Español", "spain" },
                { "Magyar", "hungary" },
                { "Italiano", "italy" },
                { "lietuvių", "lithuania" },
                { "dansk", "denmark" },
                { "Български", "bulgaria" },
                { "norsk", "norway" }
            };


            if (string.IsNullOrEmpty(name))
            {
                if (theFlags.ContainsKey(TsPersistentSettings.Language.Value.Trim()))
                {
                    return "flag_" + theFlags[TsPersistentSettings.Language.Value.Trim()];
                }
            }
            else
            {
                if (theFlags.ContainsKey(name.Trim()))
                {
                    return "flag_" + theFlags[name.Trim()];
                }
            }

            // Use the default image
            return "flag_english";
        }

        /// <summary>
        /// Unlike getFlagResource, no trimming is done; an unlisted name comes back unchanged, e.g.
        /// "Deutsch" gives "German" but "Gaeilge" gives "Gaeilge". Two Romanian spellings both map
        /// to "Romanian".
        /// </summary>
        public static string getTranslationLanguage(string langauge)
        {

            Dictionary<string, string> theLanguage = new Dictionary<string, string>()
            {
                { "English", "English" },
                { "Français", "French" },
                { "Nederlands", "Dutch" },
                { "Íslenska", "Icelandic" },
                { "Polski", "Polish" },
                { "Svenska", "Swedish" },
                { "русский", "Russian" },
                { "Româna", "Romanian" },
                { "Română", "Romanian" },
                { "čeština", "Czech" },
                { "Suomi", "Finnish" },
                { "Deutsch", "German" },
                { "Español", "Spanish" },
                { "Magyar", "Hungarian" },
                { "Italiano", "Italian" },
                { "lietuvių", "Lithuanian" },
                { "dansk", "Danish" },
                { "Български", "Bulgarian" },
                { "norsk", "Norwegian" }
            };

            return theLanguage.GetValueOrDefault(langauge, langauge);
        }
    }
}
