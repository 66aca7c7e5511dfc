/*
 * Lists the days that have old messages, with the day buttons filled by TsMessaging, and opens a
 * per-day form for the clicked day. When no days are found, a notice label is shown instead.
 */
using System;
using TsPlatform;
using EventHandler = TsPlatform.TsEvent.EventHandler;

namespace TelveTix {
	public class frmOldMessages: TsPanelForm {
		
		private TsButtonList mbrButtonList;
		
		public frmOldMessages(TsForm ParentForm) : base(ParentForm, "Old Messages", TsPanel.enmBackoutOptions.EnableBackout, true) {
			mbrButtonList = new TsButtonList(Panel, 5);

			TsMessaging.GetOldMessagesDayList(ref mbrButtonList);
			// The count is checked after filling, so the notice appears only when no day buttons
			// were added.
			if(mbrButtonList.ButtonCount() == 0) {
				var TheLabel = new TsLabel("NoContents", "No old messages found", 0, 80, 220, 60, false, 10, 12, TsLabel.enmGravity.Default, false, true);
				Panel.AddObject(TheLabel);
			}
			
			mbrButtonList.ButtonClicked.AddEventHandler(new mbrButtonList_ButtonClicked(), this);
		}
		
		private class mbrButtonList_ButtonClicked: EventHandler {
			public override void EventFired(ref Object theTag, ref Object Param2) {
				// The tag is the PlatformDateTime that GetOldMessagesDayList stored on the button;
				// the per-day form turns it into its long date text.
				new frmOldMessagesForDay(ParentForm:(frmOldMessages)ParentObject, forDay:(PlatformDateTime)theTag).Show(false);
			}

		}

	}
}
