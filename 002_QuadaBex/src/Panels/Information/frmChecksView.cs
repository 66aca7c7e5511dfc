/*
 * Shows the last vehicle check: labels for driver, registration and trailer, and a date, time and
 * Send Report button when a last check time is stored. Below them comes one button per category of
 * the last check folder, coloured from the stored result string or, if there is none, from the
 * downloaded defects. Clicking a red category gathers that category's defects and opens
 * frmCheckView.
 */
using static TelveTix.TsDrawingEnums;
using TsPlatform;
using EventHandler = TsPlatform.TsEvent.EventHandler;

namespace TelveTix
{
	public class frmChecksView : TsPanelForm
	{
		private TsButtonList mbrButtonList;
		private TsCommunications.DefectStruct[] mbrExistingDefectList;
		private string mbrLastFolder;
		private string mbrCheckIdentifier;

		public frmChecksView(TsPanel.enmBackoutOptions BackoutOption, TsForm ParentForm, TsCommunications.DefectStruct[] ExistingDefectList, 
							 string DriverName, string Cab, string Trailer) : base(ParentForm, "Last Checks", BackoutOption)
		{
			mbrExistingDefectList = ExistingDefectList;
			// Starts from the last used check folder; the constructor may switch it to the trailer
			// check folder, and the click handler reads categories from whichever folder it ends
			// on.
			mbrLastFolder = TsPersistentSettings.LastDefectCheckFolder.Value;
			TsNameValueLabel driverLabel = new TsNameValueLabel("driver", 0, 0, 220, 60, "Driver", DriverName);
			Panel.AddObject(driverLabel);

			TsNameValueLabel regLabel = new TsNameValueLabel("reg", 0, 65, 220, 60, "Registration", Cab);
			Panel.AddObject(regLabel);

			TsNameValueLabel trailerLabel = new TsNameValueLabel("trailerLabel", 0, 130, 220, 60, TsCommunications.TrailerLegend(), Trailer);
			Panel.AddObject(trailerLabel);

			TsButton optionButton = new TsButton("OptionButton", "Send Report", true, enmButtonColor.Blue, enmSymbol.List);

			if (!string.IsNullOrEmpty(TsPersistentSettings.LastCheckTime.Value))
			{
				PlatformDateTime DateTime = new PlatformDateTime(TsPersistentSettings.LastCheckTime.Value);
				TsNameValueLabel dateLabel = new TsNameValueLabel("dateLabel", 0, 200, 220, 60, "Date", DateTime.ToShortDateString());
				Panel.AddObject(dateLabel);

				TsNameValueLabel timeLabel = new TsNameValueLabel("timeLabel", 0, 265, 220, 60, "Time", DateTime.ToShortTimeString());
				Panel.AddObject(timeLabel);

				// The Send Report button is placed only when a check time is stored, and it is
				// hidden again below if a stored result has no identifier.
				Panel.AddObject(optionButton.Click.AddEventHandler(OpenContacts));

				mbrButtonList = new TsButtonList(Panel, 410);
			}
			else
			{
				mbrButtonList = new TsButtonList(Panel, 205);
			}
			TsDefectCategories.Initialize("");
			var CategoryList = TsDefectCategories.getCategory(mbrLastFolder).CategoryList;
			var i = 0;

			// When there is at most one category and the first is blank or missing, a non-blank
			// trailer check folder name replaces both the list and mbrLastFolder.
			if (CategoryList.Count() <= 1)
			{
				var trailerCheckFolderName = TsDefectCategories.getTrailerCheckFolderName();
				if (CategoryList == null || CategoryList.Count() == 0 || string.IsNullOrWhiteSpace(CategoryList[0]))
				{
					if (!string.IsNullOrWhiteSpace(trailerCheckFolderName))
					{
						CategoryList = TsDefectCategories.getCategory(trailerCheckFolderName).CategoryList;
						mbrLastFolder = trailerCheckFolderName;
					}
				}
			}


			foreach (string Category in CategoryList)
			{
				mbrButtonList.Add(Category, i, enmButtonColor.Green);
				i++;
			}
			string lastCheckResult = TsPersistentSettings.LastCheckResult.Value;
			string lastCheckIdentifier = TsPersistentSettings.LastCheckIdentifier.Value;

			// Without a stored result, every category starts green and turns red when any existing
			// defect's Category equals the category name at that index.
			if (string.IsNullOrEmpty(lastCheckResult))
			{
				foreach (TsCommunications.DefectStruct Defect in ExistingDefectList)
				{
					for (int j = 0; j < TsDefectCategories.getCategory(mbrLastFolder).CategoryList.Count(); j++)
					{
						if (Defect.Category == TsDefectCategories.getCategory(mbrLastFolder).CategoryList[j])
						{
							mbrButtonList.SetButtonColor(j, enmButtonColor.Red);
						}
					}
				}
			}
			else
			{
				// With a stored result, category k takes its colour from the character at position
				// 2k: O keeps it green, D makes it red, and anything else leaves it green. For
				// three categories, positions 0, 2 and 4 are read.
				for (int k = 0; k < CategoryList.Count(); k++)
				{
					if (lastCheckResult.Substring(k * 2, 1) == "O")
					{
						mbrButtonList.SetButtonColor(k, enmButtonColor.Green);
					}
					else if (lastCheckResult.Substring(k * 2, 1) == "D")
					{
						mbrButtonList.SetButtonColor(k, enmButtonColor.Red);
					}
				}

				// Only a stored result with a non-blank identifier keeps the report button visible
				// and sets the value GetIdentifier returns.
				if ((!string.IsNullOrWhiteSpace(lastCheckIdentifier)))
				{
				   mbrCheckIdentifier = lastCheckIdentifier;
				}
				else
				{
				   optionButton.Visible = false;
				}
			}
			mbrButtonList.ButtonClicked.AddEventHandler(new mbrButtonList_ButtonClicked(), this);
		}

		private void OpenContacts()
		{
			// Stops with the form still showing when contacts permission is refused; otherwise the
			// contact options form is built behind the please-wait form and shown in place of this
			// one.
			if (!new TsPermissionsCheck().checkPermission(Plugin.Permissions.Abstractions.Permission.Contacts, this, "This is required to open and display a list of your company contacts"))
			{
				return;
			}
			Hide();
			TsPleaseWaitForm.Show();
			var contacts = new frmContactOptions(this, frmContactList.enmListOptions.SendEmailOnly);
			TsPleaseWaitForm.CloseQuietly();
			contacts.Show();
		}

		public string GetIdentifier()
		{
			if (!string.IsNullOrWhiteSpace(mbrCheckIdentifier))
			{
				return mbrCheckIdentifier;
			}
			return "";
		}

		private class mbrButtonList_ButtonClicked : EventHandler
		{
			public override void EventFired(ref object Param1, ref object Param2)
			{
				object Param1Original = Param1;
				TsButton Button = (TsButton)Param2;
				frmChecksView frmChecks = (frmChecksView)ParentObject;

				// Green categories return early, so only defect categories open a detail view.
				if (Button.ButtonColor == enmButtonColor.Green)
				{
					return;
				}
				PlatformArrayList<TsCommunications.DefectStruct> DefectsForThisCategory = new PlatformArrayList<TsCommunications.DefectStruct>();
				foreach (TsCommunications.DefectStruct Defect in frmChecks.mbrExistingDefectList)
				{
					// Param1 is parsed as an index into the folder's category list to select the
					// defects, while the button's Tag selects the category title passed to the
					// view.
					if (Defect.Category == TsDefectCategories.getCategory(frmChecks.mbrLastFolder).CategoryList[int.Parse(Param1Original.ToString())])
					{
						DefectsForThisCategory.Add(Defect);
					}
				}
				frmCheckView CheckView = new frmCheckView(frmChecks,
					TsDefectCategories.getCategory(frmChecks.mbrLastFolder).CategoryList[int.Parse(Button.Tag.ToString())],
					DefectsForThisCategory);
				CheckView.Show();
			}
		}
	}
}
