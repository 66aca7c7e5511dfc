using System;
using TsPlatform;

namespace TelveTix
{
    /// <summary>
    /// Class used to draw a time display
    /// </summary>
    public class TsTimeDisplay : TsObject
    {
        #region Local data
        //local data
        private PlatformTimeSpan mbrTimeValue;
        #endregion

        #region event
        //event for when time changes
        public TsEvent TimeChanged = new TsEvent(2);
        #endregion

        #region Constructors
        /// <summary>
        /// Time display constructor (as called from Native Objects, For Android use only)
        /// </summary>
        /// <param name="Name"></param>
        /// <param name="Left"></param>
        /// <param name="Top"></param>
        /// <param name="Width"></param>
        /// <param name="Height"></param>
        public TsTimeDisplay(string Name, int Left, int Top, int Width, int Height, int SegmentWidth = 8)
            : base(Name)
        {
            //set display size
            mbrLeft = Left;
            // These fields belong to the base TsObject and give the display's position and size.
            mbrTop = Top;
            mbrWidth = Width;
            mbrHeight = Height;
            // The segment width defaults to 8 and is included in DescriptiveData.
            mbrSegmentWidth = SegmentWidth;
        }
        #endregion

        #region Public properties
        private string mbrLhLegend = "";
        private string mbrRhLegend = "";
        public PlatformTimeSpan getTimeValue()
        {
            return mbrTimeValue;
        }
        /// <summary>
        /// Every call fires TimeChanged, even when the value is unchanged. Hours and minutes are
        /// sent as unpadded strings, so 5 is sent as "5", not "05".
        /// </summary>
        public void setTimeValue(PlatformTimeSpan theTimespan)
        {
            mbrTimeValue = theTimespan;
            object hour = System.Convert.ToString(theTimespan.Hours());
            object minute = System.Convert.ToString(theTimespan.Minutes());
            TimeChanged.Fire(ref hour, ref minute);
        }
        public string LhLegend
        {
            get { return mbrLhLegend; }
            set { mbrLhLegend = value; }
        }
        public string RhLegend
        {
            get { return mbrRhLegend; }
            set { mbrRhLegend = value; }
        }

        //left and right hand symbols for special display functions
        private TsDrawingEnums.enmSymbol mbrLhSymbol;
        private TsDrawingEnums.enmSymbol mbrRhSymbol;
        public TsDrawingEnums.enmSymbol LhSymbol
        {
            get
            {
                return mbrLhSymbol;
            }
            set
            {
                mbrLhSymbol = value;
            }
        }
        public TsDrawingEnums.enmSymbol RhSymbol
        {
            get
            {
                return mbrRhSymbol;
            }
            set
            {
                mbrRhSymbol = value;
            }
        }
        #endregion

		#region Private/Protected variables
		//This var was added to allow the customisation of the segment width when passed down.
		//This was needed to prevent the issue with the time appearing stretched on the fuel top up screen.
		private int mbrSegmentWidth;
		#endregion

		#region Descriptive functions
		public override string DebugData()
        {
            // DebugData separates hours and minutes with ':'.
            return "TD:" + PlatformString.Format(mbrTimeValue.Hours(), "00") + ":" + PlatformString.Format(mbrTimeValue.Minutes(), "00");
        }
        public override string DescriptiveData()
        {
            // The fields are separated by ';' in a fixed order: hours, minutes, left, top, width,
            // height, left legend, right legend, segment width. A ';' inside a legend would shift
            // every later field.
            return "TD:" + PlatformString.Format(mbrTimeValue.Hours(), "00") + ";" + PlatformString.Format(mbrTimeValue.Minutes(), "00") + ";" + mbrLeft.ToString() + ";" + mbrTop.ToString() + ";" + mbrWidth.ToString() + ";" + mbrHeight.ToString() + ";" + mbrLhLegend + ";" + mbrRhLegend + ";" + mbrSegmentWidth.ToString();
        }
        #endregion
    }
}
