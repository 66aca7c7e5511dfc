/*
 * Shows a modal list of option buttons and returns the chosen text. With only options, the result
 * is the value of the button pressed. With an existingResult it works in an annotated mode where
 * count: and userentry: options prompt for a number or text, and each answer is merged into the
 * result as a parenthesised (label : value) entry. Display creates a SelectForm and returns its
 * GetStringResult.
 */
namespace TelveTix
{
	using System.Collections.Generic;
	using System;
	using static TelveTix.TsDrawingEnums;
	using TsPlatform;
	
	public static class TsSelectDialog
	{
		public static string Display(TsForm ParentForm, string Message, string[] Options, enmButtonColor OptionColor, string Button1Legend="", enmButtonColor Button1Color=enmButtonColor.Gray, string Button2Legend="", enmButtonColor Button2Color =enmButtonColor.Gray, enmSymbol Button1Symbol=enmSymbol.None, enmSymbol Button2Symbol =enmSymbol.None, TsPanel.enmBackoutOptions backoutOption=TsPanel.enmBackoutOptions.EnableBackout, string existingResult="", bool recordFailedTranslate=true)
		{
			SelectForm SF = new SelectForm(ParentForm, Message, Options, OptionColor, Button1Legend, Button1Color, Button2Legend, Button2Color, Button1Symbol, Button2Symbol, backoutOption, existingResult, recordFailedTranslate);

		    return SF.GetStringResult();
		}

		private static bool IsCurrentResultEmpty(string currentResults)
		{
			// Blank text, or n/a, na or 0 in any letter case, counts as empty so the first entry
			// replaces it instead of being appended.
			if (String.IsNullOrWhiteSpace(currentResults) && String.IsNullOrWhiteSpace(currentResults.Trim())) {
				return true;
			}
			
			var checkCurrent = currentResults.ToLower();
			if (checkCurrent.Equals("n/a") || checkCurrent.Equals("0") || checkCurrent.Equals("na")) {
				return true;
			}
			
			return false;
		}
		
		public class SelectForm : TsPanelForm
		{
			private string mbrResult;
			private TsButtonList mbrButtonList;
			private List<string> typeList;
			
			public SelectForm(TsForm ParentForm, string Message, string[] Options, enmButtonColor OptionColor, string Button1Legend="", enmButtonColor Button1Color=enmButtonColor.Gray, string Button2Legend="", enmButtonColor Button2Color =enmButtonColor.Gray, enmSymbol Button1Symbol=enmSymbol.None, enmSymbol Button2Symbol =enmSymbol.None, TsPanel.enmBackoutOptions enableBackout=TsPanel.enmBackoutOptions.EnableBackout, string existingResult="", bool recordFailedTranslate=true) : base(ParentForm, Message, enableBackout)
			{
				mbrButtonList = new TsButtonList(Panel, 5);
				
				if (!String.IsNullOrWhiteSpace(existingResult)) {
					// Keeps the text after the first colon, or all of it when there is no colon,
					// since IndexOf returns -1 and the start becomes 0.
					int indexAfterResult = existingResult.IndexOf(":")+1;
					mbrResult = existingResult.Substring(indexAfterResult);
					
					typeList = new List<string>();
					bool defaultSet = false;
					for (int i=0; i<Options.Length;i++)
					{
						string Sel = Options[i];
						
						if (!String.IsNullOrEmpty(Sel) && !String.IsNullOrEmpty(Sel.Trim())) {
							// The button tag is the option's position, minus one once a default:
							// entry has been seen, and Option_Click uses it to index typeList.
							// Buttons whose label already appears in the result as "(label" start
							// grey.
							if (Sel.ToLower().Trim().StartsWith("count:") || Sel.ToLower().Trim().StartsWith("userentry:")) {
								string[] indSplit = Sel.Split(":", StringSplitOptions.None);
								typeList.Add(indSplit[0].ToLower());
								mbrButtonList.Add(indSplit[1], defaultSet ? (i-1) : i, mbrResult.Contains("(" + indSplit[1]) ? enmButtonColor.Gray : OptionColor, enmSymbol.None, true);
							} else if (!defaultSet && Sel.ToLower().Trim().StartsWith("default:")) {
								defaultSet = true;
							}
						}
					}
				} else {
					foreach (string Sel in Options)
					{
						if (!String.IsNullOrEmpty(Sel) && !String.IsNullOrEmpty(Sel.Trim())) {
							String flagResource = null;
							// Only a dialog whose message is exactly Language shows flag symbols
							// beside the options.
							if (Message == "Language") {
								flagResource = TsLanguages.getFlagResource(Sel);
							}
							mbrButtonList.Add(Sel, Sel, OptionColor, flagResource == null ? enmSymbol.None : TsDrawingEnums.getFlagFromResource(flagResource), recordFailedTranslate);
						}
					}
				}
				
				if (!string.IsNullOrEmpty(Button1Legend)) {
					mbrButtonList.Add(Button1Legend, Button1Legend, Button1Color, Button1Symbol, true);
				}
				
				if (!string.IsNullOrEmpty(Button2Legend)) {
					mbrButtonList.Add(Button2Legend, Button2Legend, Button2Color, Button2Symbol, true);
				}
				
				mbrButtonList.ButtonClicked.AddEventHandler(new Option_Click(), this);
			}
			
			public string GetStringResult()
			{
			    if (mbrResult == null) //Handle user clicking backout
			    {
			        mbrResult = "";
			    }

				// A dialog result of 5 returns Back; otherwise the current result is returned,
				// which is empty if nothing set it.
				if (ShowDialog() == 5)
				{
				    return "Back";
				}
				
			    return mbrResult;
			}
			
			private class Option_Click : TsPlatform.TsEvent.EventHandler
			{
				public override void EventFired(ref object Param1, ref object Param2)
				{
					
					string subResult = Param1.ToString();
					string enterdResult = "";
					SelectForm SF = (SelectForm)ParentObject;
					// typeList is only built in annotated mode; otherwise the clicked option's
					// value becomes the whole result.
					if (SF.typeList != null) {
						TsButton selectedBtn = (TsButton)Param2;
						int buttonType = int.Parse(selectedBtn.Tag.ToString());
						
						subResult = selectedBtn.getLegend();
						var typeOfButton = SF.typeList[buttonType];
						
						if (typeOfButton == "userentry")
						{
							var keyValue = TsKeyboardDialog.Display(SF, "", subResult, TsPlatform.TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, false, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None);
							if (!string.IsNullOrWhiteSpace(keyValue)) {
								enterdResult = "(" + subResult + " : " + keyValue + ")";
								selectedBtn.ButtonColor = enmButtonColor.Gray;
							}
						} else if (typeOfButton == "count")
						{
						    string count = TsKeyboardDialog.Display(SF, "0", "Count", TsPlatform.TsPersistentSetting.enmKeyBoardOption.NumericNoDecimal, false, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None);
						    // A blank or zero count adds nothing and leaves the button colour
						    // unchanged.
						    if (!string.IsNullOrWhiteSpace(count) && count.Trim() != "0"){
						        enterdResult = "(" + subResult + " : " + count + ")";
						        selectedBtn.ButtonColor = enmButtonColor.Gray;
						    }
						}
						
						if (!string.IsNullOrWhiteSpace(enterdResult)) {
							var currentResults = SF.mbrResult;
							
							if (TsSelectDialog.IsCurrentResultEmpty(currentResults)) {
								SF.mbrResult = enterdResult;
							} else if (currentResults.Contains("(" + subResult)) 
							{
								// Replaces the existing entry for this label up to its first
								// closing bracket, e.g. "(Bolts : 4) (Notes : hi)" with Bolts
								// counted as 6 becomes "(Bolts : 6) (Notes : hi)"; a label not yet
								// present is appended after a space.
								int startReplaceIndex = currentResults.IndexOf("(" + subResult);
								
								//find end index
								string resultFromreplaceIndex = currentResults.Substring(startReplaceIndex);
								int endIndex = resultFromreplaceIndex.IndexOf(")") + 1;
								string preExisting = resultFromreplaceIndex.Substring(0, endIndex);
								
								if (preExisting != enterdResult) {
									SF.mbrResult = SF.mbrResult.Replace(preExisting, enterdResult);
								}
								
							} else {
								SF.mbrResult = SF.mbrResult + " " + enterdResult;
							}
						}
					} else {
						enterdResult = subResult;
						
					    SF.mbrResult = enterdResult;
				    }
				    // Both modes set dialog result 3 after every click.
				    SF.mbrDialogResult = 3;
				}
			}
		}
	}
}
