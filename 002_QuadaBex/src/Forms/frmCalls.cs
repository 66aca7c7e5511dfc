/*
 * Lists outgoing or received calls from the phone's call log as buttons, and offers to dial the
 * number back when one is tapped. The call type chosen at construction is kept in a field so the
 * click handler can word its message to match.
 */
using System;
using TsPlatform;

namespace TelveTix
{
	public class frmCalls : TsPanelForm
	{
		TsButtonList mbrButtonList;
		enmCallsType mbrType;

		public enum enmCallsType
		{
			Outgoing ,
			Received
		}

		public frmCalls(TsForm ParentForm, string Title, enmCallsType Type) : base(ParentForm, Title, TsPanel.enmBackoutOptions.EnableBackout)
		{
			mbrButtonList = new TsButtonList(Panel, 5);

			try
			{
				PlatformPhone ThePhone = new PlatformPhone();

				PlatformPhone.CallLogEntry[] AllCalls = null;

				this.mbrType = Type;

				if (Type == enmCallsType.Outgoing)
				{
					AllCalls = ThePhone.GetOutgoingCalls();
				}
				else
				{
					AllCalls = ThePhone.GetReceivedCalls();
				}

				// Each entry gets one button tagged with its log entry. The label is Private when
				// caller ID is unavailable and the number is blank, otherwise the name if there is
				// one, otherwise the number. Entries with neither are left out. A name of
				// "unknown" in any letter case counts as no name.
				for (Int32 Counter = 0; Counter <= AllCalls.Length - 1; Counter++)
				{
					PlatformPhone.CallLogEntry CallEntry = AllCalls[Counter];

					string theName = "";
					string theNumber = "";

					if (!(CallEntry.CallerName == null) && CallEntry.CallerName.ToLower() != "unknown")
					{
						theName = CallEntry.CallerName;
					}

					if (!(CallEntry.CallerNumber == null))
					{
						theNumber = CallEntry.CallerNumber;
					}

					if (CallEntry.CallerID == PlatformPhone.enumCallerIDType.Unavailable && string.IsNullOrEmpty(theNumber.Trim()))
					{
						mbrButtonList.Add("Private", CallEntry, TsDrawingEnums.enmButtonColor.Gray, TsDrawingEnums.enmSymbol.Phone);
					}
					else if (!string.IsNullOrEmpty(theName.Trim()))
					{
						mbrButtonList.Add(theName, CallEntry, TsDrawingEnums.enmButtonColor.Green, TsDrawingEnums.enmSymbol.Phone);
					}
					else if (!string.IsNullOrEmpty(theNumber.Trim()))
					{
						mbrButtonList.Add(theNumber, CallEntry, TsDrawingEnums.enmButtonColor.Green, TsDrawingEnums.enmSymbol.Phone);
					}
				}
			}
			catch (System.Exception Ex)
			{
				TsCommunications.QueueDiagnosticEmail(Ex);
			}
			// This check runs after the try, so the empty-list label appears both when the log is
			// empty and when reading failed before any button was added.
			if (mbrButtonList.ButtonCount() == 0)
			{
				TsLabel NoContents = new TsLabel("NoContents", "No calls found", 0, 80, 220, 60, false, 10);
				Panel.AddObject(NoContents);
			}

			mbrButtonList.ButtonClicked.AddEventHandler(new mbrButtonList_ButtonClicked(), this);
		}

		private class mbrButtonList_ButtonClicked : TsEvent.EventHandler
		{
			public override void EventFired(ref object theTag, ref object Param2)
			{
				var mbrParentform = (frmCalls)ParentObject;

				PlatformPhone.CallLogEntry calllogTag = (PlatformPhone.CallLogEntry)theTag;

				string theName = "";
				string theNumber = "";

				if (!(calllogTag.CallerName == null))
				{
					theName = calllogTag.CallerName;
				}

				if (!(calllogTag.CallerNumber == null))
				{
					theNumber = calllogTag.CallerNumber;
				}

				string message = "";

				if (mbrParentform.mbrType == enmCallsType.Outgoing)
				{
					message = "A call was made to ";
				}
				else
				{
					message = "A call was received from ";
				}

				// The name is trimmed before the unknown check here, so an unknown caller falls
				// through to the number branch. The name message gives both date and time, while
				// the number message gives only the date.
				if (!string.IsNullOrEmpty(theName.Trim()) && theName.Trim().ToLower() != "unknown")
				{
					message = message + theName + " on " + calllogTag.StartTime.ToLongDateString() + " at " + calllogTag.StartTime.ToShortTimeString();
					if (TsMessageDialog.DisplayConfirm(mbrParentform, message, "Call", TsDrawingEnums.enmButtonColor.Green, TsDrawingEnums.enmSymbol.None, true))
					{
						var Permission = new TsPermissionsCheck();
						// Dialing happens only after the user confirms and the phone permission is
						// granted. Both branches dial the stored number.
						if (Permission.checkPermission(Plugin.Permissions.Abstractions.Permission.Phone, mbrParentform, "This is required to dial a number"))
						{
							PlatformPhone ThePhone = new PlatformPhone();
							ThePhone.DialNumber(theNumber);
						}
					}
				}
				else if (!string.IsNullOrEmpty(theNumber.Trim()))
				{
					message = message + theNumber + " on " + calllogTag.StartTime.ToLongDateString();
					if (TsMessageDialog.DisplayConfirm(mbrParentform, message, "Call", TsDrawingEnums.enmButtonColor.Green, TsDrawingEnums.enmSymbol.None, true))
					{
						var Permission = new TsPermissionsCheck();
						if (Permission.checkPermission(Plugin.Permissions.Abstractions.Permission.Phone, mbrParentform, "This is required to dial a number"))
						{
							PlatformPhone ThePhone = new PlatformPhone();
							ThePhone.DialNumber(theNumber);
						}
					}
				}
			}
		}
	}
}
