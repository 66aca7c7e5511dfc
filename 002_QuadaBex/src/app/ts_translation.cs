using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using TsPlatform;
using static TelveTix.TsDrawingEnums;

namespace TelveTix
{
	public static class TsTranslation
	{
		static private string mbrDelimeter = "\t";
		public static List<string> FailedTranslations = new List<string>();
		//********************************************************************************
		static private Dictionary<string, string> mbrLookupTable;
		static private string mbrTranslateTo = "English";

        // Translations are a comma seperate text file delimited using tabs ('\t')
        // The first line contains the list of language names in use : the following rows have values for the same phrase in every language
        // The first column of every row contains the original (English) phrase.

        static private PlatformArrayList<string> mbrLanguagesAvailable = null;

		/// <summary>
		/// Only a value above zero (Report or ReportWithVehicleChecks) enables the failed-phrase
		/// log in translate.
		/// </summary>
		public enum enumReportFailedTranslation : int { NoReport = 0, Report = 1, ReportWithVehicleChecks = 2 };

		static string[] mbrDays = { "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday", "Sunday" };

        /// <summary>
        /// Returns a new list built from the cached language names, sorted and with duplicates
        /// removed. The cache itself keeps the file's column order.
        /// </summary>
        private static PlatformArrayList<string> getSortedLanguages()
        {
            PlatformSortedList languages = new PlatformSortedList();

            if (mbrLanguagesAvailable != null)
            {
                foreach (string lang in mbrLanguagesAvailable)
                {
                    if (!languages.ContainsKey(lang))
                    {
                        languages.Add(lang, lang);
                    }

                }
            }

            PlatformArrayList<string> sl = new PlatformArrayList<string>();

            foreach (DictionaryEntry de in languages) {
				sl.Add(Convert.ToString(de.Value));
	        }

            return sl;
        }

        //==============================================================================
        /// <summary>
        /// Sets the language that all assigned words will be translated into for the 
        /// rest of the current application.
        /// </summary>
        //==============================================================================
        public static void setLanguage(string languageName, bool forceReload = false)
        {
            try
            {
                // mbrTranslateTo starts as "English", so a first call for English without
                // forceReload returns here before any table is loaded. translate then only strips
                // braces.
                if ((mbrTranslateTo == languageName) && (!forceReload))
                {
                    return;
                }

                // The name is stored before it is checked against the header row. An unknown name
                // returns below and leaves the previous lookup table in place.
                mbrTranslateTo = languageName;

                // Look for an appropriate file. If it doesn't exist then use the built-in translations
                PlatformFile fileTranslations = getTranslationFile();

                string[] linesText = null;

            // The index is the column for this language in the header row. Column 0 holds the
            // English phrase used as the key.
            int languageId = getAvaliableLanguages(false, false).indexOf(languageName);
                if (languageId == -1)
                {
                    return;
                }

                if (fileTranslations == null)
                {
                    // No file, so use the built-in translations
                    linesText = PlatformTranslation.getDefaultTranslations();
                }
                else
                {
                    fileTranslations.OpenTextFileForRead();
                    string wholeText = fileTranslations.TextFileContents();
                    fileTranslations.Close();
                    // Only CRLF is treated as a row break here.
                    linesText = Regex.Split(wholeText, "\r\n");
                }

                mbrLookupTable = new Dictionary<string, string>();

                int lineNo = 0;
                foreach (string lineText in linesText)
                {
                    // The first two lines are skipped; phrase rows are read from the third line
                    // on.
                    if (lineNo++ > 1)
                    {
                        string[] parsedLine = lineText.Split(mbrDelimeter.ToCharArray());

                        // Rows with an empty key, too few columns, or an empty cell for this
                        // language are skipped. Those phrases then fall back to their original
                        // text.
                        if (!string.IsNullOrEmpty(parsedLine[0].Trim()) && parsedLine.Length > languageId && !string.IsNullOrEmpty(parsedLine[languageId].Trim()))
                        {
                            // Keys and values are stored with every {...} tag blanked to "{}", so
                            // a phrase matches whatever dynamic text was inside the braces.
                            string key = blankDynamicTags(parsedLine[0]);
                            // On duplicate keys the first row wins.
                            if (!mbrLookupTable.ContainsKey(key))
                            {
                                mbrLookupTable.Add(key, blankDynamicTags(parsedLine[languageId]));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TsCommunications.QueueDiagnosticEmail(new PlatformException(ex));
            }
        }

        private static PlatformFile getTranslationFile()
        {
            PlatformFile fileTranslations = new PlatformFile("\\\\Storage Card\\\\Languages\\\\translations.txt", false);
            
            if (fileTranslations.Exists())
            {
                return fileTranslations;
            }
            else
            {
                return null;
            }
        }

        /// The first row in the text file holds a list of all the language names.
        /// Each name should simply be seperated by a tab
        //==============================================================================
        public static PlatformArrayList<string> getAvaliableLanguages(bool forceReload = false, bool sorted = false)
        {
            if (sorted)
            {
                if (forceReload || mbrLanguagesAvailable == null)
                {
                    // Called only to fill the cache; the sorted copy is built from it below.
                    getAvaliableLanguages(forceReload, false);
                }
                return getSortedLanguages();
            }

            if ((mbrLanguagesAvailable != null) && (!forceReload))
            {
                // The cached list itself is returned, not a copy.
                return mbrLanguagesAvailable;
            }

            try
            {
                PlatformFile fileTranslations = getTranslationFile();

                string[] linesText = null;

                if (fileTranslations == null)
                {
                    linesText = PlatformTranslation.getDefaultTranslations();

                    if (linesText == null)
                    {
                        // This fallback and the one in the catch are not cached, so the next call
                        // tries the file again.
                        return new PlatformArrayList<string>() { "English" };
                    }
                }
                else
                {
                    fileTranslations.OpenTextFileForRead();
                    linesText = fileTranslations.TextFileContentArray();
                    fileTranslations.Close();
                }

                string[] firstLineText = linesText[0].Split(mbrDelimeter.ToCharArray());

                mbrLanguagesAvailable = new PlatformArrayList<string>();

                foreach (string language in firstLineText)
                {
                    mbrLanguagesAvailable.Add(language);
                }

                return mbrLanguagesAvailable;
            }
            catch
            {
                return new PlatformArrayList<string>() { "English" };
            }
        }

        // -------------------------------------------------------

        // The app calls this every time it wants to display text.
        // It will look up the text being requested and return the equiv in the current destination language (if there is one).

        //==============================================================================
        public static string translate(string toTranslate, bool recordFailedTranslation = false)
		{
			bool hasTranslated = false;
			string translation = TsTranslation.translate(toTranslate, ref hasTranslated);

            // A phrase is logged at most once per run and only for a non-English language with a
            // loaded table. Each entry is appended as "db|user|language|phrase|NL|".
            if (recordFailedTranslation && !hasTranslated && mbrLookupTable != null && !String.IsNullOrWhiteSpace(toTranslate) && (int)TsStateSettings.ReportFailedTranslation > 0 && !mbrTranslateTo.Equals("English") && !isAlreadyLogged(toTranslate))
            {
                FailedTranslations.Add(toTranslate);
                TsPersistentSettings.FailedTranslations.Value += string.Format("{0}|{1}|{2}|{3}|NL|", TsCommunications.DatabaseKey(), TsCommunications.UserKey(), mbrTranslateTo, toTranslate);
            }

			return translation;
		}

        private static bool isAlreadyLogged(string toTranslate)
        {
            if (FailedTranslations.Count > 0)
            {
                foreach (string ft in FailedTranslations)
                {
                    // This is a substring test: a phrase contained in one already logged counts as
                    // logged.
                    if (ft.Contains(toTranslate))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        //==============================================================================
        public static string translate(string toTranslate, ref bool hasTranslated, bool additionalChecks = true)
        {
            hasTranslated = false;

            if (toTranslate == null)
            {
                return toTranslate;
            }

            // An exact match returns the stored text as is, with braces unremoved.
            if (mbrLookupTable != null && mbrLookupTable.ContainsKey(toTranslate))
            {
                hasTranslated = true;
                return mbrLookupTable[toTranslate];
            }

            // For some reason the .NET functions dont work with strings that have been translates to chinese and have dynamic text in them!!!!!
            // so we have to go through these manually.
            if (additionalChecks)
            {
                string translated = convertDynamicStringV2(convertDynamicString(toTranslate, ref hasTranslated), ref hasTranslated);
                if (string.IsNullOrEmpty(translated))
                {
                    return toTranslate;
                }
                return translated;
            }

            // Inner calls pass false so they don't recurse back into the pattern matching, and
            // only strip braces on a miss.
            return removeTags(toTranslate);
        }

        //==============================================================================
        // We know the static translations contain no dynamic words. This presents us with a problem when ascertaining
        // if 'This' has been properly translated if dynamic strings are used such as : 'Hello ' + strName + '.' as Hello has been
        // translated but the dictionary dun contain a key for 'Hello John .' so we have to handle these strings on a case by 
        // case basis. The added problem is that these Dynamically generated strings have no trace back to the code generation
        // so we have to infer from the resultant string which original translate used.
        private static string convertDynamicString(string toTranslate, ref bool hasTranslated)
        {
            string[] search = { null, null, null, null, null };

            // Days of the week are translated on their own, keeping the rest of the string
            foreach (string element in mbrDays)
            {
                // Only if we find this element in toTranslate do we need translate it
                if (toTranslate.StartsWith(element))
                {
                    // Only the day name at the start is looked up; the rest of the string stays
                    // untranslated.
                    return toTranslate.Replace(element, translate(element, ref hasTranslated, false));
                }
            }

            search[0] = "Please confirm that you are definitely on site at ";

            if (toTranslate.StartsWith(search[0]))
            {
                return toTranslate.Replace(search[0], translate(search[0], ref hasTranslated, false));
            }

            string dynaOdoVar1;

            // "The Logon Odometer value of 999 is inconsistent with the Logoff Odometer value of 066"
            search[0] = "The Logon Odometer value of ";
            search[1] = " is inconsistent with the Logoff Odometer value of ";
            if (toTranslate.StartsWith(search[0]) && toTranslate.IndexOf(search[1]) != -1)
            {
                // Calculate dynamically populated Odometer value - between what we've searched for
                dynaOdoVar1 = toTranslate.Substring(search[0].Length, toTranslate.IndexOf(search[1]) - search[0].Length);
                // Recover the remainder of the unsearched portion of the original string - i.e. the second dynamically populated Odo var.
                return translate(search[0], ref hasTranslated, false) + dynaOdoVar1 +
                    translate(search[1], ref hasTranslated, false) +
                        toTranslate.Substring(search[0].Length + search[1].Length + dynaOdoVar1.Length);
            }

            // "... is currently not installed on this device."
            search[0] = " is currently not installed on this device.";
            if (toTranslate.EndsWith(search[0]))
            {
                return toTranslate.Replace(search[0], translate(search[0], ref hasTranslated, false));
            }

            // "When completed with ... please press the return key below the screen"
            search[0] = "When completed with ";
            search[1] = " please press the return key below the screen";
            if (toTranslate.StartsWith(search[0]) && toTranslate.EndsWith(search[1]))
            {
                return toTranslate.Replace(search[0], translate(search[0], ref hasTranslated, false)).Replace(search[1], translate(search[1], ref hasTranslated, false));
            }

            // "The download and installation of ... was unsuccessful."
            search[0] = "The download and installation of ";
            search[1] = " was unsuccessful.";
            if (toTranslate.StartsWith(search[0]) && toTranslate.EndsWith(search[1]))
            {
                return toTranslate.Replace(search[0], translate(search[0], ref hasTranslated, false)).Replace(search[1], translate(search[1], ref hasTranslated, false));
            }

            // "I confirm that all required vehicle checks have been performed and all defects observed reported"
            search[0] = "I confirm that all required vehicle checks have been performed and all defects observed reported";
            search[1] = "I confirm that no hand held phone or device will be used while driving";
            if (toTranslate.StartsWith(search[0]) && toTranslate.EndsWith(search[1]))
            {
                if (translate(search[0], ref hasTranslated, false) == search[0])
                {
                    // IF here then this language has only the original translation in place. Modify the string to allow the translation to take place with the new supported style of mesage.
                    search[0] = "Have all required vehicle checks been performed and have all defects observed been reported?";
                }
                return toTranslate.Replace(search[0], translate(search[0], ref hasTranslated, false)).Replace(search[1], translate(search[1], ref hasTranslated, false));
            }

            // "Please confirm that you are definitely complete at ...."
            search[0] = "Please confirm that you are definitely complete at ";

            if (toTranslate.StartsWith(search[0]))
            {
                return toTranslate.Replace(search[0], translate(search[0], ref hasTranslated, false));
            }

            // Added 150107
            if (toTranslate.ToLower() == "please wait...")
            {
                return translate("Please Wait", ref hasTranslated, false) + "...";
            }

            // Login error message
            search[0] = "Zenvitec cannot log you on";
            search[1] = "the user name or company name supplied was invalid";
            search[2] = "you cannot login to an office account from a mobile";
            search[3] = "the password supplied was incorrect";
            search[4] = "there is more than one user with this user name";

            if (toTranslate.StartsWith(search[0]))
            {
                return toTranslate.Replace(search[0], translate(search[0], ref hasTranslated, false)).Replace(search[1], translate(search[1], ref hasTranslated, false)).
                    Replace(search[2], translate(search[2], ref hasTranslated, false)).Replace(search[3], translate(search[3], ref hasTranslated, false)).
                    Replace(search[4], translate(search[4], ref hasTranslated, false));
            }

            // Added 20150324 - Comms Event Log
            search[0] = "Queue size";
            if (toTranslate.StartsWith(search[0]))
            {
                return toTranslate.Replace(search[0], translate(search[0], ref hasTranslated, false));
            }

            // Any text that begins with "Sent" matches here, not just the log entry.
            search[0] = "Sent";
            if (toTranslate.StartsWith(search[0]))
            {
                return toTranslate.Replace(search[0], translate(search[0], ref hasTranslated, false));
            }

            return toTranslate;
        }

        //==============================================================================
        private static string convertDynamicStringV2(string toTranslate, ref bool hasTranslated)
        {
            if (mbrLookupTable == null || string.IsNullOrEmpty(toTranslate))
            {
                return removeTags(toTranslate);
            }

            // For example, the input "Hello {John}" blanks to the key "Hello {}". A table value of
            // "Bonjour {}" then gets "{John}" put back, and after brace removal the result is
            // "Bonjour John".
            if (mbrLookupTable.ContainsKey(blankDynamicTags(toTranslate)))
            {
                // The match is lazy, so "{a} and {b}" gives two separate tags.
                MatchCollection matches = new Regex("{.*?}").Matches(toTranslate);

                string translated = blankDynamicTags(mbrLookupTable[blankDynamicTags(toTranslate)]);

                if (string.IsNullOrEmpty(translated))
                {
                    return removeTags(toTranslate);
                }

                hasTranslated = true;

                // Tags are filled in order of appearance in the source. When the translation has
                // fewer "{}" slots than tags, the extra tags are dropped.
                foreach (Match match in matches)
                {
                    translated = replaceFirst(translated, "{}", match.Value);
                }

                return removeTags(translated);
            }

            return removeTags(toTranslate);
        }

        //==============================================================================
        private static string blankDynamicTags(string phrase)
        {
            return new Regex("{.*?}").Replace(phrase, "{}");
        }

        private static string removeTags(string phrase)
        {
            return phrase.Replace("{", "").Replace("}", "");
        }

        //==============================================================================
        private static string replaceFirst(string text, string search, string replace)
        {
            int pos = text.IndexOf(search);
            if (pos < 0)
            {
                return text;
            }
            return text.Substring(0, pos) + replace + text.Substring(pos + search.Length);
        }

        public static bool doFirstStartupCheck(TsForm parent)
        {
            // The prompt appears only on a non-English device with no logon counter and no
            // first-start flag file.
            if (PlatformTranslation.getDeviceLanguageCode().ToLower() != "en" && isFirstStartup())
            {
                string[] langs = getAvaliableLanguages(false, false).toNativeArray();

                int indexToPutOnTopofList = -1;

                for (int index = 0; index < langs.Length; index++)
                {
                    if (langs[index].ToLower() == PlatformTranslation.getDeviceLanguageName())
                    {
                        indexToPutOnTopofList = index;
                        break;
                    }
                }

                if (indexToPutOnTopofList > 1)
                {
                    Array.Resize<string>(ref langs, langs.Length + 1);

                    string save = langs[indexToPutOnTopofList];

                    for (int index = 1; index < langs.Length; index++)
                    {
                        string temp = save;
                        save = langs[index];
                        langs[index] = temp;
                    }
                }

                string result = TsSelectDialog.Display(null, "Language selection", langs, TsDrawingEnums.enmButtonColor.Green, "", TsDrawingEnums.enmButtonColor.Gray, "", TsDrawingEnums.enmButtonColor.Gray, enmSymbol.None, enmSymbol.None, TsPanel.enmBackoutOptions.DisableBackout, "");

                // The choice is applied only if it is a listed language and differs from the saved
                // one.
                if (getAvaliableLanguages(false, false).contains(result) && result != TsPersistentSettings.Language.Value)
                {
                    TsPersistentSettings.Language.Value = result;
                    setLanguage(result);
                }

                parent.Show(false);
            }

            // Always true, whether or not the prompt was shown.
            return true;
        }

        private static bool isFirstStartup()
        {
            try
            {
                PlatformFile fileFirstStartup = new PlatformFile("FistStartupFlag.txt", false);
                PlatformFile fileLogonCtr = new PlatformFile("CtrLogon.txt", false);

                // The flag file is created on the first call, so later calls return false even
                // before any logon.
                if (!fileLogonCtr.Exists() && !fileFirstStartup.Exists())
                {
                    fileFirstStartup.CreateTextFileAndOpenForWrite();
                    fileFirstStartup.Close();
                    return true;
                }
            }
            catch
            {

            }

            return false;
        }
    }
}
