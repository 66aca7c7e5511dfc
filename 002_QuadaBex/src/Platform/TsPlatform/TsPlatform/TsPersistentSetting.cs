/*
 * Stores one string setting as a single line, chosen by index, of a plain text file, so several
 * settings can share a file through different indexes. Reads go through Value, which caches the
 * first successful read. Writes rewrite the whole file with that one line replaced, retrying file
 * access up to three times. Typed accessors parse the cached string. A static sorted list records
 * each setting's value at first access for the summary from SettingsList.
 */
using System;
using System.Collections;
using System.Linq;
using TelveTix;

namespace TsPlatform
{
    public class TsPersistentSetting
    {
        private string mbrName;
        private PlatformFile mbrOptionsPersistFile;
        private string[] mbrOptionsArray;
        private PlatformFile mbrSettingPersistFile;
        private string mbrSettingsFileName;
        private int mbrSettingPersistFileIndex;
        private enmKeyBoardOption mbrKeyboardOption;
        private string mbrDefaultValue;
        private string mbrCachedValue;
        private bool mbrHasInit;
        /// <summary>
        /// Shared by every instance and keyed by setting name; only the first value seen for a name
        /// is kept, and later sets do not update it.
        /// </summary>
        private static PlatformSortedList mbrSettingsList = new PlatformSortedList();

        /// <summary>
        /// Pushes the fired parameter's string into the owning setting, which persists it through
        /// the Value setter.
        /// </summary>
        public class ValueChanged : TsEvent.EventHandler
        {
            public override void EventFired(ref object Param1)
            {
                string SavedValue = Param1.ToString();
                ((TsPersistentSetting) this.ParentObject).Value = SavedValue;
            }
        }

        public enum enmKeyBoardOption
        {
            Numeric = 0,
            NumericNoDecimal = 1,
            AlphaNumeric = 2,
            Email = 3,
            None = 4
        }

        /// <summary>
        /// Builds a "name=value; " summary, skipping values equal to 0 or ending in five zeros. If
        /// enumeration throws, the text gathered so far is returned behind an error prefix.
        /// </summary>
        public static string SettingsList()
        {
            string uiMessage = "";

            try
            {
                foreach (DictionaryEntry keyValue in mbrSettingsList)
                {
                    object testValue = keyValue.Value;
                    string valueString = Convert.ToString(testValue);
                    if (!valueString.EndsWith("00000") && valueString != "0")
                    {
                        uiMessage += keyValue.Key + "=" + keyValue.Value + "; ";
                    }
                }
                return uiMessage;
            }
            catch (Exception)
            {
                return "Error collecting Settings List:" + uiMessage;
            }
        }


        /// <summary>
        /// No options file or options array, line index 0 and no storage-card lookup.
        /// </summary>
        public TsPersistentSetting(string name, string settingFileName, enmKeyBoardOption keyboardOption, string defaultValue = "")
            : this(name, settingFileName, "", null, 0, false, keyboardOption, defaultValue)
        {
        }
        /// <summary>
        /// Nothing is read here; the file is first touched on the first Value access. With
        /// TryStorageCard, the settings file and the options file are each swapped for the
        /// storage-card copy only if that copy exists.
        /// </summary>
        public TsPersistentSetting(string Name, string SettingPersistFile, string OptionsPersistFile = "", string[] OptionsArray = null, int SettingPersistFileIndex = 0, bool TryStorageCard = false, enmKeyBoardOption KeyboardOption = enmKeyBoardOption.None, string DefaultValue = "")
        {
            this.mbrName = Name;
            this.mbrSettingsFileName = SettingPersistFile;
            this.mbrSettingPersistFile = new PlatformFile(SettingPersistFile);
            this.mbrOptionsPersistFile = new PlatformFile(OptionsPersistFile);
            if (TryStorageCard)
            {
                PlatformFile settingsOnCard = new PlatformFile(@"\Storage Card\" + SettingPersistFile);
                PlatformFile optionsOnCard = new PlatformFile(@"\Storage Card\" + OptionsPersistFile);
                if (settingsOnCard.Exists())
                {
                    this.mbrSettingPersistFile = new PlatformFile(@"\Storage Card\" + SettingPersistFile);
                }
                if (optionsOnCard.Exists())
                {
                    this.mbrOptionsPersistFile = new PlatformFile(@"\Storage Card\" + OptionsPersistFile);
                }
            }
            this.mbrOptionsArray = OptionsArray;
            this.mbrSettingPersistFileIndex = SettingPersistFileIndex;
            this.mbrKeyboardOption = KeyboardOption;
            this.mbrDefaultValue = DefaultValue;
        }

        /// <summary>
        /// The flag is set before Value is read, because the Value getter calls init while the flag
        /// is clear; the other order would recurse. Empty values are not recorded.
        /// </summary>
        public void init()
        {
            mbrHasInit = true;
            if (!String.IsNullOrEmpty(Value) && !mbrSettingsList.ContainsKey(mbrName))
                mbrSettingsList.Add(mbrName, Value);
        }
        /// <summary>
        /// Parses the stored text as a long; empty gives zero and non-numeric text throws.
        /// </summary>
        public PlatformTimeSpan TimeValue()
        {
            if (string.IsNullOrEmpty(this.Value))
            {
                return new PlatformTimeSpan(0L);
            }
            return new PlatformTimeSpan(long.Parse(this.Value));
        }

        /// <summary>
        /// Convert.ToInt32 throws on text that is not a whole number in Int32 range; empty returns
        /// 0.
        /// </summary>
        public int IntValue
        {
            get
            {
                if (!String.IsNullOrEmpty(this.Value))
                {
                    return Convert.ToInt32(this.Value);
                }

                return 0;
            }
        }

        public long LongValue
        {
            get
            {
                if (!String.IsNullOrEmpty(this.Value))
                {
                    return long.Parse(this.Value);
                }

                return 0;
            }
        }

        public double doubleValue
        {
            get
            {
                if (!String.IsNullOrEmpty(Value))
                {
                    return TsUtils.toDouble(Value);
                }

                return 0.0;
            }
        }

        public string TrimmedValue
        {
            get { return Value.Trim(); }
        }

        public bool isBlank
        {
            get { return TrimmedValue == ""; }
        }

        /// <summary>
        /// Case-insensitive substring match on the current value.
        /// </summary>
        public bool contains(string textToMatch)
        {
            return Value.ToLower().Contains(textToMatch.ToLower());
        }

        public string Value
        {
            get
            {
                if (!mbrHasInit)
                    init();

                // Once a value is cached the file is never reread, so changes written by another
                // instance sharing the file are not seen.
                if (mbrCachedValue != null)
                    return mbrCachedValue;

                int retryCount;
                // A missing file returns the default without caching it, so a file created later
                // is picked up.
                if (mbrSettingPersistFile.Exists())
                {
                    retryCount = 0;
                    // The post-increment test allows attempts numbered 1, 2 and 3.
                    while (retryCount++ < 3)
                    {
                        try
                        {
                            this.mbrSettingPersistFile.OpenTextFileForRead();
                            // Throws IndexOutOfRangeException when the file has fewer lines than
                            // the index; the handler below treats that as never saved.
                            string valueRead = this.mbrSettingPersistFile.TextFileContentArray()[this.mbrSettingPersistFileIndex];
                            this.mbrSettingPersistFile.Close();
                            mbrCachedValue = valueRead;
                            return valueRead;
                        }
                        catch (System.IndexOutOfRangeException)
                        {
                            tryClose();
                            // Only on Android is the default cached; elsewhere the next read tries
                            // the file again.
                            if (PlatformDeviceDetails.DeviceIsAndroid())
                            {
                                //if asking for an element that doesn't exist (and which hasn't been saved) then
                                // cache the default and return it
                                // I'm doing this because it was too complex to guarantee the length of the array in initialisation
                                mbrCachedValue = this.mbrDefaultValue;
                                return this.mbrCachedValue;
                            }
                            return this.mbrDefaultValue;
                        }
                        catch (Exception e)
                        {
                            tryClose();
                            // Other failures close the file, wait 15 ms and retry. After the third
                            // attempt a diagnostic is queued and the default is returned uncached.
                            if (retryCount == 3)
                            {
                                TsCommunications.QueueDiagnosticEmail(new PlatformException(e, " Retry count exceeded"));
                                break;
                            }
                            
                            System.Threading.Thread.Sleep(15);
                        }
                    }

                    return this.mbrDefaultValue;
                }
                else
                {
                    return this.mbrDefaultValue;
                }
            }
            set
            {
                // Commas are stripped before saving; null stays null.
                value = value?.Replace(",", "");

                if (!mbrHasInit)
                    init();

                // The whole file is read first, so lines held by other settings are written back
                // unchanged.
                PlatformArrayList<string> settingsValuesArray = new PlatformArrayList<string>();

                int retryCount = 0;
                while (retryCount++ < 3)
                {
                    try
                    {
                        if (mbrSettingPersistFile.Exists())
                        {
                            mbrSettingPersistFile.OpenTextFileForRead();
                            foreach (var thisEntry in mbrSettingPersistFile.TextFileContentArray())
                                settingsValuesArray.Add(thisEntry);
                            mbrSettingPersistFile.Close();
                        }
                    }
                    catch (Exception e)
                    {
                        // A read still failing on the third try aborts the set: nothing is written
                        // and the cache keeps its old value. A partial read is cleared before each
                        // retry so lines are not duplicated.
                        if (retryCount >= 3)
                        {
                            TsCommunications.QueueDiagnosticEmail(new PlatformException(e, " Exception reading existing persistant settings in SET "));
                            return;
                        }
                        settingsValuesArray.Clear();
                        System.Threading.Thread.Sleep(15);
                        continue;
                    }
                    break;
                }

                for (int i = settingsValuesArray.Count(); i <= mbrSettingPersistFileIndex; i++)
                    settingsValuesArray.Add("");

                settingsValuesArray[mbrSettingPersistFileIndex] = value;

                retryCount = 0;
                while (retryCount++ < 3)
                {
                    try
                    {
                        // The file is deleted and recreated rather than edited in place.
                        if (mbrSettingPersistFile.Exists())
                            mbrSettingPersistFile.Delete();
                        mbrSettingPersistFile.CreateTextFileAndOpenForWrite();
                        foreach (string setting in settingsValuesArray)
                        {
                            mbrSettingPersistFile.WriteLine(setting);
                        }
                        mbrSettingPersistFile.Close();
                    }
                    catch (Exception e)
                    {
                        // After three failed writes a diagnostic is queued, but the value is still
                        // cached below, so reads return it even though the file may not hold it.
                        if (retryCount >= 3)
                        {
                            TsCommunications.QueueDiagnosticEmail(new PlatformException(e, " Exception writing new persistant settings values in SET "));
                            break;
                        }
                        System.Threading.Thread.Sleep(15);
                        continue;
                    }
                    break;
                }

                try
                {
                    // Reports any write to that one settings file whose value is not one of two
                    // expected host names. A null value throws inside ToLower, and the empty catch
                    // swallows it.
                    if (this.mbrSettingsFileName == "CtrMessengerServer.txt" && value.ToLower() != "www1.messenger.example" && value.ToLower() != "www3.messenger.example")
                    {
                        TsCommunications.QueueDiagnosticEmail("Unexpected write to servers PS: " + value + " Trace: " + Environment.StackTrace);
                    }
                }
                catch
                {
                }

                mbrCachedValue = value;
            }
        }

        private void tryClose()
        {
            try
            {
                if (mbrSettingPersistFile != null)
                    mbrSettingPersistFile.Close();
            }
            catch { }
        }

        /// <summary>
        /// Deletes the whole file, including lines held by other settings that share it; only this
        /// instance's cache is cleared.
        /// </summary>
        public void Delete()
        {
            mbrSettingPersistFile.Delete();
            mbrCachedValue = null;
        }

        public string OptionsFileName()
        {
            return mbrOptionsPersistFile.GetFullPathName();
        }

        public string[] OptionsArray()
        {
            return mbrOptionsArray;
        }

        public void SetOptionsArray(string[] options)
        {
            mbrOptionsArray = options;
        }

        /// <summary>
        /// Copies the list into a new array of the same length.
        /// </summary>
        public void SetOptionsArray(PlatformArrayList<string> arrayList)
        {
            string[] Options = new string[(arrayList.Count())];
            for (int i = 0; i < arrayList.Count(); i++)
                Options[i] = arrayList.Value(i);
            SetOptionsArray(Options);
        }

        public string Name()
        {
            return mbrName;
        }

        public void SetName(string name)
        {
            mbrName = name;
        }

        public enmKeyBoardOption Keyboard()
        {
            return mbrKeyboardOption;
        }

        /// <summary>
        /// Reflects only whether the file exists, not whether it holds a line for this index.
        /// </summary>
        public bool isUsingDefault
        {
            get { return !mbrSettingPersistFile.Exists(); }
        }

        public string DefaultValue
        {
            get { return mbrDefaultValue; }
        }

        /// <summary>
        /// Reads through Value, so it can open the file and register the setting on first use.
        /// </summary>
        public override string ToString()
        {
            return Value;
        }
    }
}
