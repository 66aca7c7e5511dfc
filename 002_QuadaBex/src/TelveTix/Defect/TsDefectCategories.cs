/*
 * Keeps defect check lists on the device's storage card and fetches newer copies from a server.
 * Each folder under the base path is one category with a top list, numbered sub-lists, a types
 * list, a positional customisation file and a version file. `getCategory` caches one `Category`
 * per folder key. `checkAndUpdate` takes a "folder~version" list, removes local folders that are
 * no longer listed, and downloads any folder whose stored version differs, either directly or
 * through the STS endpoint. It then calls `Initialize` so each category loads its lists from the
 * downloaded files. Other code uses `getFolder` and `GetCheckFolder` to choose which folder to
 * show for a check, and reads the lists and customisation flags from the cached instances.
 */
using System;
using System.IO;
using TsPlatform;
using System.Collections.Generic;


namespace TelveTix
{
    /// <summary>
    /// A class to help managing defect listings. This includes updating, pulling from file, and all sorts.
    /// </summary>
    public static class TsDefectCategories
    {
        /// <summary>
        /// Cache of categories keyed by folder name, with every '/' turned into '\\' by
        /// getCategory. Entries are never removed, so each folder has one shared instance for the
        /// life of the process.
        /// </summary>
        private static Dictionary<string, Category> cats = new Dictionary<string, Category>();
        /// <summary>
        /// Set by checkAndUpdate to the last processed folder whose name contains both "TRAILER"
        /// and "CHECK", ignoring case. It stays empty until such a folder is seen.
        /// </summary>
        private static string trailerCheckFolder = "";
        /// <summary>
        /// Root for every local defect file. Folder keys are appended to it directly, so a key must
        /// end with a separator for its files to land inside that folder.
        /// </summary>
        private static string LOCAL_FOLDER_BASE = "\\Storage Card\\Defect Categories\\";
        /// <summary>
        /// a class encompassing all aspects of a defect category
        /// </summary>
        public class Category
        {
 
            /// <summary>
            /// Folder key relative to the base path, e.g. "Logoff\\". The empty key is the root
            /// category, whose files sit directly in the base folder.
            /// </summary>
            private string mbrCategoryName;
            /// <summary>
            /// Top-level category names, one per line of the DefectTop file. Index i lines up with
            /// entry i of the sub-category list.
            /// </summary>
            private PlatformArrayList<string> mbrCategoryList;
            /// <summary>
            /// One list per top-level category, read from Defect{i}.txt, or from the hard-coded
            /// defaults.
            /// </summary>
            private PlatformArrayList<PlatformArrayList<string>> mbrSubCategoryList;
            private PlatformArrayList<string> mbrDefectTypeList;
            /// <summary>
            /// Customisation lines read by position. Line n (1-based) holds one setting, and the
            /// accessor methods below read it at index n-1.
            /// </summary>
            private PlatformArrayList<string> mbrCustomisationList;
            private PlatformFile mbrDefectTop;
            private PlatformFile mbrDefectTypes;
            private PlatformFile mbrCustomisation;
            /// <summary>
            /// The existence of this version file is what FileExists reports. Update writes it only
            /// after the other files have downloaded, so it marks a completed download.
            /// </summary>
            private PlatformFile mbrVersionFile;
            /// <summary>
            /// Guards against loading twice. InitializeValues and InitializeDefaultValues both set
            /// it before they load anything.
            /// </summary>
            private bool mbrInitHasRun;

            /// <summary>
            /// constructor
            /// </summary>
            /// <param type=string name=categoryName>the name of the category</param>
            public Category(string categoryName)
            {
                // All paths are the base folder plus the key plus a fixed suffix. For the key
                // "Logoff\\", the top file is "\\Storage Card\\Defect
                // Categories\\Logoff\\DefectTop.txt".
                mbrCategoryName = categoryName;
                mbrVersionFile = new PlatformFile("\\Storage Card\\Defect Categories\\" + categoryName + "Version.txt");
                mbrCustomisation = new PlatformFile("\\Storage Card\\Defect Categories\\" + categoryName + "Customisation.txt");
                mbrCustomisationList = new PlatformArrayList<string>();
                // For the empty root key the three lists stay null here. InitializeValues sends
                // that case to InitializeDefaultValues, which creates them.
                if (string.IsNullOrEmpty(categoryName))
                {
                    mbrDefectTop = new PlatformFile("\\Storage Card\\Defect Categories\\" + categoryName + "DefectTop.txt");
                    mbrDefectTypes = new PlatformFile("\\Storage Card\\Defect Categories\\" + categoryName + "DefectType.txt");
                }
                else
                {
                    mbrDefectTop = new PlatformFile("\\Storage Card\\Defect Categories\\" + categoryName + "DefectTop.txt");
                    mbrDefectTypes = new PlatformFile("\\Storage Card\\Defect Categories\\" + categoryName + "DefectType.txt");
                    mbrCategoryList = new PlatformArrayList<string>();
                    mbrSubCategoryList = new PlatformArrayList<PlatformArrayList<string>>();
                    mbrDefectTypeList = new PlatformArrayList<string>();
                }
            }

            /// <summary>
            /// initializes the values of the category (not a new instance)
            /// </summary>
            public void InitializeValues()
            {
                // A named category loads its lists at most once per cached instance. Later calls
                // return here even after Update has replaced the files on disk.
                if (mbrInitHasRun && !string.IsNullOrEmpty(mbrCategoryName))
                {
                    return;
                }
                // The customisation file is read before the empty-key branch, so the root category
                // also picks up its own customisation settings.
                if (mbrCustomisation.Exists())
                {
                    mbrCustomisationList = TsDefectCategories.GetFromFile(mbrCustomisation);
                }
                // The root category takes its lists from InitializeDefaultValues instead: either
                // the root files or the hard-coded set.
                if (string.IsNullOrEmpty(mbrCategoryName))
                {
                    InitializeDefaultValues();
                    return;
                }
                // The flag is set before loading. If a file read below throws, later calls still
                // return early instead of retrying.
                mbrInitHasRun = true;
                // The lists are only read when DefectTop has a counting line. Otherwise they stay
                // as the empty lists made by the constructor.
                if (FileHasContent())
                {
                    mbrCategoryList = TsDefectCategories.GetFromFile(mbrDefectTop);
                    // Sub-list i comes from Defect{i}.txt, so a top file with three lines needs
                    // Defect0.txt, Defect1.txt and Defect2.txt to be present.
                    for (int i = 0; i < mbrCategoryList.Count(); i++)
                    {
                        mbrSubCategoryList.Add(new PlatformArrayList<string>());
                        mbrSubCategoryList[i] = GetDefectFile(i);
                    }
                    // DefectType.txt is read without an existence check. Update deletes it when it
                    // downloads empty.
                    mbrDefectTypeList = TsDefectCategories.GetFromFile(mbrDefectTypes);
                }
            }

            /// <summary>
            /// gets/sets list of DefectCategories
            /// </summary>
            public PlatformArrayList<string> CategoryList
            {
                get { return mbrCategoryList; }
                set { mbrCategoryList = value; }
            }
            /// <summary>
            /// gets/sets list of DefectSubCategories
            /// </summary>
            public PlatformArrayList<PlatformArrayList<string>> SubCategoryList
            {
                get { return mbrSubCategoryList; }
                set { mbrSubCategoryList = value; }
            }
            /// <summary>
            /// gets/sets list of DefectTypes
            /// </summary>
            public PlatformArrayList<string> TypeList
            {
                get { return mbrDefectTypeList; }
                set { mbrDefectTypeList = value; }
            }
            /// <summary>
            /// gets/sets File of Defect Top
            /// </summary>
            public PlatformFile DefectTopFile
            {
                get { return mbrDefectTop; }
                set { mbrDefectTop = value; }
            }
            /// <summary>
            /// gets/sets File of Defect Types
            /// </summary>
            public PlatformFile DefectTypesFile
            {
                get { return mbrDefectTypes; }
                set { mbrDefectTypes = value; }
            }
            /// <summary>
            /// determines if the category has contents or not
            /// </summary>
            public Boolean FileHasContent()
            {
                // Reports true when DefectTop exists and at least one of its lines is worth
                // showing under the current trailer setting.
                if (mbrDefectTop.Exists())
                {
                    string content = null;
                    string[] mult = null;
                    PlatformFile file = mbrDefectTop;
                    // The whole text is kept alongside the line array because it is needed for the
                    // fallback test after the loop.
                    file.OpenTextFileForRead();
                    content = file.TextFileContents();
                    mult = file.TextFileContentArray();
                    file.Close();
                    foreach (string c in mult)
                    {
                        // A line may carry backslash-separated markers after its name. GetFromFile
                        // keeps only the first segment, while this test looks at the last one.
                        string[] split = c.Trim().Split('\\');
                        // Blank lines are skipped. So is a line whose last segment is "trailer"
                        // when the persisted Trailer setting is "none", ignoring case. For
                        // example, "Lighting\\Trailer" with Trailer "None" splits into
                        // ["Lighting","Trailer"] and is skipped.
                        if ((split.Length > 1 && split[split.Length - 1].ToLower() == "trailer" && TsPersistentSettings.Trailer.Value.ToLower() == "none") || string.IsNullOrEmpty(c.Trim()))
                            continue;
                        return true;
                    }
                    // Reached when no line counted. The result then depends only on whether the
                    // whole trimmed text is non-blank, so a file holding only trailer-marked lines
                    // still returns true here.
                    return !string.IsNullOrEmpty(content.Trim());
                }
                return false;
            }
            /// <summary>
            /// Reports whether this folder's version file exists. getFolder uses this as its test
            /// for vehicle-specific and driver check folders.
            /// </summary>
            public Boolean FileExists()
            {
                return mbrVersionFile.Exists();
            }
            /// <summary>
            /// initializes the default values for the category. Could potentially become obselete.
            /// </summary>
            public void InitializeDefaultValues()
            {

                // Runs once per instance. Unlike InitializeValues, this guard holds for the empty
                // key too.
                if (mbrInitHasRun)
                {
                    return;
                }
                else
                {
                    mbrInitHasRun = true;
                    mbrCategoryList = new PlatformArrayList<string>();
                    mbrSubCategoryList = new PlatformArrayList<PlatformArrayList<string>>();
                    mbrDefectTypeList = new PlatformArrayList<string>();
                    // The files read here always belong to the root category (key ""), whatever
                    // this instance's own key is.
                    if (TsDefectCategories.getDefectTop("").Exists())
                    {
                        // When the root DefectTop exists, the lists come from the root's
                        // DefectTop, Defect{i} and DefectType files.
                        mbrCategoryList = TsDefectCategories.GetFromFile(TsDefectCategories.getDefectTop(""));
                        try
                        {
                            for (int i = 0; i < mbrCategoryList.Count(); i++)
                            {
                                mbrSubCategoryList.Add(new PlatformArrayList<string>());
                                // Replaces the placeholder just added, keeping sub-list i aligned
                                // with category i.
                                mbrSubCategoryList[i] = TsDefectCategories.GetDefectFromFile(i);
                            }
                        }
                        catch (FileNotFoundException f)
                        {
                            // A FileNotFoundException is tolerated only when the top list is a
                            // single blank entry. An empty Defect0.txt is then created under this
                            // instance's key so the layout is complete. Any other case rethrows.
                            if (mbrCategoryList.Count() == 1 && mbrCategoryList[0].Trim() == "")
                            {
                                PlatformFile subCatFile = new PlatformFile(TsDefectCategories.LOCAL_FOLDER_BASE + mbrCategoryName + "Defect0.txt");
                                if (!subCatFile.Exists())
                                {
                                    subCatFile.CreateTextFileAndOpenForWrite().Close();
                                }
                            }
                            else
                            {
                                throw f;
                            }
                        }
                        // Reached after the sub-lists have loaded or after the single-blank-entry
                        // case has been handled.
                        mbrDefectTypeList = TsDefectCategories.GetFromFile(TsDefectCategories.getDefectTypes(""));
                    }
                    else
                    {
                        // Built-in fallback used when no root DefectTop exists: twelve categories,
                        // each followed below by its sub-list at the same index.
                        mbrCategoryList.Add("Steering/Susp/Wings");
                        mbrCategoryList.Add("Wheels/Nuts/Tyres");
                        mbrCategoryList.Add("Electrics");
                        mbrCategoryList.Add("Bodywk/Glass/Mirrors");
                        mbrCategoryList.Add("Brakes/Exhaust");
                        mbrCategoryList.Add("Trailer Coupling");
                        mbrCategoryList.Add("Side Guards/Bumpers");
                        mbrCategoryList.Add("Boards/Plates");
                        mbrCategoryList.Add("Height Meter/Docs");
                        mbrCategoryList.Add("Load Security");
                        mbrCategoryList.Add("Fluids/Air");
                        mbrCategoryList.Add("Other Defects");
                        // Each Add of a new list must come before the indexed Adds that use it, so
                        // that index k exists when sub-list k is filled.
                        mbrSubCategoryList.Add(new PlatformArrayList<string>());
                        mbrSubCategoryList[0].Add("Steering");
                        mbrSubCategoryList[0].Add("Suspension");
                        mbrSubCategoryList[0].Add("Wings");
                        mbrSubCategoryList[0].Add("Stays");
                        mbrSubCategoryList[0].Add("Spray Suppression");
                        mbrSubCategoryList[0].Add("Other");
                        mbrSubCategoryList.Add(new PlatformArrayList<string>());
                        mbrSubCategoryList[1].Add("Wheels");
                        mbrSubCategoryList[1].Add("Wheel Nuts");
                        mbrSubCategoryList[1].Add("Tyre Sidewalls");
                        mbrSubCategoryList[1].Add("Tyre Treads");
                        mbrSubCategoryList[1].Add("Other");
                        mbrSubCategoryList.Add(new PlatformArrayList<string>());
                        mbrSubCategoryList[2].Add("Electrics");
                        mbrSubCategoryList[2].Add("Horn");
                        mbrSubCategoryList[2].Add("Headlights");
                        mbrSubCategoryList[2].Add("Indicators");
                        mbrSubCategoryList[2].Add("Marker Lights");
                        mbrSubCategoryList[2].Add("Dash Lights");
                        mbrSubCategoryList[2].Add("Electrical Suzies");
                        mbrSubCategoryList[2].Add("Instruments");
                        mbrSubCategoryList[2].Add("Cab Controls");
                        mbrSubCategoryList[2].Add("Tachograph");
                        mbrSubCategoryList[2].Add("Battery Security/Condition");
                        mbrSubCategoryList[2].Add("Wipers and Washers");
                        mbrSubCategoryList[2].Add("Other");
                        mbrSubCategoryList.Add(new PlatformArrayList<string>());
                        mbrSubCategoryList[3].Add("Bodywork");
                        mbrSubCategoryList[3].Add("Screen");
                        mbrSubCategoryList[3].Add("Glass");
                        mbrSubCategoryList[3].Add("Mirrors");
                        mbrSubCategoryList[3].Add("Reflectors");
                        mbrSubCategoryList[3].Add("Front View");
                        mbrSubCategoryList[3].Add("Other");
                        mbrSubCategoryList.Add(new PlatformArrayList<string>());
                        mbrSubCategoryList[4].Add("Brake Performance");
                        mbrSubCategoryList[4].Add("Brake Hoses");
                        mbrSubCategoryList[4].Add("Brake Couplings");
                        mbrSubCategoryList[4].Add("Brake Suzies");
                        mbrSubCategoryList[4].Add("Parking Brake");
                        mbrSubCategoryList[4].Add("Exhaust Smoke");
                        mbrSubCategoryList[4].Add("Other");
                        mbrSubCategoryList.Add(new PlatformArrayList<string>());
                        mbrSubCategoryList[5].Add("Fifth Wheel");
                        mbrSubCategoryList[5].Add("Slider");
                        mbrSubCategoryList[5].Add("Handles");
                        mbrSubCategoryList[5].Add("Dog Clips");
                        mbrSubCategoryList[5].Add("Locking Pins");
                        mbrSubCategoryList[5].Add("Stops");
                        mbrSubCategoryList[5].Add("Other");
                        mbrSubCategoryList.Add(new PlatformArrayList<string>());
                        mbrSubCategoryList[6].Add("Side Guards");
                        mbrSubCategoryList[6].Add("Supports");
                        mbrSubCategoryList[6].Add("Bumpers");
                        mbrSubCategoryList[6].Add("Steps");
                        mbrSubCategoryList[6].Add("Under Run Bar");
                        mbrSubCategoryList[6].Add("Stops");
                        mbrSubCategoryList[6].Add("Other");
                        mbrSubCategoryList.Add(new PlatformArrayList<string>());
                        mbrSubCategoryList[7].Add("Marker Boards");
                        mbrSubCategoryList[7].Add("Number Plates");
                        mbrSubCategoryList[7].Add("Other");
                        mbrSubCategoryList.Add(new PlatformArrayList<string>());
                        mbrSubCategoryList[8].Add("Height Meter");
                        mbrSubCategoryList[8].Add("Plating Certificates");
                        mbrSubCategoryList[8].Add("Trailer MOT Disc");
                        mbrSubCategoryList[8].Add("Road Fund Licence");
                        mbrSubCategoryList[8].Add("O Licence");
                        mbrSubCategoryList[8].Add("Speed Limiter Plaque");
                        mbrSubCategoryList[8].Add("Other");
                        mbrSubCategoryList.Add(new PlatformArrayList<string>());
                        mbrSubCategoryList[9].Add("Twist Locks");
                        mbrSubCategoryList[9].Add("Handles");
                        mbrSubCategoryList[9].Add("Beams");
                        mbrSubCategoryList[9].Add("Load Security Devices");
                        mbrSubCategoryList[9].Add("Straps");
                        mbrSubCategoryList[9].Add("Chains");
                        mbrSubCategoryList[9].Add("Other");
                        mbrSubCategoryList.Add(new PlatformArrayList<string>());
                        mbrSubCategoryList[10].Add("Fluid Levels");
                        mbrSubCategoryList[10].Add("Fluid Tanks");
                        mbrSubCategoryList[10].Add("Fluid Leak");
                        mbrSubCategoryList[10].Add("Air Pressure");
                        mbrSubCategoryList[10].Add("Air Leak");
                        mbrSubCategoryList[10].Add("Other");
                        mbrSubCategoryList.Add(new PlatformArrayList<string>());
                        mbrSubCategoryList[11].Add("Other");
                        // Default defect types used when no root types file has been downloaded.
                        mbrDefectTypeList.Add("Operation");
                        mbrDefectTypeList.Add("Security");
                        mbrDefectTypeList.Add("Condition");
                        return;
                    }
                }
            }
            /// <summary>
            /// gets the defect subcategories from file, specific by index
            /// </summary>
            public PlatformArrayList<String> GetDefectFile(int index)
            {
                // Builds the per-index path, e.g. key "Logoff\\" and index 2 give "\\Storage
                // Card\\Defect Categories\\Logoff\\Defect2.txt".
                return TsDefectCategories.GetFromFile(new PlatformFile(TsDefectCategories.LOCAL_FOLDER_BASE + mbrCategoryName + "Defect" + index.ToString() + ".txt"));
            }
            /// <summary>
            /// Determines if on the category specified the confirmation message for the "mis-read" message should be bypassed.
            /// </summary>
            public Boolean bypassComfirmationMessage(int msgIndex)
            {
                return mbrCustomisationList.Count() >= msgIndex && mbrCustomisationList[msgIndex - 1].ToLower().Trim() == "disable";
            }
            /// <summary>
            /// Determines if on the category specified the signature should be bypassed.
            /// </summary>
            public Boolean bypassSignature()
            {
                return mbrCustomisationList.Count() >= 3 && mbrCustomisationList[2].ToLower().Trim() == "disable";
            }
            /// <summary>
            /// Determines if on the category specified the default trailer entry should be enabled.
            /// </summary>
            public Boolean defaultTrailerEntry()
            {
                return mbrCustomisationList.Count() >= 4 && mbrCustomisationList[3].ToLower().Trim() == "true";
            }
            /// <summary>
            /// Determines if on the category specified the default vehicle registration entry should be forced.
            /// </summary>
            public Boolean forceRegEntry()
            {
                return mbrCustomisationList.Count() >= 5 && mbrCustomisationList[4].ToLower().Trim() == "true";
            }
            /// <summary>
            /// Determines if on the category specified the default job completion check refreshing should be enabled.
            /// </summary>
            public Boolean enableJobCompletionChecksRefresh()
            {
                return mbrCustomisationList.Count() >= 6 && mbrCustomisationList[5].ToLower().Trim() == "true";
            }
            /// <summary>
            /// Determines if on the category specified category selection should have a preview.
            /// </summary>
            public Boolean previewDefectCategories()
            {
                return mbrCustomisationList.Count() < 7 || mbrCustomisationList[6].ToLower().Trim() != "false";
            }
            /// <summary>
            /// Determines the destination of the default location entry.
            /// The entry is expected to be two characters which match the "Continue To" button options on the location neutral actions form.
            /// For example GO for "Goods Out" and TA for "Trailer away", no entry assumes GO as a default.
            /// </summary>
            public String defaultLocationEntry()
            {
                String location = "";
                if (mbrCustomisationList.Count() >= 8 && !string.IsNullOrWhiteSpace(mbrCustomisationList[7]))
                {
                    location = mbrCustomisationList[7];
                }
                return location;
            }
            /// <summary>
            /// Determines whether the check form is shown or skipped
            /// </summary>
            public Boolean showCheckStartForm()
            {
                return mbrCustomisationList.Count() >= 9 && mbrCustomisationList[8].ToLower().Trim() != "false";
            }
            /// <summary>
            /// Determines what the text for the pre-job check button should be
            /// 
            /// </summary>
            public String getPreJobCheckButtonName()
            {
                if (mbrCustomisationList.Count() >= 10 && !string.IsNullOrWhiteSpace(mbrCustomisationList[9].Trim()))
                    return mbrCustomisationList[9].Trim();
                return "Pre-Job Checks";
            }
            /// <summary>
            /// Specifies a specific location to goto after signature, bypasses all form locations
            /// </summary>
            /// <returns>null or matching location from "Continue To" buttons e.g. YD, GIU, GIL, TU</returns>
            public String[] singleLocationEntry()
            {
                if (mbrCustomisationList.Count() >= 11 && !string.IsNullOrWhiteSpace(mbrCustomisationList[10]))
                {
                    return new String[1] { mbrCustomisationList[10] };
                }
                return null;
            }
            /// <summary>
            /// Determines whether to skip any unroadworthy states and go straight to Logon after a pre-job or Job Check
            /// 
            /// </summary>
            public Boolean skipUnroadworthyToLogon()
            {
                return mbrCustomisationList.Count() >= 12 && !string.IsNullOrWhiteSpace(mbrCustomisationList[11])
                    && mbrCustomisationList[11].ToLower().Trim().Equals("true");
            }
            /// <summary>
            /// Describes what registration criteria to use for displaying the vehicle type after registration
            /// Does not impact on vehicle defect checks only the 'success' message
            /// </summary>
            public String getRegistrationEntryCriteria()
            {
                if (mbrCustomisationList.Count() < 13)
                {
                    return "";
                }
                if (string.IsNullOrWhiteSpace(mbrCustomisationList[12]))
                {
                    return "";
                }
                // Upper-casing means the criteria line can be written in any case, e.g. "hgv"
                // comes back as "HGV".
                return mbrCustomisationList[12].ToUpper();
            }
            /// <summary>
            /// Forces the user to enter a trailer number after using the trailer locations
            /// </summary>
            public Boolean forceTrailerNumberEntry()
            {
                return mbrCustomisationList.Count() >= 14 && !string.IsNullOrWhiteSpace(mbrCustomisationList[13])
                    && mbrCustomisationList[13].ToLower().Trim().Equals("true");
            }
            public String overloadEnterTrailerNumberString()
            {
                if (mbrCustomisationList.Count() >= 15 && !string.IsNullOrWhiteSpace(mbrCustomisationList[14]))
                    return mbrCustomisationList[14].Trim();
                return "Please enter the trailer identification. If unsure enter the registration number/license plate.";
            }

            public Boolean isTrailerCheck()
            {
                return (mbrCustomisationList.Count() >= 16) && !string.IsNullOrWhiteSpace(mbrCustomisationList[15]) && mbrCustomisationList[15].ToLower().Trim().Equals("true");
            }
        }

        /// <summary>
        /// Retrieves a specific instance of a defect category.
        /// </summary>
        /// <param type=string name=catName>name of the category</param>
        /// <returns></returns>
        public static Category getCategory(String catName)
        {
            // Slash direction is normalised so that "Check Types/HGV/" and "Check Types\\HGV\\"
            // share one cached instance. A new instance is created and cached on first request,
            // with no lists loaded until InitializeValues runs.
            string key = catName.Replace("/", "\\");
            if (!cats.ContainsKey(key))
            {
                Category cat = new Category(key);
                cats.Add(key, cat);
                return cat;
            }
            return cats[key];
        }
        /// <summary>
        /// Retrieves a PlatformFile of the DefectTop within a given category
        /// </summary>
        /// <param type=string name=folder> name of the category as type string </param>
        /// <returns> PlatformFile of a defecttop within a given category </returns>
        public static PlatformFile getDefectTop(string folder)
        {
            // Going through getCategory means asking for a file also creates and caches the
            // category if it is new.
            return getCategory(folder).DefectTopFile;
        }
        /// <summary>
        /// Retrieves a PlatformFile of the DefectTypes within a given category
        /// </summary>
        /// <param type=string name=folder> name of the category as type string </param>
        /// <returns> PlatformFile of a defecttypes within a given category </returns>
        public static PlatformFile getDefectTypes(string folder)
        {
            return getCategory(folder).DefectTypesFile;
        }
        /// <summary>
        /// Turns a PlatformArrayList into a string array for usage in WindowsFloatingMenu
        /// </summary>
        /// <param type=PlatformArrayList<string> name=theArrayList> The arrayList </param>
        /// <returns> literal string array </returns>
        public static string[] ToStringArray(PlatformArrayList<string> theArrayList)
        {
            // Copies element by element into a fixed-size array sized from the list's count.
            string[] stringArrayList = new string[theArrayList.Count()];
            for (int i = 0; i < theArrayList.Count(); i++)
            {
                stringArrayList[i] = theArrayList[i];
            }
            return stringArrayList;
        }
        /// <summary>
        /// gets defecttypelist within a given category
        /// </summary>
        /// <param type=string name=type>name of the category</param>
        /// <returns>PlatformArrayList of DefectTypes</returns>
        public static PlatformArrayList<string> getDefectTypeList(string type)
        {
            // The list is only populated once the category has been initialized. The root key may
            // return null before then.
            return getCategory(type).TypeList;
        }
        /// <summary>
        /// gets the list of defectcategories within a given category
        /// </summary>
        /// <param type=string name=type>name of the category</param>
        /// <returns>PlatformArrayList of the categories</returns>
        public static PlatformArrayList<string> getDefectCategoryList(string type)
        {
            // Resolves the same cached instance and returns its category list.
            PlatformArrayList<string> l = getCategory(type).CategoryList;
            return getCategory(type).CategoryList;
        }
        /// <summary>
        /// gets the list of defect subcategories within a given category
        /// </summary>
        /// <param type=string name=type>name of the main category</param>
        /// <param type=string name=index>the subcategory</param>
        /// <returns>PlatformArrayList of defect subcategories</returns>
        public static PlatformArrayList<string> getDefectSubCategoryList(string type, int index)
        {
            // Index i matches entry i of the category list. An index outside the loaded sub-lists
            // is not checked here.
            return getCategory(type).SubCategoryList[index];
        }
        /// <summary>
        /// gets specific list of defect categories from a file.
        /// </summary>
        /// <param type=PlatformFile name=file>incoming actual file</param>
        /// <returns>PlatformArrayList of categories found from the file</returns>
        private static PlatformArrayList<string> GetFromFile(PlatformFile file)
        {
            PlatformArrayList<string> returnList = new PlatformArrayList<string>();
            // The file must exist, because it is opened without a check. Callers test Exists first
            // or handle the exception.
            file.OpenTextFileForRead();
            foreach (string cat in file.TextFileContentArray())
            {
                // Only the part before the first backslash is kept, so "Tyres\\trailer" becomes
                // "Tyres". A line with no backslash is kept whole.
                string[] split = cat.Split('\\');
                returnList.Add(split[0]);
            }
            file.Close();
            return returnList;
        }
        /// <summary>
        /// gets a PlatformArrayList from a subcategory directory.
        /// </summary>
        /// <param type=string name=type>the category to get the subcategory list from</param>
        /// <param type=int name=index>the index pointing to the subcategory list requested</param>
        private static PlatformArrayList<string> GetDefectFromFile(string type, int index)
        {
            // Reads Defect{index}.txt from the named category's folder through that category's
            // GetDefectFile.
            return getCategory(type).GetDefectFile(index);
        }
        /// <summary>
        /// gets the default PlatformArrayList from a subcategory dirctory
        /// </summary>
        /// <param type=int name=index>the index to the subcategory requested</param>
        private static PlatformArrayList<string> GetDefectFromFile(int index)
        {
            // Root-folder variant used by InitializeDefaultValues.
            return getCategory("").GetDefectFile(index);
        }
        /// <summary>
        /// Deletes all defect files on mobile
        /// </summary>
        private static void DeleteDefectFiles(string subfolder)
        {
            string folder = "";
            // A non-empty subfolder gets a '/' appended so the directory path ends inside it.
            if (!string.IsNullOrEmpty(subfolder) && !string.IsNullOrEmpty(subfolder))
                folder = subfolder + "/";
            // With an empty subfolder this is the base folder itself.
            PlatformDirectory dir = new PlatformDirectory(LOCAL_FOLDER_BASE + folder);
            if (dir.Exists())
            {
                foreach (string file in dir.GetFiles())
                {
                    PlatformFile fil = new PlatformFile(file);
                    // The name is stripped of ".txt" and then tested on its last character, so
                    // "Defect12.txt" is deleted because of its final "2". DefectTop, DefectType,
                    // Customisation and Version end in letters and are kept.
                    string subcatHeader = PlatformString.Replace(fil.GetFileName(), ".txt", "");
                    if (PlatformString.IsNumeric(subcatHeader.Substring(subcatHeader.Length - 1, 1)))
                    {
                        fil.Delete();
                    }
                }
            }
        }
        /// <summary>
        /// Initializes a category
        /// </summary>
        /// <param type=string name=type>the category to be initialized</param>
        public static void Initialize(string type)
        {
            // Loads the category's lists and customisation from disk, with InitializeValues
            // deciding whether anything is read.
            getCategory(type).InitializeValues();
        }
        /// <summary>
        /// Gets the file path folder the sort types reside in in the defect categories.
        /// There is no suffix on this path.
        /// </summary>
        /// <param name="Type"></param>
        /// <param name="VehicleFolder"></param>
        /// <param name="JobActionOrEquipment"></param>
        /// <returns></returns>
        public static string getFolder(string Type, string VehicleFolder, string JobActionOrEquipment)
        {
            // The job, action or equipment name is cleaned by RemovePColonFromString before it is
            // used as a folder segment.
            if (JobActionOrEquipment != null)
            {
                JobActionOrEquipment = TsJobData.RemovePColonFromString(JobActionOrEquipment);
            }
            // Each type tries the most specific folder first: the vehicle-type folder under "Check
            // Types" when its version file exists, then a generic folder when its DefectTop
            // exists. Every lookup also caches a Category for the path tried.
            if (Type == "Completion")
            {
                if (getCategory("Check Types\\" + VehicleFolder + "\\Job Completion\\" + JobActionOrEquipment + "\\").FileExists())
                {
                    return "Check Types\\" + VehicleFolder + "\\Job Completion\\" + JobActionOrEquipment + "\\";
                }
                // The generic fallback tests DefectTop rather than the version file.
                if (getCategory("Job Completion\\" + JobActionOrEquipment + "\\").DefectTopFile.Exists())
                {
                    return "Job Completion\\" + JobActionOrEquipment + "\\";
                }
            }
            else if (Type == "Pre-completion")
            {
                if (getCategory("Check Types\\" + VehicleFolder + "\\Job Pre-completion\\" + JobActionOrEquipment + "\\").FileExists())
                {
                    return "Check Types\\" + VehicleFolder + "\\Job Pre-completion\\" + JobActionOrEquipment + "\\";
                }
                if (getCategory("Job Pre-completion\\" + JobActionOrEquipment + "\\").DefectTopFile.Exists())
                {
                    return "Job Pre-completion\\" + JobActionOrEquipment + "\\";
                }
                // Pre-completion has a third fallback to the shared folder with no job segment.
                if (getCategory("Job Pre-completion\\").DefectTopFile.Exists())
                {
                    return "Job Pre-completion\\";
                }
            }
            else if (Type == "Login")
            {
                // Login picks between the driver folder and the vehicle-type folder.
                Category categoryDriver = getCategory("Check Types\\" + TsCommunications.DriverFolder + "\\");
                Category categoryVehicle = getCategory("Check Types\\" + VehicleFolder + "\\");
                // When both have been downloaded, the driver folder wins unless its DefectTop has
                // no counting line under the current trailer setting.
                if (categoryVehicle.FileExists() && categoryDriver.FileExists())
                {
                    if (!categoryDriver.FileHasContent())
                    {
                        return "Check Types\\" + VehicleFolder + "\\";
                    }
                    else
                    {
                        return "Check Types\\" + TsCommunications.DriverFolder + "\\";
                    }
                }
                else if (categoryVehicle.FileExists())
                {
                    return "Check Types\\" + VehicleFolder + "\\";
                }
                else if (categoryDriver.FileExists())
                {
                    return "Check Types\\" + TsCommunications.DriverFolder + "\\";
                }
                else
                {
                    // Login returns "" when neither folder exists, while every other unresolved
                    // type falls through to null.
                    return "";
                }
            }
            else if (Type == "Logoff")
            {
                if (getCategory("Check Types\\" + VehicleFolder + "\\Logoff\\").FileExists())
                {
                    return "Check Types\\" + VehicleFolder + "\\Logoff\\";
                }
                if (getCategory("Logoff\\").DefectTopFile.Exists())
                {
                    return "Logoff\\";
                }
            }
            else if (Type == "Equipment")
            {
                if (getCategory("Equipment\\" + JobActionOrEquipment + "\\").DefectTopFile.Exists())
                {
                    return "Equipment\\" + JobActionOrEquipment + "\\";
                }
            }
            else if (Type == "Pre-Job")
            {
                if (getCategory("Pre-Job\\" + JobActionOrEquipment + "\\").DefectTopFile.Exists())
                {
                    return "Pre-Job\\" + JobActionOrEquipment + "\\";
                }
            }
            else if (Type == "Regulation")
            {
                if (getCategory("Regulation\\" + JobActionOrEquipment + "\\").DefectTopFile.Exists())
                {
                    return "Regulation\\" + JobActionOrEquipment + "\\";
                }
            }
            else if (Type == "Accident")
            {
                if (getCategory("Accident\\" + JobActionOrEquipment + "\\").DefectTopFile.Exists())
                {
                    return "Accident\\" + JobActionOrEquipment + "\\";
                }
            }
            // Reached when no candidate folder matched for a known type, or when Type matched none
            // of the branches.
            return null;
        }
        /// <summary>
        /// Check the Defect Category folder for the presence of files that contain the specified directory prefix.
        /// </summary>
        /// <param name="checkType"></param>
        /// <returns></returns>
        public static string CheckDefectFolderContainsCheckType(string checkType)
        {
            // Work out the root folder where the defect categories for this check should be.
            string folder = "";
            // Only "Accident" has a root folder. Any other check type leaves the folder empty and
            // returns "".
            switch (checkType)
            {
                case "Accident":
                    folder = "Accident\\";
                    break;
            }

            // Only proceed if we have a valid folder name
            if (!string.IsNullOrWhiteSpace(folder))
            {
                PlatformDirectory categoryFolder = new PlatformDirectory(LOCAL_FOLDER_BASE + folder);

                if (categoryFolder.Exists())
                {
                    foreach (string dirAsString in categoryFolder.GetDirectories())
                    {
                        // Separators are normalised before taking the last segment, so "\\Storage
                        // Card\\Defect Categories\\Accident\\Minor" gives "Minor".
                        string[] splitPath = dirAsString.Replace('\\', '/').Split('/');

                        String folderName = splitPath[splitPath.Length - 1];
                        Category specificCategory = TsDefectCategories.getCategory(folder + folderName + "\\");
                        // The first subfolder whose DefectTop has a counting line is returned.
                        // Which one comes first depends on the order GetDirectories gives.
                        if (specificCategory.DefectTopFile.Exists() && specificCategory.FileHasContent())
                        {
                            return folderName;
                        }
                    }
                }
            }
            // "" means no usable subfolder was found.
            return "";
        }
        /// <summary>
        /// Get specific check folder from the type of check
        /// </summary>
        /// <param name="checkType"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string GetCheckFolder(CheckTypes checkType, string type)
        {
            // Starts from the persisted check type. That value is only returned for check types
            // not handled below, since each handled type overwrites it with getFolder's result,
            // which can be null.
            string folder = TsPersistentSettings.DefectCheckType.Value;

            if (checkType.Equals(CheckTypes.JobCompletion))
            {
                folder = TsDefectCategories.getFolder("Completion", TsPersistentSettings.VehicleType.Value, type);
            }
            else if (checkType.Equals(CheckTypes.Logoff))
            {
                folder = TsDefectCategories.getFolder("Logoff", TsPersistentSettings.VehicleType.Value, null);
            }
            else if (checkType.Equals(CheckTypes.Equipment))
            {
                folder = TsDefectCategories.getFolder("Equipment", TsPersistentSettings.VehicleType.Value, type);
            }
            else if (checkType.Equals(CheckTypes.PreJob))
            {
                // The same cleaning runs again inside getFolder, so the name is passed through
                // RemovePColonFromString twice.
                type = TsJobData.RemovePColonFromString(type);
                folder = TsDefectCategories.getFolder("Pre-Job", TsPersistentSettings.VehicleType.Value, type);
            }
            else if (checkType.Equals(CheckTypes.Regulation))
            {
                // Strips the "Regulation\\" prefix so callers may pass either the full relative
                // path or just the subfolder.
                type = type.Replace("Regulation\\", "");
                folder = TsDefectCategories.getFolder("Regulation", TsPersistentSettings.VehicleType.Value, type);
            }
            else if (checkType.Equals(CheckTypes.Accident))
            {
                type = type.Replace("Accident\\", "");
                folder = TsDefectCategories.getFolder("Accident", TsPersistentSettings.VehicleType.Value, type);
            }

            // A relative folder ending with a backslash, "", null, or the persisted check type.
            return folder;
        } 
        /// <summary>
        /// gets the key for where the trailercheck is
        /// </summary>
        public static string getTrailerCheckFolderName() { return trailerCheckFolder; }
        /// <summary>
        /// Gets the version of the folder represented by the folder. If the file does not exist, returns an empty string.
        /// </summary>
        /// <param type=string name=folder> folder to be queried for the version </param>
        /// <returns> version that corresponds </returns>
        public static string getVersion(string folder)
        {
            string version = "";
            // The folder is appended as given, so it needs its trailing separator, e.g. "Logoff/"
            // reads ".../Logoff/Version.txt".
            PlatformFile file = new PlatformFile("\\Storage Card\\Defect Categories\\" + folder + "Version.txt");
            if (file.Exists())
            {
                file.OpenTextFileForRead();
                version = file.TextFileContents().Trim();
                file.Close();
            }
            return version;
        }
        /// <summary>
        /// Deletes second-level folders under the base path that are not named in the map. Keys
        /// must be written as "Top/Sub/" with forward slashes and a trailing slash to match, e.g.
        /// "Check Types/HGV/".
        /// </summary>
        public static void CleanDefectCategories(Dictionary<string, string> folderMap)
        {
            string folder = "\\Storage Card\\Defect Categories\\";
            PlatformDirectory root = new PlatformDirectory(folder);
            if (root.Exists())
            {
                List<string> cleanDirectories = new List<string>();
                // Only folders exactly two levels deep are considered. Files and first-level
                // folders are left alone.
                foreach (PlatformDirectory sub in root.GetPlatformSubDirectories())
                {
                    foreach (PlatformDirectory sub2 in sub.GetPlatformSubDirectories())
                    {
                        // The key is built with '/' whatever separator the platform uses, matching
                        // the form the folder list arrives in.
                        string relativeFolder = sub.Name + "/" + sub2.Name + "/";
                        if (!folderMap.ContainsKey(relativeFolder))
                        {
                            cleanDirectories.Add(folder + relativeFolder);
                        }
                    }
                }
                // Deletion happens after the walk has finished, so the directories are not changed
                // while they are being enumerated.
                foreach (string dirToClean in cleanDirectories)
                {
                    PlatformDirectory removalDirectory = new PlatformDirectory(dirToClean);
                    removalDirectory.DeleteNonEmptyDir();
                }
            }
        }
        /// <summary>
        /// Checks and updates the Defect categories
        /// </summary>
        /// <param type=string name=folder>foldername to update or download</param>
        public static void Update(string type)
        {
            string folder = null;
            string urlfolder = null;

            // The local folder stays as given, while the URL form replaces backslashes with '/'
            // and spaces with "%20", e.g. "Check Types\\HGV\\" becomes "Check%20Types/HGV/".
            if (!string.IsNullOrEmpty(type))
            {
                folder = type;
                urlfolder = folder.Replace("\\", "/");
                urlfolder = urlfolder.Replace(" ", "%20");
                // Android-specific checks come from a separate "Android/" tree on the server.
                if (TsCommunications.AndroidSpecificChecksEnabled())
                {
                    urlfolder = "Android/" + urlfolder;
                }
            }
            else
            {
                folder = "";
                urlfolder = "";
            }
            try
            {
                // The company setting is upper-cased and " SUB" is removed, so "NORTH SUB" and
                // "North" both use the key "NORTH".
                string dk = TsPersistentSettings.Company.Value.ToUpper().Replace(" SUB", "");
                string fileVersion = "";
                string serverVersion = "";
                int dotNum = 0;
                // The local version file is the stored copy of the server's LastModified text and
                // is compared with it below.
                PlatformFile version = new PlatformFile("\\Storage Card\\Defect Categories\\" + folder + "Version.txt");
                if (version.Exists())
                {
                    version.OpenTextFileForRead();
                    fileVersion = version.TextFileContents().Trim();
                    version.Close();
                }

                // The scheme depends on legacy mode: http when it is on, https otherwise.
                string root = (TsCommunications.IsLegacyMode() ? "http" : "https") + "://download.defect-categories.example/MobileDefectCategories/" + dk + "/" + urlfolder;

                PlatformCommunication p = new PlatformCommunication();
                // Any exception from the server reads below is handled by the outer catch.
                serverVersion = p.ReadTextFileFromServer(root + "LastModified.txt").Trim();
                // Downloads only when the server value is new, non-empty, contains no '<' and
                // contains a '-'. A reply containing markup is therefore not taken as a version.
                if (fileVersion != serverVersion && !string.IsNullOrEmpty(serverVersion) && (!serverVersion.Contains("<") && serverVersion.Contains("-")))
                {
                    p = new PlatformCommunication();
                    // The number after the first '-' is the highest sub-list index. "abc-3" means
                    // Defect0 to Defect3 are fetched. A non-numeric part throws and ends in the
                    // catch below.
                    dotNum = int.Parse(serverVersion.Split('-')[1].Trim());
                    p.GetFileFromServer(root + "DefectTop.txt", getDefectTop(folder).GetFullPathName());
                    getDefectTop(folder).OpenTextFileForRead();
                    string s = getDefectTop(folder).TextFileContents().Trim();
                    getDefectTop(folder).Close();
                    // A blank top list means there are no sub-lists, so dotNum -1 skips the loop.
                    if (s == null || s == "")
                    {
                        dotNum = -1;
                    }
                    p.GetFileFromServer(root + "DefectTypes.txt", getDefectTypes(folder).GetFullPathName());
                    getDefectTypes(folder).OpenTextFileForRead();
                    string types = getDefectTypes(folder).TextFileContents().Trim();
                    getDefectTypes(folder).Close();
                    // An empty types file is removed, so an existence check treats it as absent.
                    if (string.IsNullOrEmpty(types))
                    {
                        getDefectTypes(folder).Delete();
                    }
                    // Inclusive bound: dotNum 3 makes four requests.
                    for (int i = 0; i <= dotNum; i++)
                    {
                        string path = root + "Defect" + i.ToString() + ".txt";
                        PlatformFile defect = new PlatformFile("\\Storage Card\\Defect Categories\\" + folder + "Defect" + i.ToString() + ".txt");
                        p.GetFileFromServer(path, defect.GetFullPathName());
                        defect.OpenTextFileForRead();
                        string d = defect.TextFileContents().Trim();
                        defect.Close();
                        // A blank sub-list aborts the update. DefectTop is deleted so the category
                        // reads as empty, and the version is not written, so the next sync tries
                        // again.
                        if ((d == null || d == ""))
                        {
                            getDefectTop(folder).Delete();
                            return;
                        }
                    }
                    // Customisation is optional. Any failure fetching it is ignored and the update
                    // still completes.
                    try
                    {
                        string path = root + "Customisation.txt";
                        PlatformFile defect = new PlatformFile("\\Storage Card\\Defect Categories\\" + folder + "Customisation.txt");
                        p.GetFileFromServer(path, defect.GetFullPathName());
                        defect.OpenTextFileForRead();
                        string d = defect.TextFileContents().Trim();
                        defect.Close();
                    }
                    catch
                    {
                    }
                    // The version is written last, so it only records a download that got through
                    // every earlier step.
                    version.DeleteIfExists().CreateTextFileAndOpenForWrite().WriteLine(serverVersion).Close();
                }
            }
            catch (System.Exception e)
            {
                // Any failure is reported and the top file removed, so FileHasContent and the
                // DefectTop existence checks treat the category as absent until a later update
                // succeeds.
                TsCommunications.QueueDiagnosticEmail(new PlatformException(e));
                getDefectTop(folder).DeleteIfExists();
            }
        }
        /// <summary>
        /// Checks and updates the Defect categories
        /// </summary>
        /// <param type=string name=folder>foldername to update or download</param>
        public static bool updateJobPreCompletionFiles(string folder)
        {
            string folderD = folder;
            // Builds the URL form of the folder the same way Update does, but with no Android
            // prefix.
            string url = folderD.Replace("\\", "/");
            url = url.Replace(" ", "%20");
            try
            {
                string dk = TsPersistentSettings.Company.Value.ToUpper().Replace(" SUB", "");
                string fileVersion = "";
                string serverVersion = "";
                PlatformFile version = new PlatformFile("\\Storage Card\\Defect Categories\\" + folderD + "Version.txt");
                if (version.Exists())
                {
                    version.OpenTextFileForRead();
                    fileVersion = version.TextFileContents().Trim();
                    version.Close();
                }
                string root = (TsCommunications.IsLegacyMode() ? "http" : "https") + "://download.defect-categories.example/MobileDefectCategories/" + dk + "/" + url;
                PlatformCommunication p = new PlatformCommunication();
                serverVersion = p.ReadTextFileFromServer(root + "LastModified.txt").Trim();
                // This path has no '<' or '-' checks and fetches only DefectTop. No sub-lists,
                // types or customisation are downloaded.
                if (fileVersion != serverVersion && !string.IsNullOrEmpty(serverVersion) )
                {
                    p = new PlatformCommunication();
                    // The directory is built from the relative folder name as given, not joined to
                    // the base path.
                    PlatformDirectory categoryDirectory = new PlatformDirectory(folder);
                    if (categoryDirectory.Exists() == true)
                        categoryDirectory.DeleteNonEmptyDir();
                    if (getDefectTop(folder).Exists() == true)
                        getDefectTop(folder).Delete();
                    p.GetFileFromServer(root + "DefectTop.txt", "\\Storage Card\\Defect Categories\\" + folderD + "DefectTop.txt");
                }
                // The version file is rewritten whenever no exception has been thrown, even when
                // the server value matched or was empty.
                if (version.Exists())
                {
                    version.Delete();
                }
                version.CreateTextFileAndOpenForWrite();
                version.WriteLine(serverVersion);
                version.Close();
            }
            catch
            {
                // Ignore errors in this background process.
            }
            // Returns false on every path. Errors are swallowed by the empty catch above.
            return false;
        }
        /// <summary>
        /// Checks and updates the Defect categories from sts
        /// </summary>
        /// <param type=string name=type>type to update or download</param>
        public static void StsUpdate(string type, bool preCompletionFolder = false)
        {
            string fileName = "";

            // An empty or null type maps to the root folder locally. On the server it is requested
            // as "Logon", as the lines below show.
            if (!string.IsNullOrEmpty(type))
                fileName = type;
            try
            {
                string dk = TsPersistentSettings.Company.Value.ToUpper().Replace(" SUB", "");
                string fileVersion = "";
                string serverVersion = "";
                int dotNum = 0;
                PlatformFile version = new PlatformFile(TsDefectCategories.LOCAL_FOLDER_BASE + fileName + "Version.txt");
                if (version.Exists())
                {
                    version.OpenTextFileForRead();
                    fileVersion = version.TextFileContents().Trim();
                    version.Close();
                }
                // fetch directory part of fileName, defaulting to Logon, replace "/" with "\"
                String directory = (String.IsNullOrWhiteSpace(fileName) ? "Logon" : fileName.Replace("/", "\\"));
                // makesure ends with "\"
                if (!directory.EndsWith("\\")) directory += "\\";
                // The server base from settings gets its scheme forced to match legacy mode. Both
                // "http:" and "https:" are rewritten to the chosen one.
                String adjustedNP = TsPersistentSettings.NPServer.Value + "/";
                string replacement = TsCommunications.IsLegacyMode() ? "http:" : "https:";
                adjustedNP = adjustedNP.Replace("http:", replacement).Replace("https:", replacement);
                // A non-blank debug server replaces the whole base, taken as-is with no slash
                // appended and no scheme rewrite.
                adjustedNP = (String.IsNullOrWhiteSpace(TsPersistentSettings.DebugServer.Value)
                             ? adjustedNP
                             : TsPersistentSettings.DebugServer.Value);
                // Each file is requested by appending its name and a backslash to the Type value,
                // e.g. Type "Logoff\\" gives "...&Type=Logoff\\DefectTop\\" for the top list.
                string root = String.Format("{0}StsGetMobileFile.aspx?DK={1}&UK={2}&Type={3}",
                                            adjustedNP, dk, TsCommunications.UserKey(), directory);
                PlatformCommunication p = new PlatformCommunication();
                // Same acceptance rules as Update: the value must be new, non-empty, free of '<'
                // and contain a '-'.
                serverVersion = p.ReadTextFileFromServer(root + "LastModified\\").Trim();
                if (fileVersion != serverVersion && !string.IsNullOrEmpty(serverVersion) && (!serverVersion.Contains("<") && serverVersion.Contains("-")))
                {
                    p = new PlatformCommunication();
                    // The number after the first '-' is again the highest sub-list index.
                    dotNum = int.Parse(serverVersion.Split('-')[1].Trim());
                    p.GetFileFromServer(root + "DefectTop\\", getDefectTop(fileName).GetFullPathName());
                    getDefectTop(fileName).OpenTextFileForRead();
                    string t = getDefectTop(fileName).TextFileContents().Trim();
                    getDefectTop(fileName).Close();
                    // A blank top list means there are no numbered files to fetch.
                    if (t == null || t == "")
                    {
                        dotNum = -1;
                    }
                    // Pre-completion folders get only DefectTop. Types, sub-lists and
                    // customisation are skipped, but the version is still recorded.
                    if (!preCompletionFolder)
                    {
                        p.GetFileFromServer(root + "DefectTypes\\", getDefectTypes(fileName).GetFullPathName());
                        getDefectTypes(fileName).OpenTextFileForRead();
                        string s = getDefectTypes(fileName).TextFileContents().Trim();
                        getDefectTypes(fileName).Close();
                        if (string.IsNullOrEmpty(s))
                        {
                            getDefectTypes(fileName).Delete();
                        }
                        for (int i = 0; i <= dotNum; i++)
                        {
                            // Sub-lists are requested by bare index, e.g. "...&Type=Logoff\\2\\",
                            // and stored locally as Defect2.txt.
                            string path = root + i.ToString() + "\\";
                            PlatformFile defect = new PlatformFile(TsDefectCategories.LOCAL_FOLDER_BASE + fileName + "Defect" + i.ToString() + ".txt");
                            p.GetFileFromServer(path, defect.GetFullPathName());
                            defect.OpenTextFileForRead();
                            string d = defect.TextFileContents().Trim();
                            defect.Close();
                            // A blank sub-list deletes DefectTop and leaves the version unwritten,
                            // so the next sync retries.
                            if ((d == null || d == ""))
                            {
                                getDefectTop(fileName).Delete();
                                return;
                            }
                        }
                        // Unlike Update, the customisation fetch is not wrapped in its own try. A
                        // failure here reaches the outer catch and the version is not written.
                        string path2 = root + "Customisation\\";
                        PlatformFile defect2 = new PlatformFile(LOCAL_FOLDER_BASE + fileName + "Customisation.txt");
                        p.GetFileFromServer(path2, defect2.GetFullPathName());
                        defect2.OpenTextFileForRead();
                        string d2 = defect2.TextFileContents().Trim();
                        defect2.Close();
                    }
                    // Written only after every required file has downloaded.
                    version.DeleteIfExists().CreateTextFileAndOpenForWrite().WriteLine(serverVersion).Close();
                }
            }
            catch (System.Exception e)
            {
                // Reports the error and removes the top file, so the category is treated as
                // absent.
                TsCommunications.QueueDiagnosticEmail(new PlatformException(e));
                getDefectTop(fileName).DeleteIfExists();
            }
        }
        /// <summary>
        /// Checks all folder versions the mobile device may contain against the versions listed in a ',' delimited string.
        /// Checks and updates the folder version if necessary.
        /// </summary>
        /// <param type=string name=foldersString> folder string of the format "folder~version,folder~version"</param>
        public static void checkAndUpdate(string foldersString)
        {
            Dictionary<string, string> map = null;

            // Malformed entries and entries containing a ".." segment are dropped during parsing,
            // and repeated folder names keep their first version.
            map = defectsFoldersStringToMap(foldersString);
            // Avoid deleting directories if folder string data wasn't obtained or parsed properly (e.g. communication issues).
            if (map.Count > 0)
            {
                CleanDefectCategories(map);
            }

            foreach (string s in map.Keys)
            {
                // Folder names containing "Pre-completion" take separate download paths and are
                // never initialized here.
                bool isPreCompletion = !(s.IndexOf("Pre-completion") == -1);
                // The state setting picks the STS endpoint or the direct file download for every
                // folder in this pass.
                if (TsStateSettings.UseStsCheckDownload)
                {
                    if (getVersion(s) != map[s] && !string.IsNullOrEmpty(map[s]))
                        StsUpdate(s, isPreCompletion);
                }
                else
                {
                    // On the direct path pre-completion folders are updated without the
                    // empty-version check. The continue skips the trailer-folder, check-type and
                    // initialize steps below.
                    if (isPreCompletion)
                    {
                        if (getVersion(s) != map[s])
                          updateJobPreCompletionFiles(s);
                        continue;
                    }
                    else
                    {
                        if (getVersion(s) != map[s] && !string.IsNullOrEmpty(map[s]))
                            Update(s);
                    }
                }

                // A folder named with both "trailer" and "check" in any case becomes the trailer
                // check folder. If several match, the last one processed wins.
                if ((s.ToUpper().Contains("TRAILER")) && (s.ToUpper().Contains("CHECK"))) {
                    trailerCheckFolder = s;
                }

                // Reads as "empty name, or a Check Types folder that is not a completion folder".
                // The matching folder and its version become the persisted check type, and a later
                // match overwrites an earlier one.
                if (string.IsNullOrEmpty(s) || (s.IndexOf("Check Types/") != -1) && (s.IndexOf("Completion") == -1))
                {
                    TsPersistentSettings.DefectCheckType.Value = s;
                    TsPersistentSettings.DefectCheckTypeVersion.Value = map[s];
                }
                // Loads the lists now that files are on disk. A category already initialized
                // earlier in this process keeps its loaded lists.
                if (!isPreCompletion)
                    Initialize(s);
            }
            // If the persisted check type has no local version file, for example because its
            // download failed, it is cleared and the root category is initialized instead.
            if (!String.IsNullOrEmpty(TsPersistentSettings.DefectCheckType.Value) && String.IsNullOrEmpty(getVersion(TsPersistentSettings.DefectCheckType.Value)))
            {
                TsPersistentSettings.DefectCheckType.Value = "";
                Initialize("");
            }
        }
        /// <summary>
        /// Converts a folder string into a map
        /// </summary>
        /// <param name="folderString">A ',' separated list containing '~' seperated pairs of folder names and file checksums</param>
        /// <returns>Dictionary of folder names to file checksums</returns>
        public static Dictionary<string , string> defectsFoldersStringToMap(string folderString)
        {
            Dictionary<string , string> map = new Dictionary<string , string>();
            // No trimming is done, so spaces around ',' or '~' become part of the folder name or
            // version. An empty string gives an empty map.
            foreach (string folderEntry in folderString.Split(','))
            {
                // Only the first two '~' parts are used, so "Logoff/~x-2~extra" maps "Logoff/" to
                // "x-2".
                string[] entry = folderEntry.Split('~');
                // Entries with no '~' are dropped, as are any whose folder steps out of the base
                // path.
                if (entry.Length >= 2 && StaysInsideDefectFolder(entry[0]))
                {
                    // The first occurrence of a folder wins, and later duplicates are ignored.
                    if (!map.ContainsKey(entry[0]))
                    {
                        map.Add(entry[0], entry[1]);
                    }
                }
            }
            return map;
        }
        /// <summary>
        /// Determines whether a relative folder name resolves below the defect categories folder.
        /// </summary>
        private static bool StaysInsideDefectFolder(string folder)
        {
            // Both separators split the name, so "Check Types/../x" and "a\\..\\b" are both
            // rejected. A ".." inside a longer segment such as "a..b" is allowed.
            foreach (string part in folder.Split('/', '\\'))
            {
                if (part == "..")
                {
                    return false;
                }
            }
            return true;
        }
    }
}
