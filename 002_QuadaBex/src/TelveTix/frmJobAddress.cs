/*
 * Shows a job address with one line per comma-separated part. When the text contains "Tel:", it is
 * rebuilt into address, contact and telephone sections with a Dial button. Numbers are found as
 * runs of 7 to 14 digits after spaces are removed. For one database key, numbers starting with the
 * current year, or 14 characters long, are dropped. Dial starts a call listener and marks the job
 * as having tried to call the site contact. It then opens a picker for several numbers, or, after
 * a phone permission check, closes and dials the single number.
 */
using System;
using System.Text.RegularExpressions;
using static TelveTix.TsDrawingEnums;
using TsPlatform;
using static TsPlatform.TsEvent.EventHandler;

namespace TelveTix {
	public class frmJobAddress : TsForm {

		TsLabel mbrAddress = new TsLabel("mbrAddress", "", 10, 10, 220, 245, true, 10, 12, TsLabel.enmGravity.Default, false, false);

		TsButton mbrBack = new TsButton("mbrBack", 10, 270, 105, 40, enmButtonColor.Gray, "Back", enmSymbol.None, true);
		TsButton mbrDial = new TsButton("mbrDial", 125, 270, 105, 40, enmButtonColor.Green, "Dial", enmSymbol.None, true);
		TsPlatform.PlatformArrayList<string> mbrTelephoneNumbers = new TsPlatform.PlatformArrayList<string>();
		TsJobData.JobDataStructure mbrJobStruct;

		public frmJobAddress(string theAddress, TsPanelForm ParentForm, ref TsJobData.JobDataStructure jobStruct) : base(ParentForm, "Address") {
			mbrJobStruct = jobStruct;
			// This simple layout stays unless the text contains "Tel:".
			mbrAddress.setLegend(theAddress.Replace(",", "\n").Replace("\n ", "\n"));
			mbrBack.Click.AddEventHandler(new mbrBack_Click(), this);
			mbrDial.Click.AddEventHandler(new mbrDial_Click(), this);
			AddObject(mbrAddress);
			AddObject(mbrBack);

			string tmpTelString = "Tel:";
			string tmpContactString = "Contact:";

			if (theAddress.IndexOf(tmpTelString) != -1) {
				string thisAddress = "";
				string thisContact = "";
				string thisTelephoneNumbers = "";
				string fullAddress = "";

				mbrTelephoneNumbers = ExtractTelephoneNumbers(theAddress);
				if (mbrTelephoneNumbers.Count() >= 1 && jobStruct.DatabaseKey.ToUpper() == "CALRITRO") {
					mbrTelephoneNumbers = removeJobConsolidationNumbers(mbrTelephoneNumbers);
				}
				// "Contact:" must come before "Tel:". Otherwise the length computed below is
				// negative and Substring throws.
				thisAddress = theAddress.Substring(0, theAddress.IndexOf(tmpTelString));

				if (theAddress.IndexOf(tmpContactString) != -1) {
					int contactStartIndex = theAddress.IndexOf(tmpContactString) + tmpContactString.Length;
					int contactEndIndex = theAddress.IndexOf(tmpTelString);
					// Example: "1 High St, Town Contact: Site Office Tel: 01234 567890" gives
					// contact "Site Office", an address of "1 High St\nTown" plus trailing spaces,
					// and the number "01234567890".
					string tmpContact = theAddress.Substring(contactStartIndex, contactEndIndex - contactStartIndex).Trim();

					thisAddress = thisAddress.Replace(tmpContactString, "");

					if (!string.IsNullOrEmpty(tmpContact)) {
						thisAddress = thisAddress.Replace(tmpContact, "");
					}
					thisContact = Environment.NewLine + Environment.NewLine + tmpContactString + Environment.NewLine + tmpContact;
				}
				//	Telephone
				thisTelephoneNumbers = Environment.NewLine + Environment.NewLine + tmpTelString;
				foreach (string tel in mbrTelephoneNumbers) {
					thisTelephoneNumbers = thisTelephoneNumbers + Environment.NewLine + tel;
				}

				thisAddress = thisAddress.Replace(", ", ",").Replace(",", "\n");
				fullAddress = thisAddress + thisContact + thisTelephoneNumbers;
				mbrAddress.setLegend(fullAddress);

				if (mbrTelephoneNumbers.Count() > 0) {
					AddObject(mbrDial);
				}
			}
		}

		private TsPlatform.PlatformArrayList<string> removeJobConsolidationNumbers(TsPlatform.PlatformArrayList<string> mbrTelephoneNumbers) {
			TsPlatform.PlatformArrayList<string> strippedNumberList = new TsPlatform.PlatformArrayList<string>();
			DateTime rightNow = DateTime.Now;
			string thisYearsNumProc = rightNow.Year.ToString();
			foreach (string tNumb in mbrTelephoneNumbers) {
				// A number is kept only if it does not start with the current year's digits and is
				// shorter than 14 characters. A 14-digit match, or a '+' followed by 13 digits, is
				// dropped.
				if (!tNumb.StartsWith(thisYearsNumProc) && tNumb.Length < 14) {
					strippedNumberList.Add(tNumb);
				}
			}
			return strippedNumberList;
		}
		private TsPlatform.PlatformArrayList<string> ExtractTelephoneNumbers(string theString) {
			TsPlatform.PlatformArrayList<string> numbers = new TsPlatform.PlatformArrayList<string>();
			// A run of 20 digits yields one 14-digit match, because the remaining 6 digits are too
			// short to match.
			Regex expression = new Regex(@"\d{7,14}");

			// Removing spaces joins grouped numbers such as "01234 567890" into one run, but it
			// also joins digits from neighbouring words.
			string unspacedString = theString.Replace(" ", "");
			foreach (Match m in expression.Matches(unspacedString)) {
				string matchedString = m.Value;
				
				// A '+' directly before the run is kept as a prefix. At the start of the string,
				// prevChar remains 'x', which is not '+'.
				int index = m.Index-1;
				char prevChar = 'x';
				if (index > -1) {
					prevChar = unspacedString[index];
				}
				
				if (prevChar.Equals('+')) {
					matchedString = '+' + matchedString;
				}

				numbers.Add(matchedString);
			}
			return numbers;

		}
		class mbrBack_Click : TsEvent.EventHandler {
			public override void EventFired(ref object SenderObject, ref object xObject, ref object yObject) {
				((TsForm)ParentObject).Close();
			}
		}
		class mbrDial_Click : TsEvent.EventHandler {
			public override void EventFired(ref object SenderObject, ref object xObject, ref object yObject) {
				frmJobAddress frmaddress = (frmJobAddress)ParentObject;
				TsButton cmbrDial = (TsButton)SenderObject;

				// Both steps run before either dialing path, so they happen even if permission is
				// later refused.
				frmJobCannotComplete.startCallListener(ref frmaddress.mbrJobStruct);
				frmaddress.mbrJobStruct.attemptedCallToSiteContact = true;

				//	show dialer selection form
				if (frmaddress.mbrTelephoneNumbers.Count() > 1) {
					new frmDialOptions(frmaddress.ParentForm, cmbrDial, frmaddress.mbrTelephoneNumbers).Show();
					// The picker is given this form's parent, so this form closes quietly instead
					// of being returned to.
					frmaddress.CloseQuietly();
				} else {
					TsPermissionsCheck perm = new TsPermissionsCheck();
					// If permission is refused, the form stays open and nothing is dialed.
					if (!perm.checkPermission(Plugin.Permissions.Abstractions.Permission.Phone, frmaddress, "This is required to dial a number"))
						return;
					frmaddress.Close();
					PlatformPhone phone = new PlatformPhone();
					phone.DialNumber(frmaddress.mbrTelephoneNumbers[0]);
				}
			}
		}
	}
}
