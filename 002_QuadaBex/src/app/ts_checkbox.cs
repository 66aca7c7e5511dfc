using TsPlatform;

namespace TelveTix
{
    // A TsCheckBox is as it sounds, a checkbox. You can set one or more of these inside a container. When you call
    // mycontainer.DebugData() it'll loop around each control listing its class and other any debug data. For a checkbox this will
    // be a list of all checkbox legends and whether they are 'checked' or not

    public class TsCheckBox : TsObject
    {
        bool mbrChecked = false;

        public TsEvent ValueChanged = new TsEvent();

        public string Legend { get; set; }
        public string TranslatedLegend
        {
            get
            {
                return TsTranslation.translate(Legend);
            }
        }

        public bool Checked
        {
            get
            {
                return mbrChecked;
            }
            set
            {
                // ValueChanged fires on every assignment, even when the value is unchanged,
                // including the one in the constructor.
                mbrChecked = value;
                ValueChanged.Fire();
            }
        }

        public TsCheckBox(string name, string legend, bool ticked = false)
            : base(name)
        {
            Legend = legend;
            Checked = ticked;
        }

        public void handleClick()
        {
            // Clicks on a hidden checkbox are ignored.
            if (Visible)
            {
                Checked = !Checked;
            }
        }

        public override string DebugData()
        {
            if (Visible)
            {
                return "CB:" + Legend + ";" + ((Checked) ? "Checked" : "Unchecked");
            }

            return null; // dont print anything if it's not visible;
        }

        public override string DescriptiveData()
        {
            // A hidden checkbox gives null from DebugData, so it reads as an empty string here.
            return DebugData() ?? ""; // Null coalescing operator !
        }
    }
}
