/*
 * Edits the status and optional notes for one inventory line and reflects the result on the button
 * that opened it. Status options may carry a ':' suffix. The picker shows only the part before
 * ':', and an option containing ":t" makes notes required. Any value change calls Save, which
 * builds "status:notes" (or just the status when notes are empty), turns the parent button gray
 * with the new legend and sets the result to OK. Backing out sets Abort. ShowDialog pre-fills both
 * entries from a stored value and returns the new value on OK, or the initial value otherwise.
 */
using static TelveTix.TsDrawingEnums;
using TsPlatform;

namespace TelveTix {
	public class frmInventoryStatus : TsPanelForm {

		//	panel objects
		TsLabel mbrMainMessage = new TsLabel("mbrMainMessage", "", 0, 10, 220, 120, true);

		TsEntryButton mbrStatus = new TsEntryButton("mbrStatus", 0, 135, 220, 60, "Status", "", TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, "");
		TsEntryButton mbrNotesEntryButton = new TsEntryButton("mbrNotesEntryButton", 0, 200, 220, 60, "Notes", "", TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, "");

		public TsButton mbrParentButton;
		string[] mbrStatusOptions;
		string mbrParentRef;

		string mbrNewStatus = "";

		public frmInventoryStatus(TsForm ParentForm, TsButton ParentButton, string[] StatusOptions, string ParentRef) : base(ParentForm, "Load Status", TsPanel.enmBackoutOptions.EnableBackout, true) {

			//	Set local variables
			mbrParentButton = ParentButton;
			mbrParentRef = ParentRef;

			mbrMainMessage.setLegend(ParentButton.getLegend(false));
			Panel.AddObject(mbrMainMessage);

			//	Add the drop-down list if we have the options
			if (StatusOptions != null) {
				// Only the clone is trimmed for display, so mbrStatusOptions keeps the ':'
				// suffixes that Save uses to detect required notes.
				string[] tmpStatusOptions = (string[])StatusOptions.Clone();
				mbrStatusOptions = StatusOptions;
				//	Search for the options and split them up if we encounter the required indicator
				for (int i = 0; i <= tmpStatusOptions.GetUpperBound(0); i++) {
					tmpStatusOptions[i] = tmpStatusOptions[i].Split(':')[0];
				}

				// Replaces the free-text status entry with a pick list of the trimmed options.
				// With null options, the alphanumeric entry declared above stays.
				mbrStatus = new TsEntryButton("mbrStatus", 0, 135, 220, 60, "Status", "", TsPersistentSetting.enmKeyBoardOption.None, "", tmpStatusOptions);
			}
			Panel.AddObject(mbrStatus);
			Panel.AddObject(mbrNotesEntryButton);

			BackOut.AddEventHandler(new mbrBackButton_Click(), this);

			mbrStatus.ValueChanged.AddEventHandler(new ValueChanged(), this);
			mbrNotesEntryButton.ValueChanged.AddEventHandler(new ValueChanged(), this);
		}
		public string ShowDialog(string InitialValue) {
			if (!string.IsNullOrEmpty(InitialValue)) {
				// Example: legend "Pallet 3 Damaged:Torn" with stored value "Damaged:Torn" becomes
				// "Pallet 3 ". Cutting at the first ':' also drops any text after a colon in the
				// line itself.
				mbrMainMessage.setLegend(mbrMainMessage.getLegend(false).Replace(InitialValue, "").Split(':')[0]);

				if (InitialValue.IndexOf(":") == -1) {
					mbrStatus.Value = InitialValue;
				} else {

					string theStatus = InitialValue.Split(':')[0];
					// Only the text between the first and second ':' is taken as the note.
					string theNote = InitialValue.Split(':')[1];

					mbrStatus.Value = theStatus;
					if (theNote.ToLower() != ":t") {
						mbrNotesEntryButton.Value = theNote;
					}
				}
			}
			if (base.ShowDialog() == (int)System.Windows.Forms.DialogResult.OK) {
				return mbrNewStatus;
			} else {
				return InitialValue;
			}
		}
		private class mbrBackButton_Click : TsEvent.EventHandler {
			public override void EventFired(ref object Param1, ref object Param2, ref object Param3) {
				((frmInventoryStatus)ParentObject).mbrDialogResult = (int)System.Windows.Forms.DialogResult.Abort;
			}
		}

		private class ValueChanged : TsEvent.EventHandler {
			public override void EventFired( ref object Param1) {
				((frmInventoryStatus)ParentObject).Save();
			}
		}
		private void Save() {
			string Status = mbrStatus.Value;
			string Notes = mbrNotesEntryButton.Value;

			if (string.IsNullOrEmpty(Status)) {
				// Nothing is saved while the status is empty, so the result stays unset.
				return;
			}

			//	if status is valid, then check to see if we need notes (indicated in status)
			if (mbrStatusOptions != null) {
				// The first option whose part before ':' equals the status decides. If that option
				// contains ":t" in any case and notes are empty, the save is blocked. A status
				// matching no option is saved without a notes check.
				foreach (string option in mbrStatusOptions) {
					if (option.Split(':')[0] == Status) {
						if (option.ToLower().IndexOf(":t") != -1 && string.IsNullOrEmpty(Notes)) {
							return;
						}
						break;
					}
				}
			}


			Status = Status + ":" + Notes;
			// Example: status "Damaged" with empty notes gives "Damaged:", trimmed to "Damaged".
			// With notes "Torn" it gives "Damaged:Torn".
			mbrNewStatus = Status.TrimEnd(':');

			mbrParentButton.ButtonColor = enmButtonColor.Gray;
			mbrParentButton.setLegend(mbrParentRef + " " + mbrNewStatus);

			// ShowDialog returns mbrNewStatus only when the dialog ends with this OK result.
			mbrDialogResult = (int)System.Windows.Forms.DialogResult.OK;

		}
	}
}
