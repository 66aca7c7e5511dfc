using System;
using System.Collections.Generic;
using static TelveTix.TsDrawingEnums;
using TsPlatform;

namespace TelveTix
{

	public class TsButton : TsObject
	{
		/// <summary>Store user defined data in button </summary>
		private object mbrTag;
		private TsDrawingEnums.enmButtonColor mbrColor;
		/// <summary>
		/// Static and shared by every button, so a press on any button is debounced against the
		/// last accepted press on any other.
		/// </summary>
		private static long mbrClickTimestamp = 0;
		/// <summary>
		/// Ring of the last 8 press tick counts; the index wraps from 7 back to 0.
		/// </summary>
		private static long[] mbrLastTimestamps = new long[8];
		private static int mbrLastTimestampsIndex = 0;
		private static int mbrDebouncePeriodMs = 200;
		private static int mbrLongDebouncePeriodMs = 3000;
		private string mbrLegend;
		private TsDrawingEnums.enmSymbol mbrSymbol;
		private TsButtonPressInterlock mbrButtonPressInterlock;

		public TsOptionButton ParentOptionButton { get; set; }

		public object Tag
		{
			get { return mbrTag; }
			set { mbrTag = value; }
		}

		/// <summary>Store user defined data in button </summary>
		public TsButton setTag(object tag)
		{
			Tag = tag;
			return this;
		}

		/// <summary>Property to determine button color</summary>
		public TsDrawingEnums.enmButtonColor ButtonColor
		{
			get { return mbrColor; }
			set
			{
				mbrColor = value;
				object thisTemp = this;
				ColourChanged.Fire(ref thisTemp);

			}
		}

		/// <summary>Property to determine button symbol</summary>
		public TsDrawingEnums.enmSymbol Symbol
		{
			get { return mbrSymbol; }
			set { mbrSymbol = value; }
		}

		/// <summary>Returns the legend of the button, optionally translated</summary>
		public string getLegend(bool translatedLegend = false)
		{
			if (translatedLegend)
			{
				return TsTranslation.translate(mbrLegend, mbrRecordFailedTranslation);
			}

			return mbrLegend;
		}

		/// <summary>Assigns a new legend to the button</summary>
		public void setLegend(string value)
		{
			mbrLegend = value;
			object thisTemp = this;
			LegendChanged.Fire(ref thisTemp);
		}

		public TsEvent ColourChanged = new TsEvent(1);
		public TsEvent LegendChanged = new TsEvent(1);

		public TsButton(string Name, string Legend, bool recordFailedTranslate, TsDrawingEnums.enmButtonColor theColor, TsDrawingEnums.enmSymbol Symbol = TsDrawingEnums.enmSymbol.None) : base(Name)
		{
			mbrRecordFailedTranslation = recordFailedTranslate;
			mbrLeft = 1;
			mbrTop = 2;
			mbrWidth = 3;
			mbrHeight = 4;
			mbrColor = theColor;
			mbrLegend = Legend;
			mbrSymbol = Symbol;
		}

		public TsButton(string Name, int Left, int Top, int Width, int Height, TsDrawingEnums.enmButtonColor theColor, string Legend, TsDrawingEnums.enmSymbol Symbol = TsDrawingEnums.enmSymbol.None, bool recordFailedTranslate = true) : base(Name)
		{
			mbrRecordFailedTranslation = recordFailedTranslate;
			mbrLeft = Left;
			mbrTop = Top;
			mbrWidth = Width;
			mbrHeight = Height;
			mbrColor = theColor;
			mbrLegend = Legend;
			mbrSymbol = Symbol;
		}

		public override void HandleMouseDown()
		{
			try
			{
				// The interlock is created on the first press with the legend at that moment;
				// later setLegend calls do not update it.
				if (mbrButtonPressInterlock == null)
				{
					mbrButtonPressInterlock = new TsButtonPressInterlock();
					mbrButtonPressInterlock.ButtonLegend = mbrLegend;
				}

				// Hidden buttons ignore presses, but only after the interlock has been created.
				if (!mbrVisible)
				{
					return;
				}

				long CurrentTickCount = new PlatformEnvironment().TickCount();

				// An interlock still held more than 3000 ms after the last accepted press is
				// force-released, logged and reported before this press is tried.
				if (mbrButtonPressInterlock.CurrentlyInProgress() && (CurrentTickCount - mbrClickTimestamp) > mbrLongDebouncePeriodMs) //These are 3 second delay (3000 ms)
				{
					mbrButtonPressInterlock.EndInProgress();
					TsLogger.LogGeneralLog("TsButtonPressInterlock needed to be manual released");
					TsCommunications.QueueDiagnosticEmail(new Exception("TsButtonPressInterlock needed to be manual released"), "");
				}

				// When SetInProgress returns false, the press is dropped without logging, sound or
				// Click.
				if (mbrButtonPressInterlock.SetInProgress())
				{
					mbrLastTimestamps[mbrLastTimestampsIndex] = CurrentTickCount;

					if (mbrLastTimestampsIndex == 7)
					{
						mbrLastTimestampsIndex = 0;
					}
					else
					{
						++mbrLastTimestampsIndex;
					}

					// Handles a tick count that is behind the stored stamp, such as after a
					// counter reset. With now=100 and stamp=5000, 100-5000+200 is below 0, so the
					// stamp becomes -101 and the check below sees 201 ms.
					if (CurrentTickCount - mbrClickTimestamp + mbrDebouncePeriodMs < 0)
					{
						mbrClickTimestamp = CurrentTickCount - (mbrDebouncePeriodMs + 1);
					}

					// A press within 200 ms of the last accepted press is swallowed. The interlock
					// is still released below.
					if (CurrentTickCount - mbrClickTimestamp >= mbrDebouncePeriodMs)
					{
						mbrClickTimestamp = CurrentTickCount;


						// With clicks enabled, the sound is skipped only for the "Disable" half of
						// an "Enable Clicks" option pair. Otherwise it plays only for the "Enable"
						// half of a "Disable Clicks" pair.
						if (TsPersistentSettings.SoundSetting.Value == "Enable Clicks")
						{
							//only plays click if the parent options button isn't enable clicks and the button itself isn't disabled
							if (ParentOptionButton == null || ParentOptionButton.MainButton.getLegend() != "Enable Clicks" || getLegend() != "Disable")
							{
								TsPlaySound.PlayClick();
							}
						}

						else if (ParentOptionButton != null && ParentOptionButton.MainButton.getLegend() == "Disable Clicks" && getLegend() == "Enable")
						{
							TsPlaySound.PlayClick();
						}

						TsLogger.LogButtonPress(this);

						RaiseClickEvent(this);
					}

					// This sits outside the debounce branch, so it runs for swallowed presses too.
					// An exception above skips it, leaving the 3000 ms check to release the
					// interlock.
					mbrButtonPressInterlock.EndInProgress();
				}

			}
			catch (Exception ex)
			{
				TsQuadaBex.ReportError(ex);
			}
		}

		// ------------------------------------------------------------------------

		public override string DebugData()
		{
			//means its visible or exists
			if (Visible)
			{
				return "B:" + mbrLegend;
			}
			else
			{
				return null;
			}
		}

		public override string DescriptiveData()
		{
			if (mbrVisible)
			{
				string str = getButtonImageName();
				// The symbol variant of the wide blue key is reported under the plain key image
				// name.
				if (str == "WideBlueKeySymbol.bmp")
				{
					str = "WideBlueKey.bmp";
				}

				return "B:" + mbrLegend + ";" + mbrLeft + ";" + mbrTop + ";" + mbrWidth + ";" + mbrHeight + ";" + str;
			}
			else
			{
				return "";
			}
		}

		/// <summary>
		/// Black buttons map only to a symbol image and give "" with no symbol. Other colours build
		/// size prefix + colour + symbol + ".bmp". The prefix needs an exact height/width match,
		/// and an unmatched size gives no prefix.
		/// </summary>
		private string getButtonImageName()
		{
			string strName = "";
			if (mbrColor == TsDrawingEnums.enmButtonColor.Black)
			{
				//and its symbol is set
				if (mbrSymbol != 0)
				{
					strName = "Symbol" + mbrSymbol + ".bmp";
				}
			}
			else
			{
				if (mbrHeight == 40 && mbrWidth == 220)
				{
					strName = "Wide";
				}

				if (mbrHeight == 40 && mbrWidth == 105)
				{
					strName = "Normal";
				}

				if (mbrHeight == 35 && mbrWidth == 94)
				{
					strName = "Normal";
				}

				if (mbrHeight == 35 && mbrWidth == 46)
				{
					strName = "Key";
				}

				if (mbrHeight == 43 && mbrWidth == 68)
				{
					strName = "LargeKey";
				}

				if (mbrHeight == 105 && mbrWidth == 40)
				{
					strName = "LandscapeNormal";
				}

				if (mbrHeight == 145 && mbrWidth == 40)
				{
					strName = "LandscapeLarge";
				}

				strName += mbrColor;
				if (mbrSymbol != 0)
				{
					strName += mbrSymbol;
				}

				strName += ".bmp";
			}

			return strName;
		}

		public bool hasCustomJobIcon()
		{
			return this.mbrSymbol == enmSymbol.CustomJobIcon;
		}

		public string getCustomIconName()
		{
			// Tag must hold a JobDataStructure. Any other tag makes job null, and the next line
			// throws.
			TsJobData.JobDataStructure job = this.mbrTag as TsJobData.JobDataStructure;

			//if job custom icon isn't empty - its returned
			if (!String.IsNullOrWhiteSpace(job.customJobIcon))
				return job.customJobIcon ?? "";
			//if not, give me an empty string
			else
				return "";
		}
		public string getCustomIconPath()
		{
			string sCustomIconPath = "";
			// Looks for Icons/<custom icon name>.png. Returns "" when the directory or the file is
			// absent.
			PlatformDirectory CustomIconDirectory = new PlatformDirectory("Icons", TsDirectory.DirectoryFlag.NONE, false);

			if (CustomIconDirectory.Exists())
			{
				//file name is from the button object
				PlatformFile CustomJobIconFile = new PlatformFile(CustomIconDirectory.FullName + "/" + this.getCustomIconName() + ".png", false);
				if (CustomJobIconFile.Exists())
				{
					//if it exists, you get the full path
					sCustomIconPath = CustomJobIconFile.GetFullPathName();
				}
			}

			return sCustomIconPath;
		}

		public override void Dispose()
		{
			// Handlers are cleared so subscribers are not kept reachable through the disposed
			// button.
			ColourChanged.ClearEventHandlers();
			LegendChanged.ClearEventHandlers();
			base.Dispose();
		}
	}

	public class TsButtonList : IEnumerable<TsObject>
	{
		public TsEvent ButtonClicked = new TsEvent(2);


		/// <summary>Array of buttons in this list</summary>
		private PlatformArrayList<TsObject> mbrButtons;
		private TsPanel mbrParentPanel;
		private int mbrTopIndent;


		/// <summary>constructs a list in a given panel at a given top inset</summary>
		public TsButtonList(TsPanel ParentPanel, int TopIndent = 5)
		{
			mbrButtons = new PlatformArrayList<TsObject>();
			mbrParentPanel = ParentPanel;
			mbrTopIndent = TopIndent;
		}

		/// <summary>Adds a new button to the list</summary>
		public void Add(string Legend, object theTag, TsDrawingEnums.enmButtonColor Color, TsDrawingEnums.enmSymbol Symbol = TsDrawingEnums.enmSymbol.None, bool recordFailedTranslate = true)
		{
			//how many buttons are currently in the list
			int count = mbrButtons.Count();

			// Buttons stack at 220x40 with a 50 px pitch, leaving 10 px gaps. With indent 5, the
			// third button (count 2) gets top 105. The initializer runs after the constructor, so
			// recordFailedTranslate overrides the constructor default.
			TsButton button = new TsButton("OptionButton", 0, (50 * count) + mbrTopIndent, 220, 40, Color, Legend, Symbol) { mbrRecordFailedTranslation = recordFailedTranslate, Tag = theTag };
			mbrParentPanel.AddObject(button);
			mbrButtons.Add(button);

			button.Click.AddEventHandler(new Button_Click(), this);
		}

		/// <summary>Add Option button</summary>
		public void add(TsOptionButton optionsButton, object tag)
		{
			// Both halves carry the same tag, so ButtonClicked reports it whichever half is
			// pressed. MainButton is not subscribed.
			optionsButton.Option1Button.Tag = tag;
			optionsButton.Option2Button.Tag = tag;

			mbrParentPanel.AddObject(optionsButton);
			mbrButtons.Add(optionsButton);

			optionsButton.Option1Button.Click.AddEventHandler(new Button_Click(), this);
			optionsButton.Option2Button.Click.AddEventHandler(new Button_Click(), this);
		}

		/// <summary>Buttons in the list</summary>
		public int ButtonCount()
		{
			return mbrButtons.Count();
		}

		/// <summary>Colors of buttons</summary>
		public TsDrawingEnums.enmButtonColor ButtonColor(int Index)
		{
			return GetButton(Index).ButtonColor;
		}

		/// <summary>Gets the button at the specified index.</summary>
		public TsButton GetButton(int Index)
		{
			// The type check is exact: anything not exactly TsButton is cast to TsOptionButton,
			// and its MainButton is returned.
			object tsObject = mbrButtons[Index];

			// check if this is a button or an option button
			return tsObject.GetType() == typeof(TsButton) ? (TsButton) tsObject : ((TsOptionButton) tsObject).MainButton;
		}

		/// <summary>Colors of buttons</summary>
		public void SetButtonColor(int Index, TsDrawingEnums.enmButtonColor Value)
		{
			GetButton(Index).ButtonColor = Value;
		}

		/// <summary>Symbols of buttons</summary>
		public TsDrawingEnums.enmSymbol ButtonSymbol(int Index)
		{
			// Unlike GetButton, this casts directly, so Index must refer to a plain TsButton
			// entry.
			return ((TsButton)mbrButtons[Index]).Symbol;
		}

		/// <summary>Symbols of buttons</summary>
		public void SetButtonSymbol(int Index, TsDrawingEnums.enmSymbol value)
		{
			((TsButton)mbrButtons[Index]).Symbol = value;
		}


		/// <summary>Tags associated with buttons</summary>
		public object ButtonTag(int Index)
		{
			// Index must refer to a plain TsButton entry, as the cast is direct.
			return ((TsButton)mbrButtons[Index]).Tag;
		}

		/// <summary>Tags associated with buttons</summary>
		public void set_ButtonTag(int Index, object value)
		{
			((TsButton)mbrButtons[Index]).Tag = value;
		}

		/// <summary>Removes all buttons from the list and the form</summary>
		public void Clear()
		{
			// The panel is cleared before the buttons are disposed. The list is emptied last.
			mbrParentPanel.Clear();

			foreach (TsObject Button in mbrButtons)
			{
				Button.Dispose();
			}

			mbrButtons.Clear();
		}

		#region consumer-facing methods for TsButtonList

		/// <summary>
		/// Returns an enumerator that iterates through the <see cref="TsObject"/> collection.
		/// </summary>
		///
		/// <returns>
		/// A <see cref="System.Collections.Generic.IEnumerator&lt;TsObject&gt;"></see> that can be used to iterate
		/// through the collection.
		/// </returns>
		public IEnumerator<TsObject> GetEnumerator()
		{
			return mbrButtons.GetEnumerator();
		}

		/// <summary>
		/// Returns an enumerator that iterates through the <see cref="TsObject"/> collection.
		/// </summary>
		///
		/// <returns>
		/// A <see cref="System.Collections.IEnumerator"></see> that can be used to iterate
		/// through the collection.
		/// </returns>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return mbrButtons.GetEnumerator();
		}

		#endregion

		private class Button_Click : TsEvent.EventHandler
		{
			public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
			{
				object tsButton = Param1;
				TsButtonList parentObject = (TsButtonList)ParentObject;
				object tag = ((TsButton)tsButton).Tag;

				// Event for button clicks
				parentObject.ButtonClicked.Fire(ref tag, ref tsButton);
			}
		}
	}
	// ----------------------------------------------------------------------------


}
