using System;
using TsPlatform;

namespace TelveTix
{

	///////////////////////////////////////////////////////////////
	// static class TsInProgressInterlock
	//
	// Class to control a interlock.  Only one instance should be
	// run at a time.
	//
	///////////////////////////////////////////////////////////////
	public static class TsInProgressInterlock
	{
		/// <summary>
		/// A single process-wide lock shared by every caller. 0 means idle and 1 means in progress.
		/// </summary>
		public static int InternalValue;

		/// <summary>
		/// Does the lock indicates if the given method call is in progress or not
		/// </summary>
		/// <returns>Returns true if the method call is currently in progress, false if it is not</returns>
		public static bool Test ()
		{
			// This is a plain read that can change right after it returns. Use TestAndSet to claim
			// the lock.
			return InternalValue == 1;
		}

		/// <summary>
		/// Does the lock indicate if the given method call is in progress and set it to in progress if
		/// it is not already 
		/// </summary>
		/// <returns>Returns true if the method call is currently not in progress and was set in progress otherwise 
		/// false if it is already in progress</returns>
		/// <remarks>
		/// Serializable so only one caller at a time can call this
		/// </remarks>
		public static bool TestAndSet ()
		{
			// Atomic compare-exchange: only the caller that finds 0 stores 1 and gets true.
			return PlatformThread.InterlockedCompareExchange (ref InternalValue, 1, 0) == 0;
		}

		/// <summary>
		/// Set the in progress lock  to indicated the request has finished
		/// </summary>
		public static void Reset ()
		{
			// Only the caller whose TestAndSet returned true should call this, taking the value
			// from 1 back to 0.
			PlatformThread.InterlockedDecrement (ref InternalValue);
		}
	}

}
