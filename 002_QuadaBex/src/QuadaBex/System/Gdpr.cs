/*
 * Tracks, per username, when a GDPR message was last accepted. The times are kept in memory and
 * also as empty marker files named username~ticks.txt in a "Gdpr Accepted" directory. The list
 * constructor rebuilds the map from those file names. updateTimestamp changes the map, then
 * rewrites the user's marker file and records whether that write worked.
 */
using System;
using System.Collections.Generic;
using TsPlatform;

namespace TelveTix
{
    public class Gdpr
    {
        Dictionary<string, DateTime> mbrUserTimestamps = new Dictionary<string, DateTime>();
        bool mbrTimestampUpdated = false;

        public Gdpr(string[] gdprFileList)
        {
            foreach (string row in gdprFileList)
            {
                // Only entries containing both ".txt" and "~" are parsed; e.g. "user1~100.txt"
                // becomes user1 with a DateTime of 100 ticks.
                if (row.Contains(".txt") && row.Contains("~"))
                {
                    string newdata = row.Replace(".txt", "");
                    string ausername = newdata.Split('~')[0];
                    DateTime timestamp = new DateTime(TsUtils.ToLong(newdata.Split('~')[1]));

                    // Add throws if the same username appears in two entries.
                    mbrUserTimestamps.Add(ausername, timestamp);
                }
            }
        }

        public Gdpr() { }

        public bool userHasPreviouslyAccepted(string username)
        {
            return mbrUserTimestamps.ContainsKey(username);
        }


        public DateTime lastTimestamp(string username)
        {
            // Stays the default DateTime when the user is not in the map, since TryGetValue then
            // sets it to default.
            DateTime timestamps = new DateTime();

            mbrUserTimestamps.TryGetValue(username, out timestamps);

            return timestamps;
        }

        public string Message { get { return TsStateSettings.GdprMessage; } set { TsStateSettings.GdprMessage = value; } }

        public void updateTimestamp(string username, DateTime updatedTime)
        {
            if (userHasPreviouslyAccepted(username))
            {
                mbrUserTimestamps[username] = updatedTime;
            }
            else
            {
                mbrUserTimestamps.Add(username, updatedTime);
            }

            bool updateSuccessful = updateFileMarker(username, updatedTime);

            // Reflects only the file write; the in-memory time is updated even when the write
            // fails.
            timestampUpdated = updateSuccessful;
        }

        public bool updateFileMarker(string username, DateTime timestamp)
        {
            bool updateSuccessful = false;

            try
            {
                PlatformDirectory gdprAcceptedDirectory = new PlatformDirectory("Gdpr Accepted",
                   TsDirectory.DirectoryFlag.NONE, false);
                gdprAcceptedDirectory.CreateIfNotExists();

                string[] files = gdprAcceptedDirectory.GetFiles();

                if (files.Length > 0)
                {
                    // At most one matching marker is deleted, because the loop stops at the first
                    // match.
                    foreach (string file in files)
                    {
                        if (file.Split('~')[0] == username)
                        {
                            PlatformFile fileToDelete = new PlatformFile(file, false);
                            fileToDelete.DeleteIfExists();
                            break;
                        }
                    }
                }

                // Create a new replacement file : formatted as username~ticks.txt
                PlatformFile newFile = new PlatformFile(gdprAcceptedDirectory.FullName + "\\" +
                                        username + "~" +
                                        timestamp.Ticks + ".txt", false);

                newFile.CreateTextFileAndOpenForWrite();
                newFile.Close();


                updateSuccessful = true;
            }

            catch (Exception e)
            {
                // Any failure is reported through a queued diagnostic email, and the method
                // returns false instead of throwing.
                TsCommunications.QueueDiagnosticEmail(e, "Gdpr.updateFileMarker() went bang. Username = " + username + ". TimeStamp = " + timestamp.Ticks  + ".");
            }

            return updateSuccessful;
        }

        public bool timestampUpdated { get { return mbrTimestampUpdated; } set { mbrTimestampUpdated = value; } }
    }

}
