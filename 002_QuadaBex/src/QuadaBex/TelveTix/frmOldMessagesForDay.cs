/*
 * Shows one day's old messages as buttons filled by TsMessaging, passing that day's long date
 * string to the base form. It opens frmMessage for the clicked button as an existing message
 * rather than a new one.
 */
using System;
using TsPlatform;
using EventHandler = TsPlatform.TsEvent.EventHandler;

namespace TelveTix {
	public class frmOldMessagesForDay: TsPanelForm {
		
		private TsButtonList mbrButtonList;
		
		public frmOldMessagesForDay(TsForm ParentForm, PlatformDateTime forDay) : base(ParentForm, forDay.ToLongDateString(), TsPanel.enmBackoutOptions.EnableBackout, true) {
			mbrButtonList = new TsButtonList(Panel, 5);

			TsMessaging.GetOldMessagesForDay(forDay, ref mbrButtonList);
			
			mbrButtonList.ButtonClicked.AddEventHandler(new mbrButtonList_ButtonClicked(), this);
		}
		
		private class mbrButtonList_ButtonClicked: EventHandler {
			public override void EventFired(ref Object ByValtheTag, ref Object Param2) {
				// This handler ignores the tag and uses the clicked button itself, which arrives
				// as Param2, so frmMessage works from that button.
				TsButton TheButton = (TsButton)Param2;

				new frmMessage(ParentForm:(frmOldMessagesForDay)ParentObject, NewMessage:false, ParentButton:TheButton).Show(false);
			}
		}
	}
}
