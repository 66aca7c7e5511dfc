/*
 * Shows the outcome choice for one check category and reports it through mbrDialogResult. The
 * constructor lays out a message label, OK and Back buttons, either one defect button per
 * subcategory or a single Defect button, and a More button when the category already has defects.
 * The click handlers reach the form's fields through ParentObject. Where defects already exist, a
 * handler first opens a dialog about them; it then sets mbrDialogResult to 3, 4 or 5, takes the
 * result from the new-defect form, or shows this form again. Throughout, the parent button's Tag
 * is parsed as an integer index into the category list.
 */
using System;
using static TelveTix.TsDrawingEnums;
using TsPlatform;
using EventHandler = TsPlatform.TsEvent.EventHandler;

namespace TelveTix
{
	public class frmCheckResult : TsForm
	{
		public TsButton mbrParentButton;
		private PlatformArrayList<TsCommunications.DefectStruct> mbrExistingDefectsForThisCategory;
		private string mbrCab;
		private string mbrTrailer;
		private TsButton mbrDefectButton;
		private TsButton mbrOkButton;
		private TsButton mbrBackButton;
		private TsButton mbrExistingButton;
		private TsLabel mbrLabel;
		/// <summary>
		/// Static, so it holds the Type passed to the most recently built instance, and that is the
		/// value every handler reads.
		/// </summary>
		static String mbrType = "";

		public frmCheckResult(TsForm ParentForm, TsButton ParentButton, string Message, PlatformArrayList<TsCommunications.DefectStruct> ExistingDefectsForThisCategory, int ParentButtonOffset, string Cab, string Trailer, string Type) : base(ParentForm, "Check Result")
		{
			mbrParentButton = ParentButton;
			mbrExistingDefectsForThisCategory = ExistingDefectsForThisCategory;
			mbrCab = Cab;
			mbrTrailer = Trailer;
			mbrType = Type;

			// The label and the OK and Defect buttons are placed relative to ParentButtonOffset,
			// with the label 50 above it.
			mbrLabel = new TsLabel("mbrLabel", Message, 10, ParentButtonOffset - 50, 220, 40, true, 10, 12, TsLabel.enmGravity.Default, false, true);
			AddObject(mbrLabel);

			mbrOkButton = new TsButton("mbrOkButton", 125, ParentButtonOffset, 105, 40, TsDrawingEnums.enmButtonColor.Green, "OK", TsDrawingEnums.enmSymbol.None);
			AddObject(mbrOkButton);

			mbrBackButton = new TsButton("mbrBackButton", 10, 270, 105, 40, TsDrawingEnums.enmButtonColor.Gray, "Back", TsDrawingEnums.enmSymbol.Up);
			AddObject(mbrBackButton);

			mbrDefectButton = new TsButton("mbrDefectButton", 10, ParentButtonOffset, 105, 40, TsDrawingEnums.enmButtonColor.Red, "Defect", TsDrawingEnums.enmSymbol.None);

			// if Defect fields for listed for this vehicle type then add those to the screen as alternatives 
			if (TsDefectCategories.getCategory("").previewDefectCategories())
			{                  
				// Each non-blank subcategory of this category, chosen by the parent button's Tag
				// as an index, gets its own red button whose handler carries that subcategory name
				// to the new-defect form.
				foreach (string str in TsDefectCategories.ToStringArray(TsDefectCategories.getDefectSubCategoryList(Type, Convert.ToInt32(mbrParentButton.Tag.ToString()))))
				{
					if (!String.IsNullOrEmpty(str.Trim()))
					{
						TsButton button = new TsButton("defectButton", 1, 1, 220, 40, TsDrawingEnums.enmButtonColor.Red, str, TsDrawingEnums.enmSymbol.None);
						AddObject(button);
                        button.Click.AddEventHandler(new mbrDefectButton_Click(str), this);                        
					}
				}
			}
			else
			{
				// Without subcategory preview there is a single Defect button, whose handler
				// passes a null subcategory.
				AddObject(mbrDefectButton);
			}

			// The More button exists only when this category has existing defects, so its handler
			// makes no count check of its own.
			if (ExistingDefectsForThisCategory.Count() > 0)
			{
				mbrExistingButton = new TsButton("mbrExistingButton", 125, 270, 105, 40, TsDrawingEnums.enmButtonColor.Gray, "More", TsDrawingEnums.enmSymbol.Down);
				AddObject(mbrExistingButton);
                mbrExistingButton.Click.AddEventHandler(new mbrExistingButton_Click(), this);
			}
			
			mbrDefectButton.Click.AddEventHandler(new mbrDefectButton_Click(), this);
			mbrOkButton.Click.AddEventHandler(new mbrOkButton_Click(), this);
			mbrBackButton.Click.AddEventHandler(new mbrBackButton_Click(), this);
		}

		private class mbrDefectButton_Click : EventHandler
		{
            private string mbrSubCategory;

            public mbrDefectButton_Click(string subCategory = null)
            {
                mbrSubCategory = subCategory;
            }

			public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
			{
				frmCheckResult frmResult = (frmCheckResult)ParentObject;

				// With existing defects the user first chooses in frmNewOrExistingDefect: result 6
				// opens the new-defect form and takes its result, 7 sets 4, and 5 shows this form
				// again; any other result leaves mbrDialogResult unchanged.
				if (frmResult.mbrExistingDefectsForThisCategory.Count() > 0)
				{
					string Category = frmResult.mbrParentButton.getLegend();
					frmNewOrExistingDefect newOrExistingDefect = new frmNewOrExistingDefect(null, Category, frmResult.mbrExistingDefectsForThisCategory);
					frmResult.Hide();
					int Result = newOrExistingDefect.ShowDialog();
					if (Result == 6)
					{
                        //if sub category is null then declare default as question 1 so they don't have to pick it, else pick sub category passed in (set in form constructer call)
                        frmEnterNewDefect EnterDefect = new frmEnterNewDefect(null, Category,
						Int32.Parse(frmResult.mbrParentButton.Tag.ToString()), frmResult.mbrCab, frmResult.mbrTrailer, mbrType, mbrSubCategory);
						frmResult.mbrDialogResult =  EnterDefect.ShowDialog();
					}
                    else if (Result == 7)
					{
						frmResult.mbrDialogResult = 4;
					}
					else if (Result == 5)
					{
						frmResult.Show();
					}
				}
				else
				{
                    //if sub category is null then declare default as question 1 so they don't have to pick it, else pick sub category passed in (set in form constructer call)
					frmResult.Hide();
					// In this branch the category passed on is the label's text, not the parent
					// button's legend used in the branch above.
					frmEnterNewDefect EnterDefect = new frmEnterNewDefect(null, frmResult.mbrLabel.getLegend(),
					Int32.Parse(frmResult.mbrParentButton.Tag.ToString()), frmResult.mbrCab, frmResult.mbrTrailer, mbrType, mbrSubCategory);
					frmResult.mbrDialogResult =  EnterDefect.ShowDialog();

				}
			}
		}

		private class mbrOkButton_Click : EventHandler
		{
			public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
			{
				frmCheckResult frmResult = (frmCheckResult)ParentObject;

				// OK with existing defects asks whether they are resolved. Result 1 sets 3 and
				// queues a vehicle-OK for the category at the Tag index of mbrType's category
				// list; 2 sets 4; 5 shows this form again.
				if (frmResult.mbrExistingDefectsForThisCategory.Count() > 0)
				{
					string Category = frmResult.mbrParentButton.getLegend();
					frmAreDefectsResolved AreDefectsResolved = new frmAreDefectsResolved(null, Category, frmResult.mbrExistingDefectsForThisCategory);
					frmResult.Hide();
					int Result = AreDefectsResolved.ShowDialog();
					if (Result == 1)
					{
						// OK
						frmResult.mbrDialogResult = 3;
						TsCommunications.QueueVehicleOK(frmResult.mbrCab, frmResult.mbrTrailer, TsDefectCategories.getDefectCategoryList(mbrType)[Int32.Parse(frmResult.mbrParentButton.Tag.ToString())]);
					}
					else if (Result == 2)
					{
						frmResult.mbrDialogResult = 4;
					}
					else if (Result == 5)
					{
						frmResult.Show();
					}
				}
				else
				{
					// OK
					frmResult.mbrDialogResult = 3;
				}
			}
		}

		/// <summary>
		/// Back sets result 5 without any dialog.
		/// </summary>
		private class mbrBackButton_Click : EventHandler
		{
			public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
			{
				((frmCheckResult)ParentObject).mbrDialogResult = 5;
			}
		}

		/// <summary>
		/// Follows the OK handler's existing-defects branch, including queueing the vehicle-OK on
		/// result 1.
		/// </summary>
		private class mbrExistingButton_Click : EventHandler
		{
			public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
			{
				frmCheckResult frmResult = (frmCheckResult)ParentObject;
				string Category = frmResult.mbrParentButton.getLegend();
				frmAreDefectsResolved AreDefectsResolved = new frmAreDefectsResolved(null, Category, frmResult.mbrExistingDefectsForThisCategory);
				frmResult.Hide();
				int Result = AreDefectsResolved.ShowDialog();
				if (Result == 1)
				{
					// OK
					frmResult.mbrDialogResult = 3;
					TsCommunications.QueueVehicleOK(frmResult.mbrCab, frmResult.mbrTrailer, TsDefectCategories.getDefectCategoryList(mbrType)[Int32.Parse(frmResult.mbrParentButton.Tag.ToString())]);
				}
				else if (Result == 2)
				{
					frmResult.mbrDialogResult = 4;
				}
				else if (Result == 5)
				{
					frmResult.Show();
				}
			}
		}
	}
}
