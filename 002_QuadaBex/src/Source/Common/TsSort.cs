using System;
using TsPlatform;

namespace TelveTix
{
    /// <summary>
    /// Static class for performing sorting operations
    /// </summary>
    public static class TsSorting
    {
        #region Public members

        /// <summary>
        /// Perform a bubble sort by file name on a non empty string array of filename identifiers.
        /// </summary>
        /// <param name="theList">A non empty string array of file name identifiers.</param>
        public static void SortByName(string[] theList)
        {
            // Bubble sort: full passes repeat until a pass makes no swap. The comparison is
            // string.CompareTo, which is culture-sensitive, not ordinal.
            bool finished = false;
            while (!finished)
            {
                // This is set when this pass swapped anything. A pass that swaps nothing ends the
                // outer loop.
                bool sorted = false;

                for (int loop = 0; loop <= theList.GetUpperBound(0); loop++)
                {
                    // The last index has no right-hand neighbour, so it is skipped.
                    if (loop < theList.GetUpperBound(0))  
                    {
                        string str1 = theList[loop];
                        string str2 = theList[loop + 1];
						int check;

						check = str1.CompareTo(str2);

                        if (check > 0)
                        {
                            theList[loop] = str2;
                            theList[loop + 1] = str1;
                            sorted = true;
                        }
                    }
                }

                if (! sorted)
                {
                    finished = true;
                }
            }
        }

        /// <summary>
        /// Sorts a string array of file name identifies by the most
        /// recently modified time in descending order (ie most recent modified date first).
        /// </summary>
        /// <param name="theList">A non empty string array of file name identifiers.</param>
        public static void SortFilesByDescendingDate(ref string[] theList)
        {
            string[] finalList = new string[theList.GetUpperBound(0) + 1];

            for (int loop = 0; loop <= theList.GetUpperBound(0); loop++)
            {
                PlatformDateTime fileDate = new PlatformFile(theList[loop], false).GetLastModifiedTime();
                // The key is a fixed-width yyyyMMddHHmmss prefix, so name order equals time order.
                // A time of 9:05:07 becomes "090507". Files with the same second are then ordered
                // by name.
                finalList[loop] = fileDate.Year().ToString() + PlatformString.Format(fileDate.Month(), "00")
                     + PlatformString.Format(fileDate.Day(), "00")
                     + PlatformString.Format(fileDate.Hour(), "00")
                     + PlatformString.Format(fileDate.Minute(), "00")
                     + PlatformString.Format(fileDate.Second(), "00")
                     + ":" //add separator to final list item so that file name can be parsed later
                     + theList[loop];
            }
            
            // This sorts ascending, oldest first.
            SortByName(finalList);

            for (int loop = 0; loop <= theList.GetUpperBound(0); loop++)
            {
                // The result is copied back from the end so the newest ends up first.
                // Split(':')[1] keeps only the text between the first and second colon, so this
                // relies on names without ':'.
                theList[theList.GetUpperBound(0) - loop] = finalList[loop].Split(':')[1];
            }
        }
        #endregion
    }
}
