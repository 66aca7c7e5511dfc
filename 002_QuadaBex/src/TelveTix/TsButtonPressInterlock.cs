using System;
using TsPlatform;

namespace TelveTix
{
    /// <summary>
    /// Guards a button action so only one press runs it at a time. InternalValue is 0 while idle
    /// and 1 while the action runs.
    /// </summary>
    public class TsButtonPressInterlock
    {
		public int InternalValue=0;
		public string ButtonLegend { get; set; }

		/// <summary>
		/// Does the lock indicates if the given method call is in progress or not
		/// </summary>
		/// <returns>Returns true if the method call is currently in progress, false if it is not</returns>
		public bool CurrentlyInProgress ( )
		{
			return InternalValue == 1;
		}

		/// <summary>
		/// Does the lock indicates if the given method call is in progress and set it to in progress if
		/// it is not already 
		/// </summary>
		/// <returns>Returns true if the method call is currently not in progress and was set in progress otherwise 
		/// false if it is already in progress</returns>
		/// <remarks>
		/// Serializable so only one caller at a time can call this
		/// </remarks>
		public bool SetInProgress ()
		{
            // Atomically swaps 0 for 1. Only the caller that saw 0 gets true, so two racing
            // presses cannot both start.
            return PlatformThread.InterlockedCompareExchange(ref InternalValue, 1, 0) == 0;
        }

		/// <summary>
		/// Set the in progress lock  to indicated the request has finished
		/// </summary>
		public void EndInProgress ()
		{
			// Call only after SetInProgress returned true, so the value goes from 1 back to 0.
			PlatformThread.InterlockedDecrement (ref InternalValue);
		}
	}
}
