/*
 * Declares a set of file-handling option flags nested in TsFile.
 */
namespace TelveTix
{
    public class TsFile
    {
        public enum FileFlag
        {
            DELETE_IF_EXISTS = 0,
            CREATE_TEXT_FILE_OPEN_FOR_WRITE = 1,
            NONE = 2,
        }
    }
}
