using System.Collections;

namespace TsPlatform
{
    /* First in, first out; the loggers fill it from any thread and empty it on the timer */
    public class PlatformQueue
    {
        private Queue mbrQueue = new Queue();
        private string mbrName;

        public PlatformQueue(string Name = "")
        {
            mbrName = Name;
        }

        public void Enqueue(object Item)
        {
            lock (mbrQueue) mbrQueue.Enqueue(Item);
        }

        public object Dequeue()
        {
            lock (mbrQueue) return mbrQueue.Dequeue();
        }

        public object Peek()
        {
            lock (mbrQueue) return mbrQueue.Peek();
        }

        public int size()
        {
            lock (mbrQueue) return mbrQueue.Count;
        }
    }
}
