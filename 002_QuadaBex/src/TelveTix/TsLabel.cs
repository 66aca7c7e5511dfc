namespace TelveTix
{
    using System;

    using TelveTix;
    using TsPlatform;

    /// <summary>
    /// Describe a label displayed on a screen.
    /// </summary>
    public class TsLabel : TsObject
    {
        /// <summary>
        /// Font gravity enum.
        /// </summary>
        public enum enmGravity : int
        {
            /// <summary>
            /// The default.
            /// </summary>
            Default,

            /// <summary>
            /// The left.
            /// </summary>
            Left,

            /// <summary>
            /// The right.
            /// </summary>
            Right,

            /// <summary>
            /// The center.
            /// </summary>
            Center
        }

        /// <summary>
        /// The rows hidden.
        /// </summary>
        public TsPlatform.TsEvent RowsHidden = new TsPlatform.TsEvent((int)TsPlatform.TsEvent.EventHandler.enmEventType.Standard);

        /// <summary>
        /// The mbr legend.
        /// </summary>
        private string mbrLegend;

        /// <summary>
        /// The mbr draw background.
        /// </summary>
        private bool mbrDrawBackground;

        /// <summary>
        /// The mbr top indent.
        /// </summary>
        private int mbrTopIndent;

        /// <summary>
        /// The mbr gravity.
        /// </summary>
        private TsLabel.enmGravity mbrGravity;

        /// <summary>
        /// The mbr change font.
        /// </summary>
        private bool mbrChangeFont;

        /// <summary>
        /// The legend changed.
        /// </summary>
        public TsPlatform.TsEvent LegendChanged = new TsPlatform.TsEvent((int)TsPlatform.TsEvent.EventHandler.enmEventType.FiresNotifications);

        /// <summary>
        /// Gets a value indicating whether change font.
        /// </summary>
        public bool ChangeFont
        {
            get
            {
                return this.mbrChangeFont;
            }
        }

        /// <summary>
        /// Gets or sets Gravity.
        /// </summary>
        public enmGravity Gravity { get => mbrGravity; set => mbrGravity = value; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TsLabel"/> class.
        /// </summary>
        public TsLabel(string Name, string Legend, int Left, int Top, int Width, int Height, bool DrawBackground = false, int TopIndent = 10, int FontSize = 12, TsLabel.enmGravity gravity = TsLabel.enmGravity.Default, bool changeFont = false, bool recordFailedTranslate = true)
            : base(Name)
        {
            this.mbrLegend = Legend;
            this.mbrLeft = Left;
            this.mbrTop = Top;
            this.mbrWidth = Width;
            this.mbrHeight = Height;
            this.mbrDrawBackground = DrawBackground;
            this.mbrTopIndent = TopIndent;
            this.mbrGravity = gravity;
            this.mbrChangeFont = changeFont;
            this.mbrRecordFailedTranslation = recordFailedTranslate;
        }
        
        /// <summary>
        /// Constructor that is used when the dimensions of the label are not important
        /// </summary>
        /// <param name="Legend"></param>
        /// <param name="DrawBackground"></param>
        public TsLabel(string Name, string Legend, bool DrawBackground = false, int TopIndent = 10, int FontSize = 12, TsLabel.enmGravity gravity = TsLabel.enmGravity.Default, bool changeFont = false, bool recordFailedTranslate = true)
            : base(Name)
        {
            this.mbrLegend = Legend;
            this.mbrLeft = 1;
            this.mbrTop = 2;
            this.mbrWidth = 3;
            this.mbrHeight = 4;
            this.mbrDrawBackground = DrawBackground;
            this.mbrTopIndent = TopIndent;
            this.mbrGravity = gravity;
            this.mbrChangeFont = changeFont;
            this.mbrRecordFailedTranslation = recordFailedTranslate;
        }

        /// <summary>
        /// The mbr rh sublegend.
        /// </summary>
        private string mbrRhSublegend = "";

        public string RhSublegend
        {
            get
            {
                return this.mbrRhSublegend;
            }
            set
            {
                this.mbrRhSublegend = value;
            }
        }

        public int theHeight
        {
            get
            {
                return this.mbrHeight;
            }

            set
            {
                this.mbrHeight = value;
            }
        }

        /// <summary>
        /// The debug data.
        /// </summary>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public override string DebugData()
        {
            return "L:" + this.mbrLegend;
        }

        /// <summary>
        /// The descriptive data.
        /// </summary>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public override string DescriptiveData()
        {
            if (this.mbrVisible)
            {
                return "L:" + this.mbrLegend + ";" + this.mbrRhSublegend + ";" + mbrLeft.ToString() + ";" + mbrTop.ToString() + ";" + 
                    mbrWidth.ToString() + ";" + mbrHeight.ToString() + ";" + mbrDrawBackground.ToString() + ";" + mbrTopIndent.ToString();
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// The get legend.
        /// </summary>
        /// <param name="translatedLegend">
        /// The translated legend.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public string getLegend(bool translatedLegend=false)
        {
            if (translatedLegend)
            {
                return TsTranslation.translate(this.mbrLegend, this.mbrRecordFailedTranslation);
            }

            return this.mbrLegend;
        }

        /// <summary>
        /// The set legend.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        public void setLegend(string value)
        {
            this.mbrLegend = value;
            object o = value;
            this.LegendChanged.Fire(ref o);
        }
    }
}
