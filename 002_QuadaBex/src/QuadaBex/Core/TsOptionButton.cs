/*
 * A compact panel control that switches between a single main button and a set of option buttons
 * with a back button. Clicking the main button hides it and reveals the options, plus the back
 * button; the second option appears only when ShowOption2 is true. The back button restores the
 * main-only view. The persistent-setting constructor builds a Disable/Enable pair. Choosing one
 * recolours and relabels the main button, stores the value in the setting and raises ValueChanged
 * with it. It then returns to the main view by firing the back button's own click event.
 */
using System;
using System.Linq;

using Android;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Common;
using Android.Gms.Common.Apis;
using Android.Gms.Location;
using Android.Graphics;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;

using Java.Lang;
using Java.Lang.Reflect;
using Java.Net;

using Math = System.Math;
using Object = Java.Lang.Object;
using String = System.String;
using Uri = Android.Net.Uri;

namespace TelveTix
{
	public class TsOptionButton : TsPanel
	{
		/// <summary>
		/// Set only by the persistent-setting constructor, so it stays null when the control is
		/// built with the button-supplying constructor.
		/// </summary>
		public TsPlatform.TsPersistentSetting persistantSetting;
		public TsLabel ButtonLabel { get; private set; }
		public TsButton MainButton { get; private set; }
		public TsButton Option1Button { get; private set; }
		public TsButton Option2Button { get; private set; }
		public TsButton BackButton { get; private set; }
		public bool ShowOption2 { get; set; } = true;
		/// <summary>
		/// Created for one parameter, which matches the single-argument Fire call that passes the
		/// chosen option value.
		/// </summary>
		public TsPlatform.TsEvent ValueChanged = new TsPlatform.TsEvent(1);
		/// <summary>
		/// The caller supplies all three buttons. This constructor attaches handlers only to the
		/// main and back buttons, hides both options and the back button, and points the options'
		/// ParentOptionButton at this control.
		/// </summary>
		public TsOptionButton(string ObjectName, TsButton mainButton, TsButton optionButton1, TsButton optionButton2) : base(ObjectName, 1, 2, 3, 4, 5, TsPanel.enmScrollOptions.NotScrollable, TsPanel.enmBackoutOptions.DisableBackout, null)
		{
			this.ValueChanged.setParentRecord(this);
			this.MainButton = mainButton;
			this.Option1Button = optionButton1;
			this.Option2Button = optionButton2;
			this.BackButton = new TsButton("mbrSmallBackButton", "", false, TsDrawingEnums.enmButtonColor.Gray, TsDrawingEnums.enmSymbol.BackIcon);
			TsButton option1Button = this.Option1Button;
			TsButton option2Button = this.Option2Button;
			TsButton backButton = this.BackButton;
			this.Option1Button.Visible = false;
			// One shared false value hides both the second option and the back button.
			bool visible = false;
			this.Option2Button.Visible = visible;
			backButton.Visible = visible;
			option1Button.ParentOptionButton = this;
			option2Button.ParentOptionButton = this;
			this.MainButton.Click.AddEventHandler(new TsOptionButton.mbrMainButton_Click(), this);
			this.BackButton.Click.AddEventHandler(new TsOptionButton.mbrBackButton_Click(), this);
		}

		public TsOptionButton(string ObjectName, TsPlatform.TsPersistentSetting ps) : base(ObjectName, 1, 2, 3, 4, 5, TsPanel.enmScrollOptions.NotScrollable, TsPanel.enmBackoutOptions.DisableBackout, null)
		{
			this.ValueChanged.setParentRecord(this);
			this.persistantSetting = ps;
			string value = this.persistantSetting.Value;
			TsDrawingEnums.enmButtonColor color = TsDrawingEnums.enmButtonColor.Blue;
			// The initial colour comes from the setting's text. A value containing "Enable" is
			// green, one containing "Disable" is red, and anything else is blue. "Enable" is
			// tested first, so a value holding both words is green.
			if (value.Contains("Enable"))
			{
				color = TsDrawingEnums.enmButtonColor.Green;
			}
			else if (value.Contains("Disable"))
			{
				color = TsDrawingEnums.enmButtonColor.Red;
			}
			this.MainButton = new TsButton("x", value, true, color, TsDrawingEnums.enmSymbol.None);
			this.Option1Button = new TsButton("x", "Disable", true, TsDrawingEnums.enmButtonColor.Red, TsDrawingEnums.enmSymbol.None);
			this.Option2Button = new TsButton("x", "Enable", true, TsDrawingEnums.enmButtonColor.Green, TsDrawingEnums.enmSymbol.None);
			this.BackButton = new TsButton("mbrSmallBackButton", "", false, TsDrawingEnums.enmButtonColor.Gray, TsDrawingEnums.enmSymbol.BackIcon);
			TsButton option1Button = this.Option1Button;
			TsButton option2Button = this.Option2Button;
			TsButton backButton = this.BackButton;
			this.Option1Button.Visible = false;
			bool visible = false;
			this.Option2Button.Visible = visible;
			backButton.Visible = visible;
			option1Button.ParentOptionButton = this;
			option2Button.ParentOptionButton = this;
			this.MainButton.Click.AddEventHandler(new TsOptionButton.mbrMainButton_Click(), this);
			// The red "Disable" button stores OptionsArray()[1] and the green "Enable" button
			// stores OptionsArray()[0]. Both values are read once, here, so the options array must
			// hold at least two entries when the control is built.
			this.Option1Button.Click.AddEventHandler(new TsOptionButton.mbrOptionButton_Click(this.persistantSetting.OptionsArray()[1]), this);
			this.Option2Button.Click.AddEventHandler(new TsOptionButton.mbrOptionButton_Click(this.persistantSetting.OptionsArray()[0]), this);
			this.BackButton.Click.AddEventHandler(new TsOptionButton.mbrBackButton_Click(), this);
		}
		/// <summary>
		/// Fires the back button's click with null parameters, which its handler ignores. The
		/// result is the same main-only view as tapping Back.
		/// </summary>
		public void showMainButton()
		{
			object obj = null;
			this.BackButton.Click.Fire(ref obj, ref obj, ref obj);
		}

		public override string DebugData()
		{
			return "EB: TODO OPTIONS";
		}

		private class mbrMainButton_Click : TsPlatform.TsEvent.EventHandler
		{
			public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
			{
				TsOptionButton tsOptionButton = (TsOptionButton)this.ParentObject;
				tsOptionButton.Visible = false;
				tsOptionButton.MainButton.Visible = false;
				tsOptionButton.Option1Button.Visible = true;
				// ShowOption2 is read on every click, so changing it takes effect the next time
				// the options are opened.
				tsOptionButton.Option2Button.Visible = tsOptionButton.ShowOption2;
				tsOptionButton.BackButton.Visible = true;
				tsOptionButton.Visible = true;
			}
		}

		private class mbrOptionButton_Click : TsPlatform.TsEvent.EventHandler
		{
			private string persistantSettingValue;
			public mbrOptionButton_Click(string psValue)
			{
				this.persistantSettingValue = psValue;
			}

			public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
			{
				TsOptionButton parentOptionButton = (TsOptionButton)this.ParentObject;
				parentOptionButton.Visible = false;
				// Uses the same colour rule as the constructor. A value containing neither word
				// leaves the main button's current colour in place.
				if(this.persistantSettingValue.Contains("Enable")) 
				{
					parentOptionButton.MainButton.ButtonColor = TsDrawingEnums.enmButtonColor.Green;
				}
				else if (this.persistantSettingValue.Contains("Disable"))
				{
					parentOptionButton.MainButton.ButtonColor = TsDrawingEnums.enmButtonColor.Red;
				}
				parentOptionButton.MainButton.setLegend(this.persistantSettingValue);

				// The setting is written before ValueChanged fires, so listeners that read the
				// setting see the new value.
				parentOptionButton.persistantSetting.Value = this.persistantSettingValue;
				object @object = this.persistantSettingValue;
				parentOptionButton.ValueChanged.Fire(ref @object);
				// Restores the main-only view, which also makes the control visible again after it
				// was hidden above.
				parentOptionButton.showMainButton();

			}
		}

		private class mbrBackButton_Click : TsPlatform.TsEvent.EventHandler
		{
			public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
			{
				TsOptionButton parentOptionButton = (TsOptionButton)this.ParentObject;
				parentOptionButton.Visible = false;
				parentOptionButton.MainButton.Visible = true;
				parentOptionButton.Option1Button.Visible = false;
				parentOptionButton.Option2Button.Visible = false;
				parentOptionButton.BackButton.Visible = false;
				parentOptionButton.Visible = true;
			}
		}

	}
}
