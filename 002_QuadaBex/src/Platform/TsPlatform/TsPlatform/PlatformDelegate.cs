namespace TsPlatform
{
    /* Work handed to a PlatformThread, or a progress callback (invoke(int) gets the percentage) */
    public abstract class PlatformDelegate
    {
        public abstract void invoke();

        public virtual void invoke(int Value)
        {
        }
    }
}
