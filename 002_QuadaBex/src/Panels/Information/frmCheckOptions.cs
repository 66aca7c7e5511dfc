/*
 * Offers a vehicle-checks menu with up to two buttons and routes each click by the button's legend
 * text, either to a new check-start form or to a view of the last checks fetched for the current
 * cab and trailer.
 */
using System;
using TsPlatform;
using static TelveTix.TsDrawingEnums;
using EventHandler = TsPlatform.TsEvent.EventHandler;

namespace TelveTix
{
	public class frmCheckOptions : TsPanelForm
	{
		private TsButtonList mbrButtonList;

		public frmCheckOptions(TsForm ParentForm): base(ParentForm, "Vehicle Checks", TsPanel.enmBackoutOptions.EnableBackout)
		{
			mbrButtonList = new TsButtonList(Panel, 5);

			// Perform Checks is offered only when the category file for the configured check type
			// exists and has content.
			if (TsDefectCategories.getCategory(TsPersistentSettings.DefectCheckType.Value).FileExists() && TsDefectCategories.getCategory(TsPersistentSettings.DefectCheckType.Value).FileHasContent())
			{
				mbrButtonList.Add("Perform Checks", null, enmButtonColor.Blue, enmSymbol.Truck);
			}
			mbrButtonList.Add("View Last Checks", null, enmButtonColor.Blue, enmSymbol.List);

			mbrButtonList.ButtonClicked.AddEventHandler(new mbrButtonList_ButtonClicked(), this);
		}

		private class mbrButtonList_ButtonClicked : EventHandler
		{
			public override void EventFired(ref object Param1, ref object Param2)
			{
				object Param1Original = Param1;
				TsButton Button = (TsButton)Param2;
				frmCheckOptions frmOptions = (frmCheckOptions)ParentObject;



				// Dispatch compares legend strings, so renaming a button in the constructor
				// without changing these literals leaves its click doing nothing.
				if (Button.getLegend() == "Perform Checks")
				{
					new frmCheckStart(frmOptions, CheckTypes.Logon, TsPanel.enmBackoutOptions.EnableBackout, false, false,true,true,false).Show();
				}
				else if (Button.getLegend() == "View Last Checks")
				{					
					frmOptions.Hide();
					TsPleaseWaitForm.Show();
					// ExistingDefects starts as null and is filled through the ref argument before
					// the view is built behind the please-wait form.
					TsCommunications.DefectStruct[] ExistingDefects = null;
					string Message = "";
					TsCommunications.VehicleDefectCheck(TsPersistentSettings.Cab.Value, TsPersistentSettings.Trailer.Value, ref ExistingDefects, ref Message, false);
					frmChecksView NewForm = new frmChecksView(TsPanel.enmBackoutOptions.EnableBackout, frmOptions, ExistingDefects,
															  TsPersistentSettings.ChecksDriverName.Value, TsPersistentSettings.Cab.Value, TsPersistentSettings.Trailer.Value);
					TsPleaseWaitForm.Close();
					NewForm.Show();
				}

				Param1 = Param1Original;
				Param2 = Button;
			}
		}
	}
}
