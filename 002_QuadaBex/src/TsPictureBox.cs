/*
 * UI object that holds an image path with its position and size, and renders them as a
 * semicolon-separated description when visible.
 */
namespace TelveTix
{
	using System;
	using static TelveTix.TsDrawingEnums;
	using TsPlatform;
	
	public class TsPictureBox : TsObject
	{
		private string mbrImageName = "";
		public string ImageName
		{
			get { return mbrImageName; }
			set { mbrImageName = value; }
		}
		
		public TsPictureBox(string Name, int Left, int Top, int Width, int height, string ImageName, bool IncludeBorder = false) : base(Name)
		{
			mbrLeft = Left;
			mbrTop = Top;
			mbrWidth = Width;
			mbrHeight = height;
			mbrImageName = ImageName;
		}
		
		/// <summary>
		/// Sets the fixed geometry 1, 2, 3, 4 rather than taking position and size from the caller.
		/// </summary>
		public TsPictureBox(string bridgeName, string ImageName) : base(bridgeName)
		{
			mbrLeft = 1;
			mbrTop = 2;
			mbrWidth = 3;
			mbrHeight = 4;
			mbrImageName = ImageName;
		}
		
		public override string DebugData()
		{
			return "PB:" + mbrImageName;
		}
		
		public override string DescriptiveData()
		{
			string Location = "";
			
			if (mbrVisible)
			{
				// Strips the bitmaps folder prefix so only the relative image name goes into the
				// description, e.g. a visible box at 10,20 sized 100 by 50 gives
				// PB:name;10;20;100;50.
				Location = PlatformString.Replace(mbrImageName, "\\program files\\QuadaBexTS\\bitmaps\\", "");
				return "PB:" + Location + ";" + mbrLeft + ";" + mbrTop + ";" + mbrWidth + ";" + mbrHeight;
			}
			else
			{
				return "";
				
			}
		}
	}
}
