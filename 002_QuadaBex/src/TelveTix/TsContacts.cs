/*
 * Keeps the device's server-provided contact group in step with a per-company contact file on a
 * download server, and backs up and restores contacts the user entered by hand. PerformUpdate
 * starts UpdateDelegate on a PlatformThread. Its invoke polls the server's version, downloads when
 * that version differs from the stored one or when a legacy contacts file forces it, and then
 * UpdateContacts replaces every server contact on the device. The raw text and version are then
 * recorded in files under \Storage Card. GetRawServerContacts and GetContactsVersion read those
 * files back, both for later version comparisons and for reapplying the cached list after
 * failures. The static mbrUpdateInProgress flag and a persisted lock setting are also shared; the
 * lock decides whether call-log files are cleared after an update.
 */
using TsPlatform;
using Plugin.Permissions.Abstractions;

namespace TelveTix
{
    public class TsContacts
    {
        /// <summary>
        /// Raw server contact text as last downloaded or applied. Entries are separated by '|' and
        /// fields by ',', in the order name, landline, mobile, email.
        /// </summary>
        public const string SERVER_CONTACTS_FILE = @"\Storage Card\CtrServerContacts.txt";
        /// <summary>
        /// Backup of user-entered contacts in the same '|' and ',' format as the server file but
        /// with no group field. Only the backup methods below read and rewrite it.
        /// </summary>
        public const string USER_CONTACTS_FILE = @"\Storage Card\CtrUserContacts.txt";
        /// <summary>
        /// Version string taken from the server's LastModified.txt. It is written only after
        /// UpdateContacts saves its entries, so a failed apply keeps the old version and the next
        /// run sees a difference and tries again.
        /// </summary>
        public const string CONTACTS_VERSION_FILE = @"\Storage Card\CtrContactsVersion.txt";
        public const string CONTACTS_CLEANED_FILE = @"\Storage Card\CtrContactsCleaned.txt";

        /// <summary>
        /// Static, so every instance and the worker thread share it. It is set at the start of
        /// UpdateDelegate.invoke and cleared after the retry loop and contact caching, before
        /// translations are refreshed.
        /// </summary>
        protected static bool mbrUpdateInProgress = false;

        /// <summary>
        /// Locks the contact list, preventing any change from affecting the list until the list is unlocked.
        /// </summary>
        public static void LockContacts()
        {
            // Save the lock to persistent memory
            TsPersistentSettings.TsContactsLock.Value = "True";
        }

        /// <summary>
        /// Unlocks the contact list, allowing any change to take affect without restriction. Lock the list before performing bulk updates.
        /// </summary>
        public static void UnlockContacts()
        {
            // Save the lock to persistent memory
            TsPersistentSettings.TsContactsLock.Value = "False";
        }

        /// <summary>
        /// Returns a value indicating whether the contact list has been locked.
        /// </summary>
        /// <returns></returns>
        public static bool ContactsListIsLocked()
        {
            // Return whether the list has been locked
            if (TsPersistentSettings.TsContactsLock.Value == "True")
                return true;
            else
                return false;
        }

        /// <summary>
        /// Performs a contact list update and operates asyncronously
        /// </summary>
        public void PerformUpdate()
        {
            // Does nothing while an earlier worker still has the flag set.
            if (!mbrUpdateInProgress)
            {
                // Execute the update in a separate thread so it doesn't hold up the GUI
                TsPlatform.PlatformThread ScanningThread = new TsPlatform.PlatformThread(new UpdateDelegate(), false);
                // Returns at once; all of the update work happens in UpdateDelegate.invoke on the
                // new thread.
                ScanningThread.Run();
            }
        }

        /// <summary>
        /// True from the start of a worker's invoke until just before it refreshes translations.
        /// </summary>
        public static bool IsUpdateInProgress() 
        {
            return mbrUpdateInProgress;
        }

        /// <summary>
        /// Thread body handed to PlatformThread. invoke() carries the whole update and the int
        /// overload does nothing.
        /// </summary>
        private class UpdateDelegate : TsPlatform.PlatformDelegate
        {
            public override void invoke()
            {
                mbrUpdateInProgress = true;

                // Delarations
                string NewFile = "";
                string Version = "";
                bool UpdateFoundOnServer = false;

                // Both values are read before any download, so they hold the previously applied
                // list and version. They are the fallback that is reapplied when the device has
                // lost its server contacts or when all three attempts fail.
                string ServerContacts = GetRawServerContacts();
                string ServerContactsVersion = GetContactsVersion();

                // If this legacy file exists, it forces a download and triggers the migration at
                // the end of each attempt. Its contents are copied into the second file before the
                // legacy file is deleted.
                TsPlatform.PlatformFile oldNamespaceContactFile = new TsPlatform.PlatformFile(@"\Storage Card\CtrContacts.txt", false);
                TsPlatform.PlatformFile newNamespaceContactFile = new TsPlatform.PlatformFile(@"\Storage Card\CtrOldContacts.txt", false);
                // Captured once before the loop, so ForceDownload stays true on retries even after
                // the legacy file has been deleted.
                bool oldCustomContactsFound = oldNamespaceContactFile.Exists();


                // Allows up to three tries with a 3 s pause after each early failure. The final
                // failure reapplies the cached list instead of pausing.
                int MaxAttempts = 3;
                int AttemptCount = 0;

                // Restores backed-up user-entered contacts only on Android and only for the same
                // two company values that backupUserEnteredContact checks. A failure here is
                // reported by email and does not stop the update.
                if (TsPlatform.PlatformDeviceDetails.DeviceIsAndroid() && (TsPersistentSettings.Company.Value.ToLower() == "zensazo" || TsPersistentSettings.Company.Value.ToLower() == "mobiledemo"))
                {
                    try
                    {
                        //RUN CONTACT RESTORE
                        checkAndRestoreUserEnteredContacts();
                    }
                    catch (System.Exception ex)
                    {
                        TsCommunications.QueueDiagnosticEmail(new TsPlatform.PlatformException(ex, ""));
                    }
                }

                while (AttemptCount < MaxAttempts)
                {
                    try
                    {
                        AttemptCount += 1;

                        // Download new file from the server
                        NewFile = DownloadServerContacts(oldCustomContactsFound, ref UpdateFoundOnServer, ref Version, TsPersistentSettings.ContactsSubFolder.Value);

                        // UpdateFoundOnServer is true only when the download step chose to fetch,
                        // and NewFile then holds the contents of the file it just saved.
                        if (UpdateFoundOnServer)
                        {
                            // Update the contacts on the current device, token UpdateFoundOnServer prevents us from trying on every cycle
                            UpdateContacts(NewFile, Version);
                        }
                        else if (!string.IsNullOrEmpty(ServerContacts) && new TsPermissionsCheck().checkPermissionWithoutMessage(Permission.Contacts))
                        {
                            // Reached when nothing new was fetched, a cached list exists and
                            // contacts permission is already granted without prompting. It checks
                            // whether any server contact is still on the device.
                            TsPlatform.PlatformContactList contactList = new TsPlatform.PlatformContactList();
                            TsPlatform.PlatformContact[] deviceContacts = contactList.GetContacts();

                            bool serverContactsExist = false;

                            foreach (TsPlatform.PlatformContact contact in deviceContacts)
                            {
                                if (contact.isServerContact())
                                {
                                    serverContactsExist = true;
                                    break;
                                }
                            }

                            // Reapplies the cached list only when no server contact remains and a
                            // version is known, for example after the device's contacts were
                            // cleared.
                            if (!serverContactsExist && !string.IsNullOrWhiteSpace(ServerContactsVersion))
                            {
                                UpdateContacts(ServerContacts, ServerContactsVersion);
                            }
                        }

                        // The migration runs after the update in every attempt that gets this far
                        // without an exception.
                        if (oldNamespaceContactFile.Exists())
                        {
                            string contacts = null;
                            oldNamespaceContactFile.OpenTextFileForRead();
                            contacts = oldNamespaceContactFile.TextFileContents();
                            // CopyContactsToDevice needs five comma-separated fields per entry,
                            // with the group last, and keeps only entries in the user-entered
                            // group.
                            string[] ContactArray = contacts.Split('|');
                            oldNamespaceContactFile.Close();

                            //Always copy the contacts that are restored
                            CopyContactsToDevice(ContactArray, TsPlatform.PlatformContactList.USER_ENTERED_CONTACTS_GROUP_NAMESPACE);
                            
                            //Always cache in the event of application crash
                            newNamespaceContactFile.CreateTextFileAndOpenForWrite();
                            // The backup copy is written before the legacy file is deleted, so the
                            // contents still exist on disk if the app stops between the two steps.
                            newNamespaceContactFile.WriteLine(contacts);
                            newNamespaceContactFile.Close();

                            oldNamespaceContactFile.Delete();
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // On the third failure the error is reported and the cached list is
                        // reapplied.
                        if (AttemptCount == MaxAttempts)
                        {
                            try
                            {
                                TsCommunications.QueueDiagnosticEmail(ex, "");

                                //RUN CONTACT RESTORE
                                UpdateContacts(ServerContacts, ServerContactsVersion);
                                // Leaves the loop after the restore. If the restore throws, the
                                // empty catch swallows it and continue ends the loop, because
                                // AttemptCount already equals MaxAttempts.
                                break;
                            }
                            catch { }
                        }
                        else
                        {
                            // Earlier failures wait 3 s before the next attempt.
                            TsPlatform.PlatformThread.Sleep(3000);
                        }

                        continue;
                    }

                    // Reached only when an attempt finishes without an exception.
                    break;
                }

                // Runs whatever the outcome of the loop was.
                TsPlatform.PlatformContactList.cahceContacts();

                // Clear the token signifying an update is currently in progress
                mbrUpdateInProgress = false;

                try
                {
                    TsLanguages.updateTranslations();
                }
                catch (System.Exception ex)
                {
                    // The diagnostic carries both the newly downloaded and the previously cached
                    // raw contact text.
                    TsCommunications.QueueDiagnosticEmail(new TsPlatform.PlatformException(ex, "New File Contents: " + NewFile + " | Old File Contents: " + ServerContacts));
                }
            }
            public override void invoke(int integer)
            {
            }
        }

        /// <summary>
        /// Replaces the device's entire server-contact group with the entries in RawData. When
        /// SavePassed is still true after the loop, it records RawData and Version as the applied
        /// state.
        /// </summary>
        private static void UpdateContacts(string RawData, string Version)
        {
            // Only update the contacts if there is new data to update with
            if(!string.IsNullOrEmpty(RawData))
            {
                // Permission is checked without showing a message. A refusal leaves the device
                // contacts and both files untouched.
                if(!new TsPermissionsCheck().checkPermissionWithoutMessage(Permission.Contacts))
                {
                    //user has said no - don't ask again
                    return;
                }
            }
            else
            {
                return;
            }

            // Delarations
            bool SavePassed = false;
            TsPlatform.PlatformContact NewContact;
            TsPlatform.PlatformContactList ContactList = new TsPlatform.PlatformContactList();

            // Remove any current server contacts
            string[] ContactArray = RawData.Split('|');
            // Existing server contacts are deleted before any new one is added. If an add fails
            // partway, the device holds only the entries added so far, while the files keep the
            // old data and version.
            ContactList.DeleteServerContacts();

            // Add all contacts into the CnAB list
            foreach (string ContactData in ContactArray)
            {
                // Blank pieces, such as one after a trailing '|', are skipped.
                if (!string.IsNullOrWhiteSpace(ContactData.Trim()))
                {
                    // Each entry needs at least four fields; fewer throws
                    // IndexOutOfRangeException, which invoke counts as a failed attempt. Fields
                    // after the fourth are ignored, and the group is always the server namespace.
                    string[] StrData = ContactData.Split(',');

                    NewContact = new TsPlatform.PlatformContact();
                    NewContact.SetName(StrData[0].Trim());
                    NewContact.SetLandline(StrData[1].Trim());
                    NewContact.SetMobile(StrData[2].Trim());
                    NewContact.SetEmail(StrData[3].Trim());
                    NewContact.setGroup(TsPlatform.PlatformContactList.SERVER_CONTACTS_GROUP_NAMESPACE);

                    SavePassed = ContactList.AddNewContact(NewContact);
                }

                // SavePassed holds the result of the last add, and a failed add stops the loop so
                // no files are written.
                if (!SavePassed)
                    break;

                // A 200 ms pause per entry means a 50-entry list takes at least 10 s to apply.
                TsPlatform.PlatformThread.Sleep(200);
            }

            if (SavePassed)
            {
                // Write the server contacts file
                TsPlatform.PlatformFile ServerContactFile = new TsPlatform.PlatformFile(TsContacts.SERVER_CONTACTS_FILE, false);

                if (ServerContactFile.Exists())
                {
                    ServerContactFile.Delete();
                }

                // The file is recreated from scratch and holds exactly the RawData that was
                // applied.
                ServerContactFile.CreateTextFileAndOpenForWrite();

                ServerContactFile.WriteLine(RawData);
                ServerContactFile.Close();

                // Write the version file
                TsPlatform.PlatformFile ContactVersionFile = new TsPlatform.PlatformFile(TsContacts.CONTACTS_VERSION_FILE, false);
                ContactVersionFile.Delete();

                ContactVersionFile.CreateTextFileAndOpenForWrite();

                ContactVersionFile.WriteLine(Version);
                ContactVersionFile.Close();

                //We should clean up the missed calls and outgoing calls if the contacts list has been locked by the web-office.
                TsPlatform.PlatformFile missedCallsFile = new TsPlatform.PlatformFile("MissedCalls.txt", false);
                TsPlatform.PlatformFile outGoingCallsFile = new TsPlatform.PlatformFile("OutgoingCalls.txt", false);


                // The lock is persisted as the string "True" by LockContacts. Any other stored
                // value counts as unlocked, and only a locked list clears the call-log files after
                // server contacts change.
                if (ContactsListIsLocked())
                {
                    if(missedCallsFile.Exists())
                    {
                        missedCallsFile.Delete();
                    }
                    if (outGoingCallsFile.Exists())
                    {
                        outGoingCallsFile.Delete();
                    }
                }

     
            }
        }

        /// <summary>
        /// Adds entries from ContactsArr whose fifth field equals TargetNamespace and that
        /// ContactList.Exists does not already report. Results of AddNewContact are not checked,
        /// and an entry with fewer than five fields throws.
        /// </summary>
        private static void CopyContactsToDevice(string[] ContactsArr, string TargetNamespace)
        {
            TsPlatform.PlatformContactList ContactList = new TsPlatform.PlatformContactList();
            TsPlatform.PlatformContact Contact;

            foreach (string Entry in ContactsArr)
            {
                if (!string.IsNullOrWhiteSpace(Entry.Trim()))
                {
                    string[] Data = Entry.Split(',');
                    Contact = new TsPlatform.PlatformContact();

                    Contact.SetName(Data[0].Trim());
                    Contact.SetLandline(Data[1].Trim());
                    Contact.SetMobile(Data[2].Trim());
                    Contact.SetEmail(Data[3].Trim());
                    Contact.setGroup(Data[4].Trim());

                    if (Contact.getGroup() == TargetNamespace)
                    {
                        if (!ContactList.Exists(Contact))
                        {
                            ContactList.AddNewContact(Contact);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the trimmed contents of the server contacts file, or "" when the file is
        /// missing. invoke treats "" as having no cached list.
        /// </summary>
        private static string GetRawServerContacts()
        {
            // Open the file from the local file system
            TsPlatform.PlatformFile ServerContactsFile = new TsPlatform.PlatformFile(TsContacts.SERVER_CONTACTS_FILE, false);
            string Contents = "";

            if (ServerContactsFile.Exists())
            {
                ServerContactsFile.OpenTextFileForRead();
                Contents = ServerContactsFile.TextFileContents().Trim();
                ServerContactsFile.Close();
            }

            return Contents;
        }

        /// <summary>
        /// Returns the trimmed stored version, or "" when no version file exists.
        /// DownloadServerContacts compares this value with the server's.
        /// </summary>
        public static string GetContactsVersion()
        {
            // Open the file from the local file system
            TsPlatform.PlatformFile ServerContactsVersionFile = new TsPlatform.PlatformFile(TsContacts.CONTACTS_VERSION_FILE, false);
            string Contents = "";

            if (ServerContactsVersionFile.Exists())
            {
                ServerContactsVersionFile.OpenTextFileForRead();
                Contents = ServerContactsVersionFile.TextFileContents().Trim();
                ServerContactsVersionFile.Close();
            }

            return Contents;
        }

        /// <summary>
        /// Fetches the server version and, when it differs or ForceDownload is set, downloads the
        /// contacts file over the local one. It reports through the ref parameters and returns the
        /// saved file's trimmed contents, or "" when nothing was fetched.
        /// </summary>
        private static string DownloadServerContacts(bool ForceDownload, ref bool NewContactsAvailable, ref string NewVersion, string SubFolder = "")
        {
            #region Define remote variables

            // For example, a company value of "Acme Sub" becomes "ACME"; every " SUB" is removed
            // after uppercasing.
            string Domain = TsPersistentSettings.Company.Value.ToUpper().Replace(" SUB", "");
            string Version = TsContacts.GetContactsVersion();
            string ServerVersion = "";
            int Attempt = 0;

            #endregion

            if(!string.IsNullOrEmpty(SubFolder))
            {
                SubFolder += "/";
            }

            #region Download contacts

            // Ensure we can download the file
            string DownloadURI = (TsCommunications.IsLegacyMode() ? "http" : "https") + "://download.mobilecontacts.example/MobileContacts/" + Domain + SubFolder + "/";


            // Makes up to five reads of LastModified.txt, stopping at the first non-empty reply.
            // Each empty reply waits 3 s, so an unreachable version costs about 15 s and leaves
            // ServerVersion empty.
            while (string.IsNullOrWhiteSpace(ServerVersion.Trim()) && Attempt < 5)
            {
                ServerVersion = new TsPlatform.PlatformCommunication().ReadTextFileFromServer(DownloadURI + "LastModified.txt").Trim();
                Attempt++;

                if (string.IsNullOrEmpty(ServerVersion))
                {
                    TsPlatform.PlatformThread.Sleep(3000);
                }
                else
                {
                    break;
                }
            }

            // A blank server version never triggers a download on its own, so an unreachable
            // server keeps the current contacts unless the download is forced. For example, local
            // "5" against server "6" downloads.
            if ((Version != ServerVersion && !string.IsNullOrWhiteSpace(ServerVersion)) || ForceDownload)
            {
                // Remove the contact file if it exists (to get rid of the read-only attribute)
                TsPlatform.PlatformFile ContactFile = new TsPlatform.PlatformFile(SERVER_CONTACTS_FILE, false);
                // The local file is deleted before the download writes the new one.
                if (ContactFile.Exists())
                    ContactFile.Delete();

                // Download the contacts
                TsPlatform.PlatformCommunication communication = new TsPlatform.PlatformCommunication();

                try
                {
                    communication.GetFileFromServer(DownloadURI + "Contacts.txt", SERVER_CONTACTS_FILE);

                    NewVersion = ServerVersion;
                    NewContactsAvailable = true;
                }
                catch (System.Exception ex)
                {
                    // When the download is not forced, a failure is rethrown to invoke's retry
                    // loop.
                    if (ForceDownload)
                        NewContactsAvailable = false;
                    else
                        throw ex;
                }

                NewVersion = ServerVersion;
                NewContactsAvailable = true;
            }
            else
            {
                // NewVersion is left unchanged on this path.
                NewContactsAvailable = false;
            }

            #endregion

            if (NewContactsAvailable)
            {
                // Reads back what GetFileFromServer saved.
                return GetRawServerContacts();
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Parses the user backup file. Entries with exactly four comma-separated fields become
        /// contacts in the user-entered group, and any other entry is dropped, including one whose
        /// field contains ','. Returns an empty array when the file is missing or empty.
        /// </summary>
        public static TsPlatform.PlatformContact[] getBackupUserContacts()
        {
            TsPlatform.PlatformFile UserContactFile = new TsPlatform.PlatformFile(TsContacts.USER_CONTACTS_FILE, false);
            TsPlatform.PlatformArrayList<TsPlatform.PlatformContact> returnArray = new TsPlatform.PlatformArrayList<PlatformContact>();
            if (UserContactFile.Exists())
            {
                UserContactFile.OpenTextFileForRead();
                string contents = UserContactFile.TextFileContents().Trim();
                UserContactFile.Close();

                if(!string.IsNullOrEmpty(contents))
                {
                    foreach(string contact in contents.Split('|'))
                    {
                        string[] contactInfo = contact.Split(',');
                        if(contactInfo.Length == 4)
                        {
                            returnArray.Add(new TsPlatform.PlatformContact(contactInfo[0], contactInfo[1], contactInfo[2], contactInfo[3], TsPlatform.PlatformContactList.USER_ENTERED_CONTACTS_GROUP_NAMESPACE));
                        }
                    }
                }
                
            }

            return returnArray.toNativeArray();
        }

        public static void backupUserEnteredContact(TsPlatform.PlatformContact contact)
        {
            // Does nothing unless the company is one of the two values checked here.
            if (TsPersistentSettings.Company.Value.ToLower() != "zensazo" && TsPersistentSettings.Company.Value.ToLower() != "mobiledemo")
            {
                return;
            }

            TsPlatform.PlatformContact[] existingContacts = getBackupUserContacts();

            // Duplicates are matched by exact name. The existing entry is kept and the new
            // contact's numbers are not saved.
            foreach(TsPlatform.PlatformContact con in existingContacts)
            {
                if(con.getName() == contact.getName())
                {
                    return;
                }
            }

            string contents = contactsToString(existingContacts);
            // For example, an existing "Ann,1,2,a" plus Bob becomes "Ann,1,2,a|Bob,3,4,b". No
            // leading '|' is added when the file was empty.
            contents += (string.IsNullOrEmpty(contents.Trim()) ? "" : "|") + contact.getName() + "," + contact.Landline() + "," + contact.Mobile() + "," + contact.Email();

            TsPlatform.PlatformFile UserContactFile = new TsPlatform.PlatformFile(TsContacts.USER_CONTACTS_FILE, false);
            if (UserContactFile.Exists())
            {
                // The whole file is replaced rather than appended to.
                UserContactFile.Delete();
            }

            UserContactFile.CreateTextFileAndOpenForWrite();
            UserContactFile.WriteLine(contents);
            UserContactFile.Close();
        }

        public static void deleteUserEnteredContactFromBackup(TsPlatform.PlatformContact contact)
        {
            if (TsPersistentSettings.Company.Value.ToLower() != "zensazo" && TsPersistentSettings.Company.Value.ToLower() != "mobiledemo")
            {
                return;
            }

            // The contacts must be read before the file is deleted below, since they are the only
            // copy of the kept entries.
            TsPlatform.PlatformContact[] existingContacts = getBackupUserContacts();

            TsPlatform.PlatformFile UserContactFile = new TsPlatform.PlatformFile(TsContacts.USER_CONTACTS_FILE, false);

            UserContactFile.Delete();

            // Rebuilds the file by calling backupUserEnteredContact once per kept contact, and
            // each call re-reads and rewrites the file. Removing one of four contacts therefore
            // rewrites it three times. Every entry with the matching name is dropped, and removing
            // the only contact leaves no file.
            foreach (TsPlatform.PlatformContact cons in existingContacts)
            {
                if (cons.getName() != contact.getName())
                {
                    backupUserEnteredContact(cons);
                }
            }
        }

        /// <summary>
        /// Joins contacts as name,landline,mobile,email entries separated by '|', then strips the
        /// trailing '|'. Two contacts give "Ann,1,2,a|Bob,3,4,b", and an empty array gives "".
        /// </summary>
        private static string contactsToString(TsPlatform.PlatformContact[] contactsArray)
        {
            string contents = "";

            foreach(TsPlatform.PlatformContact contact in contactsArray)
            {
                contents += contact.getName() + "," + contact.Landline() + "," + contact.Mobile() + "," + contact.Email() + "|";
            }
            if(!string.IsNullOrEmpty(contents))
            {
                contents = contents.Substring(0, (contents.Length - 1));
            }
            return contents;
        }

        /// <summary>
        /// Re-adds backed-up contacts whose name is not on the device in the user-entered group.
        /// Matching is by exact name only, so a contact renamed on the device is added back under
        /// its backed-up name.
        /// </summary>
        private static void checkAndRestoreUserEnteredContacts()
        {
            TsPlatform.PlatformContactList contactList = new TsPlatform.PlatformContactList();
            TsPlatform.PlatformContact[] backupContacts = getBackupUserContacts();

            // Returns early when there is no backup to compare, which avoids reading device
            // contacts for nothing.
            if(backupContacts == null || backupContacts.Length == 0)
            {
                return;
            }

            TsPlatform.PlatformContact[] allDeviceContacts = contactList.GetContacts();

            System.Collections.Generic.List<string> userEnteredContactNames = new System.Collections.Generic.List<string>();
            foreach(TsPlatform.PlatformContact contact in allDeviceContacts)
            {
                if(contact.getGroup() == TsPlatform.PlatformContactList.USER_ENTERED_CONTACTS_GROUP_NAMESPACE)
                {
                    userEnteredContactNames.Add(contact.getName());
                }
            }

            foreach (TsPlatform.PlatformContact contact in backupContacts)
            {
                if (!userEnteredContactNames.Contains(contact.getName()))
                {
                    contactList.AddNewContact(contact);
                }
            }
        }
    }
}
