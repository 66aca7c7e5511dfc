using System;

namespace TsPlatform
{
    /* Wraps a caught exception with a note of where it happened, for the diagnostic reports and logs */
    public class PlatformException : Exception
    {
        public PlatformException(Exception TheException, string Description = "") : base(Description, TheException)
        {
        }

        public string getMessage()
        {
            if (string.IsNullOrEmpty(Message)) return InnerException.Message;
            return InnerException.Message + " - " + Message;
        }

        public new string StackTrace()
        {
            return InnerException.GetType().FullName + ": " + InnerException.StackTrace;
        }
    }
}
