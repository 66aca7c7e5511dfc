using System.Linq;
using TsPlatform;
namespace TelveTix
{
	public static class TsDebugSettings
	{
		public enum DebugModule
		{
			AlwaysShow, // always show debug information
			FileUpload, // job messages and file downloads/uploads
			NewScanning, // new 2D scanner, and photo processing
			AutoLogoff, // automatic logoff
			ContinuousTracking, // continuous tracking
			DebugScans, // debug photos 
			JobsRefresh, // job refresh events
			CompressImage, // image compression
		}


		public static bool DebugEnabled ( DebugModule module )
		{
			// The setting is a '|'-separated list of module names. Upper-casing both sides makes
			// the match case-insensitive, and "*" enables every module.
			var enabled = TsPersistentSettings.DebugSettings.Value.ToUpper ().Split ('|').ToList ();

			// show all or always show
			if ( enabled.Contains ( "*" ) || module == DebugModule.AlwaysShow )
				return true;

			// Matches the enum name, so "FileUpload" or "fileupload" in the list enables
			// FileUpload.
			return enabled.Contains ( module.ToString ().ToUpper () );
		}
	}

}
