/*
 * Lists inventory lines as buttons, either for viewing items or for recording a status per line.
 * In view mode, input containing "~" is read as "|"-separated lines of "~"-separated "code -
 * count" items. These items are merged by code into one summed "code - count" line each. In status
 * mode, each button is tagged with its line index, and the chosen status is written back into the
 * caller's StatusResult array. In view mode, the tag is the line text, and clicking opens a paged
 * message or a nested list. With a single button, ShowDialog fires that button's Click instead of
 * showing the list.
 */
using static TelveTix.TsDrawingEnums;
using TsPlatform;
using static TsPlatform.TsEvent.EventHandler;

namespace TelveTix {
	public class frmInventoryList : TsPanelForm {

		TsButtonList mbrButtonList;
		bool mbrStatusEntry;
		string[] mbrStatusOptions;
		/// <summary>
		/// Holds the same array object the caller passed, so statuses written by the click handler
		/// are visible to the caller.
		/// </summary>
		public string[] mbrStatusResult;
		public string[] mbrInventory;

		public frmInventoryList(TsForm ParentForm, string theInventory, string Title, bool StatusEntry, string[] StatusOptions, ref string[] StatusResult) : base(ParentForm, Title, TsPanel.enmBackoutOptions.EnableBackout, true) {
			mbrButtonList = new TsButtonList(Panel,5);
			mbrStatusEntry = StatusEntry;
			mbrStatusOptions = StatusOptions;
			mbrStatusResult = StatusResult;

			//	Handle multiple quantities of same block
			if (!StatusEntry) {
				if (theInventory.IndexOf("~") != -1) {
					TsPlatform.PlatformSortedList theSortedList = new TsPlatform.PlatformSortedList();
					string[] inventoryLines = theInventory.Split('|');
					foreach (string line in inventoryLines) {
						string[] inventoryDetail = line.Split('~');

						foreach (string inventoryItem in inventoryDetail) {
							// Example: "A1-2~B7~A1-3" yields A1 with 2 and 3 and B7 with no count
							// (0). The list becomes "A1 - 5|B7 - 0" in the sorted list's
							// enumeration order.
							string[] inventoryItems = inventoryItem.Split('-');

							string itemCode = "";
							int thisItemCount = 0;

							itemCode = inventoryItems[0].Trim();
							if (!string.IsNullOrEmpty(itemCode)) {
								//	Forgot to put the quantity in the message
								if (inventoryItems.GetUpperBound(0) == 1) {
									// Only an item with exactly one hyphen gets a count. More
									// hyphens, or a count that does not parse, leave it at 0.
									try {
										thisItemCount = int.Parse(inventoryItems[1].Trim());
									} catch { }
								}
								//	Check to see if this message has already been displayed
								if (theSortedList.ContainsKey(itemCode)) {
									theSortedList[itemCode] = int.Parse(theSortedList[itemCode].ToString()) + thisItemCount;
								} else {
									theSortedList.Add(itemCode, thisItemCount);
								}
							}
						}
					}
					string tmpList = "";
					foreach (TsPlatform.DictionaryEntry tmpSortedItem in theSortedList) {
						tmpList = tmpList + tmpSortedItem.Key + " - " + tmpSortedItem.Value + "|";
					}
					theInventory = tmpList.TrimEnd('|');
				}
			}



			mbrInventory = theInventory.Split('|');
			int count = 0;
			foreach (string InventoryLine in mbrInventory) {
				if (StatusEntry) {
					//	Check to see if there's something there already
					if (!string.IsNullOrEmpty(StatusResult[count])) {
						// StatusResult is indexed by line position, so it needs at least as many
						// entries as there are lines. A line that already has a result is shown
						// gray with the result appended.
						mbrButtonList.Add(InventoryLine + " " + StatusResult[count], count, enmButtonColor.Gray);
					} else {
						mbrButtonList.Add(InventoryLine, count, enmButtonColor.Blue);
					}
				} else if(!string.IsNullOrEmpty(InventoryLine)){
					mbrButtonList.Add(InventoryLine, InventoryLine, enmButtonColor.Gray);
				}
				count = count + 1;
			}

			mbrButtonList.ButtonClicked.AddEventHandler(new mbrButtonList_ButtonClicked(), this);
		}
		public override int ShowDialog(bool closeQuietly = false) {
			// Fires the single button's Click with zero extra arguments and returns 0 without
			// displaying this form.
			if(mbrButtonList.ButtonCount() == 1) {
				object sender = mbrButtonList.GetButton(0);
				object tmpint1 = 0;
				object tmpint2 = 0;
				mbrButtonList.GetButton(0).Click.Fire(ref sender, ref tmpint1, ref tmpint2);
			} else {
				return base.ShowDialog();
			}
			return 0;
		}
		private class mbrButtonList_ButtonClicked : TsEvent.EventHandler {
			public override void EventFired(ref object Param1, ref object Param2) {
				TsButton button = (TsButton)Param2;
				frmInventoryList theParent = (frmInventoryList)ParentObject;
				if (theParent.mbrStatusEntry) {
					//	Hide the parent form
					theParent.Hide();
					frmInventoryStatus inventoryStatus = new frmInventoryStatus(null, button, theParent.mbrStatusOptions, theParent.mbrInventory[int.Parse(button.Tag.ToString())]);
					string newStatus = theParent.mbrStatusResult[int.Parse(button.Tag.ToString().Split(':')[0])];
					// The current value goes in as the initial value. frmInventoryStatus returns
					// it unchanged unless its dialog ends with OK.
					newStatus = inventoryStatus.ShowDialog(newStatus);
					theParent.mbrStatusResult[int.Parse(button.Tag.ToString())] = newStatus;


					//	If there's only one button, then exit
					if (theParent.mbrButtonList.ButtonCount() == 1) {
						// With one line, for example after ShowDialog's automatic click, a single
						// edit closes this form. Otherwise the form is shown again for the next
						// line.
						theParent.mbrDialogResult = (int)System.Windows.Forms.DialogResult.OK;
					} else {
						theParent.Show();
					}
				} else {
					string theTag = System.Convert.ToString(button.Tag);
					// A tag without '~' is shown as a paged message under this form's title. A tag
					// with '~' opens a nested view-mode list with each item on its own line, and
					// no merging happens because the '~' have been replaced.
					if(theTag.IndexOf("~") == -1) {
						new frmPagedMessage(theParent, theTag, theParent.mbrTopLabel.getLegend(false), true).Show();
					} else {
						string[] result = new string[0];
						new frmInventoryList(theParent, theTag.Replace("~", "|"), "Load Details", false, null, ref result).ShowDialog();
					}
				}
			}
		}
	}
}
