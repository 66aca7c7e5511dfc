/*
 * Callback contract for a bubble's position changes and for it entering or leaving a target.
 */
namespace com.QuadaBex
{
	interface BubbleUpdateListener
	{
		void onLocationChange(int x, int y);
		void onTarget();
		void outOfTarget();
	}
}
