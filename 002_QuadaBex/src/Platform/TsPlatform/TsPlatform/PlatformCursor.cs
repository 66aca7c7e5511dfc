/*
 * Accepts a wait-cursor flag, but its method body does nothing.
 */
namespace TsPlatform
{
	public class PlatformCursor
	{
		public void SetCurrentCursor(bool WaitCursor)
		{
		}
	}
}
