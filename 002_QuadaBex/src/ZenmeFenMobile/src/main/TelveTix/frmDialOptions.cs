/*
 * Offers a list of telephone numbers as buttons and dials the one the user taps. Both constructors
 * build the same list from different collection types and attach one shared click handler. The
 * handler checks phone permission, dials the tapped button's legend and closes the form.
 */
using Plugin.Permissions.Abstractions;
using TsPlatform;
using static TsPlatform.TsEvent;

namespace TelveTix
{
    public class frmDialOptions : TsPanelForm
    {
        private TsButtonList mbrButtonList;
        public TsButton mbrParentButton;
        public frmDialOptions(TsForm ParentForm, TsButton ParentButton, PlatformArrayList<string> telNumbers)
          : base(ParentForm, "Dial Options", TsPanel.enmBackoutOptions.EnableBackout, true)
        {
            this.mbrParentButton = ParentButton;
            // Each number is used as both the button's name and its legend, so the legend is what
            // gets dialled.
            this.mbrButtonList = new TsButtonList(this.Panel, 5);
            foreach (string telNumber in telNumbers)
                this.mbrButtonList.Add(telNumber, telNumber, TsDrawingEnums.enmButtonColor.Green, TsDrawingEnums.enmSymbol.Phone, true);
            this.mbrButtonList.ButtonClicked.AddEventHandler(new mbrButtonList_ButtonClicked(), this);
        }

        public frmDialOptions(TsForm ParentForm, TsButton ParentButton, string[] telNumbers)
          : base(ParentForm, "Dial Options", TsPanel.enmBackoutOptions.EnableBackout, true)
        {
            this.mbrParentButton = ParentButton;
            this.mbrButtonList = new TsButtonList(this.Panel, 5);
            foreach (string telNumber in telNumbers)
                this.mbrButtonList.Add(telNumber, telNumber, TsDrawingEnums.enmButtonColor.Green, TsDrawingEnums.enmSymbol.Phone, true);
            this.mbrButtonList.ButtonClicked.AddEventHandler(new mbrButtonList_ButtonClicked(), this);
        }

        private class mbrButtonList_ButtonClicked : EventHandler
        {
            public override void EventFired(ref object theTag, ref object Param2)
            {
                TsButton tsButton = (TsButton)Param2;
                frmDialOptions frmDialOptions = (frmDialOptions)this.ParentObject;
                // When permission is refused the handler returns before dialling and the form
                // stays open, so the user can pick again or back out.
                if (!new TsPermissionsCheck().checkPermission(Permission.Phone, frmDialOptions, "This is required to dial a number"))
                    return;

                PlatformPhone platformPhone = new PlatformPhone();
                platformPhone.DialNumber(tsButton.getLegend(false));
                frmDialOptions.Close();
            }
        }
    }
}
