/*
 * Panel form offering buttons added by AddButton; a click stores the clicked button, sets dialog
 * result 3 and closes the form, and GetSelectedButton then returns that button, or null if none
 * was clicked.
 */
namespace TelveTix
{
	using System;
	using static TelveTix.TsDrawingEnums;
	
	public class TsSelectionForm : TsPanelForm
	{
		private TsButtonList mbrOptionsList;
		private TsButton mbrSelectedButton;

		public TsSelectionForm(TsForm ParentForm, string FormName) : base(ParentForm, FormName, TsPanel.enmBackoutOptions.EnableBackout)
		{
			mbrOptionsList = new TsButtonList(Panel, 5);
			
			mbrOptionsList.ButtonClicked.AddEventHandler(new mbrOptionsList_ButtonClicked(), this);
		}

		class mbrOptionsList_ButtonClicked : TsPlatform.TsEvent.EventHandler
		{
			public override void EventFired(ref object Param1, ref object Param2)
			{
				TsSelectionForm theForm;
				
				theForm = (TsSelectionForm)ParentObject;
				theForm.mbrSelectedButton = (TsButton)Param2;
				theForm.mbrDialogResult = 3;
				theForm.Close();
			}
		}
		
		public void AddButton(string Legend, enmButtonColor Color)
		{
			// Buttons get a null value, so callers identify the choice by the returned button
			// itself.
			mbrOptionsList.Add(Legend, null, Color, enmSymbol.None, true);
		}

		public TsButton GetSelectedButton()
		{
			return mbrSelectedButton;
		}
	}
}
