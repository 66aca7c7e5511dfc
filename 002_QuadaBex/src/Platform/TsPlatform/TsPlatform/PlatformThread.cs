using System.Threading;

namespace TsPlatform
{
    public class PlatformThread
    {
        private PlatformDelegate mbrDelegate;
        private bool mbrWaitForCompletion;

        public PlatformThread(PlatformDelegate Delegate, bool WaitForCompletion)
        {
            mbrDelegate = Delegate;
            mbrWaitForCompletion = WaitForCompletion;
        }

        public void Run()
        {
            Thread thread = new Thread(mbrDelegate.invoke) { IsBackground = true };
            thread.Start();
            if (mbrWaitForCompletion) thread.Join();
        }

        public static void Sleep(int Milliseconds)
        {
            Thread.Sleep(Milliseconds);
        }

        public static int InterlockedCompareExchange(ref int Location, int Value, int Comparand)
        {
            return Interlocked.CompareExchange(ref Location, Value, Comparand);
        }

        public static int InterlockedDecrement(ref int Location)
        {
            return Interlocked.Decrement(ref Location);
        }
    }
}
