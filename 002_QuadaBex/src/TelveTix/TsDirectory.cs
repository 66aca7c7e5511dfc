/*
 * Counts the files in a platform directory, optionally only those with a given extension, and
 * declares flags for how a directory is handled.
 */
using TsPlatform;

namespace TelveTix
{
    public class TsDirectory
    {
        public enum DirectoryFlag
        {
            CREATE_IF_NOT_EXISTS = 0,
            DELETE_IF_EXISTS = 1,
            NONE = 2,
        }

        public static int getFileCount(PlatformDirectory directory, string withExtension = null)
        {
            // A directory that does not exist yields 0 instead of being listed.
            if (directory.Exists() == false)
            {
                return 0;
            }

            var files = withExtension == null ? directory.GetFiles() : directory.GetFilesWithExtension(withExtension);

            return files.Length;
        }
    }
}
