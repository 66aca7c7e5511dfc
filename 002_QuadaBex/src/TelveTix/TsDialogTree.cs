/*
 * Loads a branching series of dialog prompts from a text file and walks it, showing each step as a
 * yes/no or confirm dialog. loadTree must run first: it fills the shared static dictionary that
 * DisplayMessageTree reads, and each call replaces that dictionary. Records are keyed by the line
 * where they start, and each record names the key of the next one. The walk follows those keys
 * until a dialog is declined, a step gives -1, or a key has no record.
 */
using System.Collections.Generic;
using TsPlatform;

namespace TelveTix
{
    public static class TsDialogTree
    {
        public class MessageBranch
        {
            private string mbrType;
            private string mbrMessage;
            private string mbrNextBranch;

            public MessageBranch(string type, string message, string nextBranch)
            {
                mbrType = type;
                mbrMessage = message;
                mbrNextBranch = nextBranch;
            }

            public string Type
            {
                get { return mbrType; }
                set { mbrType = value; }
            }

            public string Message
            {
                get { return mbrMessage; }
                set { mbrMessage = value; }
            }

            /// <summary>
            /// Turns the stored next-branch text into a key. For YesNo the text must be two numbers
            /// split by '/': with "4/7", "Yes" gives 4 and any other result gives 7, while any
            /// other count of parts gives -1, which ends the walk. Other types parse the whole text
            /// and ignore result.
            /// </summary>
            public int getNextBranch(string result)
            {
                if (mbrType == "YesNo")
                {
                    string[] ss = mbrNextBranch.Split('/');
                    if (ss.Length != 2)
                    {
                        return -1;
                    }

                    if (result == "Yes")
                    {
                        return System.Convert.ToInt32(ss[0]);
                    }
                    else
                    {
                        return System.Convert.ToInt32(ss[1]);
                    }
                }
                else
                {
                    return System.Convert.ToInt32(mbrNextBranch);
                }
            }
        }

        private static Dictionary<int, MessageBranch> mbrTree;

        public static bool DisplayMessageTree(TsForm ParentForm, int StartPoint = 1, TsJobData.JobDataStructure JobData = null)
        {
            // With no tree loaded there is nothing to show, and the method still returns true.
            if (mbrTree==null)
            {
                return true;
            }

            int NextPoint = StartPoint;

            while (NextPoint != -1)
            {
                // A key with no record ends the walk normally.
                if  (!mbrTree.ContainsKey(NextPoint))
                {
                    return true;
                }

                var Branch = mbrTree[NextPoint];
                if (Branch.Type == "YesNo")
                {
                    if (TsMessageDialog.DisplayYesNo(null,Branch.Message))
                    {
                        NextPoint = Branch.getNextBranch("Yes");
                    }
                    else
                    {
                        NextPoint = Branch.getNextBranch("No");
                    }
                }
                else if (TsMessageDialog.DisplayConfirm(null, Branch.Message))
                {
                    NextPoint = Branch.getNextBranch("Ok");
                }
                else
                {
                    // Declining a confirm dialog ends the walk.
                    NextPoint = -1;
                }
            }

            return true;
        }

        public static object loadTree(PlatformFile file)
        {
            file.OpenTextFileForRead();
            string[] fileLines = file.TextFileContentArray();
            mbrTree = new Dictionary<int, MessageBranch>();

            for (int i = 0; i<fileLines.Length; i+=3)
            {
                // The first blank record line stops loading, and any records after it are ignored.
                if (string.IsNullOrEmpty(fileLines[i].Trim()))
                {
                    return true;
                }

                // A record line starting with neither type is skipped, but its three lines and its
                // key number are still used up.
                if (fileLines[i].StartsWith("YesNo"))
                {
                    mbrTree.Add(i+1,new MessageBranch("YesNo",fileLines[i].Replace("YesNo","").Trim(), fileLines[i+1].Trim()));
                }
                else if (fileLines[i].StartsWith("Ok"))
                {
                    mbrTree.Add(i + 1, new MessageBranch("Ok", fileLines[i].Replace("Ok","").Trim(), fileLines[i + 1].Trim()));
                }
            }
            return true;
        }
    }
}
