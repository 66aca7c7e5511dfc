/*
 * Static pass-through that forwards radio power-on and version queries to one shared PlatformPhone
 * instance.
 */
namespace TelveTix
{
	using TsPlatform;
	
	public static class TsPhoneUtilities
	{
	    private static PlatformPhone mbrPlatformPhone = new PlatformPhone();
		
		public static void TurnOnRadio()
		{
			mbrPlatformPhone.TurnOnRadio();
		}
		
		public static string PhoneVersionInfo()
		{
			return mbrPlatformPhone.PhoneVersionInfo();
		}
	}
}
