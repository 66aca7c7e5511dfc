/*
 * Stores a yes/no setting as the existence of a file. Setting true creates the file and writes
 * "True", and setting false deletes it.
 */
using TsPlatform;
using System;

namespace TelveTix
{
    public class TsPersistentFlag
    {
        private PlatformFile mbrPersistentFile;

        public TsPersistentFlag(String FilePath)
        {
            mbrPersistentFile = new PlatformFile(FilePath, false);
        }

        public Boolean IsTrue
        {
            get
            {
                // File content is ignored; any existing file reads as true.
                return mbrPersistentFile.Exists();
            }
            set
            {
                if (value == true)
                {
                    mbrPersistentFile.CreateTextFileAndOpenForWrite();
                    mbrPersistentFile.WriteLine("True");
                    mbrPersistentFile.Close();
                }
                else
                {
                    mbrPersistentFile.Delete();
                }
            }
        }
    }
}
