/*
 * Holds four independent timer objects whose one-, five- and sixty-second methods fire matching
 * events unless paused. Callers drive the three methods, and only OneSecondActivity advances the
 * pause counter, so a pause ends only while one-second calls keep arriving.
 */
using TelveTix;

namespace TsPlatform
{
    public static class TsSystemTimers
    {
        public static TimerObject FormTimer = new TimerObject();
        public static TimerObject BackgroundTimer = new TimerObject();
        public static TimerObject PrivilegedFormTimer = new TimerObject();
        public static TimerObject PrivilegedBackgroundTimer = new TimerObject();

        public class TimerObject
        {
            private int mbrPauseLength;
            /// <summary>
            /// Starts above any pause length so events fire until Pause is called.
            /// </summary>
            private int mbrPauseCounter = 1000;
            private bool mbr1secTickInProgress = false;
            private bool mbr5secTickInProgress = false;
            private bool mbr60secTickInProgress = false;
            public TsEvent OneSecondTick = new TsEvent();
            public TsEvent FiveSecondTick = new TsEvent();
            public TsEvent SixtySecondTick = new TsEvent();

            /// <summary>
            /// Blocks all three events for PauseLength + 1 one-second calls. Example: Pause(5)
            /// resets the counter to 0, and it reaches 6 after six one-second calls, so the seventh
            /// call fires again.
            /// </summary>
            public void Pause(int PauseLength = 999999)
            {
                this.mbrPauseLength = PauseLength;
                this.mbrPauseCounter = 0;
            }

            public void ResumeFromPause()
            {
                this.mbrPauseCounter = 1000;
                this.mbrPauseLength = 0;
            }

            public void OneSecondActivity()
            {
                // The in-progress flag skips a call made while the previous handler is still
                // running, such as a nested call from inside a handler.
                if (!mbr1secTickInProgress)
                {
                    mbr1secTickInProgress = true;
                    if (mbrPauseCounter > mbrPauseLength)
                    {
                        OneSecondTick.Fire();
                    }
                    mbr1secTickInProgress = false;
                    mbrPauseCounter++;
                }
            }

            public void FiveSecondActivity()
            {
                if (!mbr5secTickInProgress)
                {
                    mbr5secTickInProgress = true;
                    if (mbrPauseCounter > mbrPauseLength)
                    {
                        FiveSecondTick.Fire();
                    }
                    mbr5secTickInProgress = false;
                }
            }

            public void SixtySecondActivity()
            {
                if (!mbr60secTickInProgress)
                {
                    mbr60secTickInProgress = true;
                    if (mbrPauseCounter > mbrPauseLength)
                    {
                        SixtySecondTick.Fire();
                    }
                    mbr60secTickInProgress = false;
                }
            }
        }
    }
}
