/*
 * Holds two forms: a read-only view of one defect's type, details and notes, and a signature form.
 * The signature form collects a signatory name and a signature drawn on a separate landscape form
 * opened by the Sign button. When an arrival time is passed in, it also shows POD details, an
 * optional customer email and load-status controls. Callers follow progress through public events:
 * signatory, email and status as they change, and SignatureComplete with a "signatory|signature"
 * string once processSignature finds both parts present.
 */
using System;
using TelveTix;

namespace TelveTix {
	public class frmShowDefectDetails : TsPanelForm {
		#region constructors
		/// <summary>
		/// The title joins Cab and Trailer with no separator, then adds a space and the
		/// sub-category.
		/// </summary>
		public frmShowDefectDetails (TsCommunications.DefectStruct DefectDetails, TsForm ParentForm) : base(ParentForm, (DefectDetails.Cab + DefectDetails.Trailer) + " " + DefectDetails.SubCategory, TsPanel.enmBackoutOptions.EnableBackout, true) {
			Panel.AddObject(new TsNameValueLabel("mbrOpSecCond", "Defect Type", DefectDetails.OpSecCond));
			Panel.AddObject(new TsNameValueLabel("mbrDetails", "Details", DefectDetails.Summary));
			Panel.AddObject(new TsNameValueLabel("mbrNotes", "Notes", DefectDetails.Notes));
		}
		#endregion
	} // frmShowDefectDetails
	/// <summary>
	/// The form counts as POD collection whenever ArrivalTime is non-empty. Only then are the
	/// detail labels, status controls and customer email added and backout left as passed.
	/// </summary>
	public class frmSignature : TsPanelForm {
		#region interface variables
		private TsButton
			mbrAddSignatureButton = new TsButton("mbrAddSignatureButton", 10, 140, 220, 40, TsDrawingEnums.enmButtonColor.Blue, "Sign", TsDrawingEnums.enmSymbol.None, true);
		private TsEntryButton
			mbrCustomerEmail;
		private TsEntryButton
			mbrSignatory;
		private TsNameValueLabel
			mbrSmallPrint = new TsNameValueLabel("mbrSmallPrint", 0, 0, 220, 60, "Small Print", "", true);
		private TsNameValueLabel
			mbrAction = new TsNameValueLabel("mbrAction", 0, 0, 220, 60, "Action", "", true);
		private TsNameValueLabel
			mbrContainerNumber = new TsNameValueLabel("mbrContainerNumber", 0, 0, 220, 60, "Container Number", "", true);
		private TsNameValueLabel
			mbrSealNumber = new TsNameValueLabel("mbrSealNumber", 0, 65, 220, 60, "Seal Number", "", true);
		private TsLabel
			mbrMultiStatusLabel = new TsLabel("mbrMultiStatusLabel", "Load/Status", 0, 65, 220, 20, false, 0, 12, TsLabel.enmGravity.Default, false, true);
		private TsButton
			mbrMultiStatusButton = new TsButton("mbrMultiStatusButton", 0, 85, 220, 40, TsDrawingEnums.enmButtonColor.Blue, "Multi Status", TsDrawingEnums.enmSymbol.None, true);
		private TsNameValueLabel
			mbrArrivalTime = new TsNameValueLabel("mbrArrivalTime", 0, 130, 220, 60, "Arrival Time", "", true);
		private TsNameValueLabel
			mbrDepartureTime = new TsNameValueLabel("mbrDepartureTime", 0, 130, 220, 60, "Departure Time", "", true);
		/// <summary>
		/// Default status entry. It is reused as is when no status options are given, and replaced
		/// by a list-based entry when they are.
		/// </summary>
		private TsEntryButton
			mbrStatus = new TsEntryButton("mbrStatus", 0, 65, 220, 60, "Load/Status", "", TsPlatform.TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, "", null, false, false, true, false);
		#endregion
		
		#region instance variables
		/// <summary>
		/// Signature data without the signatory; GetSignatureString prefixes it with the signatory
		/// and a bar.
		/// </summary>
		private string mbrCurrentSignature = "";
		private frmSignatureLandscape
			mbrLandscapeSignatureForm;
		private string mbrStatusString;
		private string mbrInventory;
		private string[] mbrStatusOptions;
		#endregion
		
		#region publics
		public string mbrPostSignatureFeedback { get; set; }
		public TsPlatform.TsEvent
			CustomerEmailChanged = new TsPlatform.TsEvent(1);
		public TsPlatform.TsEvent
			SignatureComplete = new TsPlatform.TsEvent(1);
		public TsPlatform.TsEvent
			SignatoryChanged = new TsPlatform.TsEvent(1);
		public TsPlatform.TsEvent
			StatusChanged = new TsPlatform.TsEvent(1);
		#endregion
		#region constructors
		public frmSignature (TsForm ParentForm, TsEntryButton SignatoryEntryButton, string CurrentSignatureString, TsPanel.enmBackoutOptions BackoutOption, string SmallPrint = "", string StatusString = "", string Inventory = "", string[] StatusOptions = null, string ArrivalTime = "", string Action = "", string ContainerNumber = "", string SealNumber = "", string customerEmailAddress = "", string postSignatureFeedback = "", string formTitle = "Signature") : base(ParentForm, formTitle, BackoutOption, true) {
			bool isCollectingPOD = !string.IsNullOrEmpty(ArrivalTime);
			mbrSignatory = SignatoryEntryButton;
			mbrSmallPrint.Value = SmallPrint;
			mbrAction.Value = TsJobData.RemovePColonFromString(Action);
			mbrContainerNumber.Value = ContainerNumber;
			mbrSealNumber.Value = SealNumber;
			mbrStatusString = StatusString;
			mbrInventory = Inventory;
			mbrStatusOptions = StatusOptions;
			mbrArrivalTime.Value = ArrivalTime;
			mbrDepartureTime.Value = TsPlatform.PlatformDateTime.Now().ToShortTimeString();
			mbrPostSignatureFeedback = postSignatureFeedback;
			// Without POD collection, backout is switched off whatever BackoutOption was passed.
			if (isCollectingPOD != true) {
				Panel.BackoutOption = TsPanel.enmBackoutOptions.DisableBackout;
			}
			// An existing value is split at its first bar into signatory and signature. Example:
			// "J Smith|abc" has the bar at index 7, so the signatory is "J Smith" and the
			// remaining length 11 - 7 - 1 = 3 is read from index 8, giving "abc".
			if (!string.IsNullOrWhiteSpace(CurrentSignatureString)) {
				int lPos = 0;
				int theLength = 0;
				lPos = CurrentSignatureString.IndexOf("|");
				mbrSignatory.Value = CurrentSignatureString.Substring(0, lPos).Trim();
				theLength = (CurrentSignatureString.Length - lPos) - 1;
				CurrentSignatureString = CurrentSignatureString.Substring((lPos + 2) - 1, theLength).Trim();
			}
			if (string.IsNullOrWhiteSpace(CurrentSignatureString)) {
				mbrCurrentSignature = "";
			} else {
				mbrCurrentSignature = CurrentSignatureString.Trim();
			}
			// Any status option containing ":T" sends the form down the multi-status path below.
			bool IncludesTicket = false;
			if (StatusOptions != null) {
				foreach (string str in StatusOptions) {
					if (str.IndexOf(":T") != -1) {
						IncludesTicket = true;
						break;
					}
				}
			}
			// The customer email entry appears only during POD collection, and only when the
			// communications setting asks for email at signature time.
			if (isCollectingPOD && TsCommunications.AskForEmailAtSignature) {
				mbrCustomerEmail = new TsEntryButton("mbrCustomerEmail", 10, 140, 220, 40, "Customer email", customerEmailAddress ?? "", TsPlatform.TsPersistentSetting.enmKeyBoardOption.Email, "", null, false, false, true, false);
				Panel.AddObject(mbrCustomerEmail);
				mbrCustomerEmail.ValueChanged.AddEventHandler(new mbrCustomerEmail_ValueChanged(), this);
			}
			Panel.AddObject(mbrSignatory);
			Panel.AddObject(mbrAddSignatureButton);
			if (mbrSignatory != null) {
				mbrSignatory.ValueChanged.AddEventHandler(new mbrSignatory_ValueChanged(), this);
			}
			mbrAddSignatureButton.Click.AddEventHandler(new mbrAddSignatureButton_Click(), this);
			if (isCollectingPOD) {
				if (!string.IsNullOrEmpty(SmallPrint)) {
					Panel.AddObject(mbrSmallPrint);
				}
				Panel.AddObject(mbrAction);
				if (!string.IsNullOrEmpty(ContainerNumber)) {
					Panel.AddObject(mbrContainerNumber);
				}
				if (!string.IsNullOrEmpty(SealNumber)) {
					Panel.AddObject(mbrSealNumber);
				}
				Panel.AddObject(mbrArrivalTime);
				Panel.AddObject(mbrDepartureTime);
				// A single status entry is used only when there are no error types, the status
				// string has no bar and no option is a ticket option. Otherwise the multi-status
				// button's legend is set to the inventory, and the label and button are added only
				// when there are no error types.
				if (TsJobData.getErrorTypes() == null && StatusString.IndexOf("|") == -1 && IncludesTicket == false) {
					if (StatusOptions != null) {
						// The field is replaced before the ValueChanged registration below, so
						// that handler attaches to the entry actually shown.
						mbrStatus = new TsEntryButton("mbrStatus", 0, 65, 220, 60, "Status", StatusString, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "", StatusOptions, false, false, true, false);
					} else {
						mbrStatus.Name = "Status";
						mbrStatus.Value = StatusString;
					}
					if (TsJobData.ShowTicketButton()) {
						mbrStatus.Name = "Ticket";
					}
					if (TsCommunications.HideStatusButton() == false) {
						Panel.AddObject(mbrStatus);
					}
				} else {
					if (TsJobData.getErrorTypes() == null) {
						Panel.AddObject(mbrMultiStatusLabel);
						Panel.AddObject(mbrMultiStatusButton);
					}
					mbrMultiStatusButton.setLegend(Inventory);
				}
				// Both handlers are registered whichever status control was added.
				mbrMultiStatusButton.Click.AddEventHandler(new mbrMultiStatusButton_Click(), this);
				mbrStatus.ValueChanged.AddEventHandler(new mbrStatus_ValueChanged(), this);
			}
		}
		#endregion
		
		#region methods
		public void setSignatureString(string signatureString) {
			mbrCurrentSignature = signatureString;
		}
		public string GetSignatureString() {
			return mbrSignatory.Value + "|" + mbrCurrentSignature;
		}
		/// <summary>
		/// Returns the landscape form's box, which exists only after the Sign button has opened
		/// that form.
		/// </summary>
		public TsSignatureBox GetSignatureBox() {
			return mbrLandscapeSignatureForm.GetSignatureBox();
		}
		public string GetSignatory() {
			return mbrSignatory.Value;
		}
		/// <summary>
		/// A blank signatory or an empty signature shows a message and leaves the form open.
		/// Otherwise the dialog result becomes OK and SignatureComplete fires with
		/// "signatory|signature".
		/// </summary>
		public void processSignature(string theSignatureString) {
			mbrCurrentSignature = theSignatureString;
			if (string.IsNullOrWhiteSpace(mbrSignatory.Value)) {
				TsMessageDialog.DisplayOk(this, "You must enter a signatory name", "Message", true);
			} else if (TsPlatform.PlatformString.Length(mbrCurrentSignature) == 0) {
				TsMessageDialog.DisplayOk(this, "You must sign in the signature box", "Message", true);
			} else {
				mbrDialogResult = TsForm.enmDialogResults.OK;
				object theValue = GetSignatureString();
				SignatureComplete.Fire(ref theValue);
			}
		}
		#endregion
		
		#region event handlers
		/// <summary>
		/// Asks for a signatory if none is set and closes any earlier landscape form. If there is
		/// still no signatory it reshows this form; otherwise it hides this form and opens a fresh
		/// landscape form seeded with the current signature and small print.
		/// </summary>
		private class mbrAddSignatureButton_Click : TsPlatform.TsEvent.EventHandler {
			public override void EventFired(ref object Param1, ref object Param2, ref object Param3) {
				frmSignature theForm = (frmSignature)ParentObject;
				if (string.IsNullOrEmpty(theForm.mbrSignatory.Value.Trim())) {
					string theSignatory = TsKeyboardDialog.Display(null, "", "Signatory", TsPlatform.TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, false, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, false, true);
					if (!string.IsNullOrWhiteSpace(theSignatory)) {
						theForm.mbrSignatory.Value = theSignatory.Trim();
					}
				}
				if (theForm.mbrLandscapeSignatureForm != null) {
					theForm.mbrLandscapeSignatureForm.Close();
				}
				if (string.IsNullOrWhiteSpace(theForm.mbrSignatory.Value)) {
					theForm.Show(false);
				} else {
					theForm.Hide();
					theForm.mbrLandscapeSignatureForm = new frmSignatureLandscape(theForm, theForm.mbrSignatory, theForm.mbrCurrentSignature, TsPanel.enmBackoutOptions.DisableBackout, theForm.mbrSmallPrint.Value, "", "", null, "", "");
					theForm.mbrLandscapeSignatureForm.Show(false);
				}
			}
		}
		private class mbrCustomerEmail_ValueChanged : TsPlatform.TsEvent.EventHandler {
			public override void EventFired(ref object Param1) {
				((frmSignature)ParentObject).CustomerEmailChanged.Fire(ref Param1);
			}
		}
		private class mbrSignatory_ValueChanged : TsPlatform.TsEvent.EventHandler {
			public override void EventFired(ref object Param1) {
				((frmSignature)ParentObject).SignatoryChanged.Fire(ref Param1);
			}
		}
		/// <summary>
		/// Stores the new status string on the form and passes it on through StatusChanged.
		/// </summary>
		private class mbrSignatureMore_StatusChanged : TsPlatform.TsEvent.EventHandler {
			public override void EventFired(ref object StatusString) {
				frmSignature theForm = (frmSignature)ParentObject;
				theForm.mbrStatusString = Convert.ToString(StatusString);
				theForm.StatusChanged.Fire(ref StatusString);
			}
		}
		/// <summary>
		/// Edits the bar-separated status list in a modal inventory list that updates the array by
		/// reference, then rejoins it. Example: "A|B" splits into two items; if the list changes
		/// the second item to C, the string becomes "A|C".
		/// </summary>
		private class mbrMultiStatusButton_Click : TsPlatform.TsEvent.EventHandler {
			public override void EventFired(ref object Param1, ref object Param2, ref object Param3) {
				frmSignature self = (frmSignature)ParentObject;
				string[] statusArray = self.mbrStatusString.Split('|');
				self.Hide();
				new frmInventoryList(null, self.mbrInventory, "Load Status", true, self.mbrStatusOptions, ref statusArray).ShowDialog(false);
				self.Show(false);
				self.mbrStatusString = statusArray[0];
				for (int i = 1; i <= statusArray.GetUpperBound(0); i++) {
					self.mbrStatusString = self.mbrStatusString + "|" + statusArray[i];
				}
				// The value is passed by reference and read back, so a StatusChanged listener can
				// rewrite the stored status.
				object saveParameter = self.mbrStatusString;
				self.StatusChanged.Fire(ref saveParameter);
				self.mbrStatusString = Convert.ToString(saveParameter);
			}
		}
		/// <summary>
		/// Stores the single entry's new value as the status string and raises StatusChanged with
		/// it.
		/// </summary>
		private class mbrStatus_ValueChanged : TsPlatform.TsEvent.EventHandler {
			public override void EventFired(ref object Param1) {
				string theStatus = null;
				object theValue = null;
				theStatus = Param1.ToString();
				frmSignature self = (frmSignature)ParentObject;
				self.mbrStatusString = theStatus;
				theValue = self.mbrStatusString;
				self.StatusChanged.Fire(ref theValue);
			}
		}
		#endregion
	} // frmSignature
} // TelveTix
