/*
 * Payment and PIN-logon panel forms. frmPayment is a cash-tender screen. The user types a price,
 * then taps each coin or note button to enter how many of that denomination were handed over, and
 * the form recomputes the Paid, Change and Short labels. Each count lives only in its button's
 * legend text, such as "£20 x 3", so every recalculation finds the Paid total by parsing all
 * twelve legends again. updateValues runs after each count edit and whenever the price entry
 * changes. Accept and Cancel both end by closing the form, and Cancel only does so after a yes/no
 * confirmation.
 */
using System;
using System.Linq;
using System.Timers;

using Android;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Media;
using Android.Net;
using Android.Nfc;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;

using Java.Lang;


using ZXing;
using ZXing.Mobile;

using static TelveTix.TsDrawingEnums;
using static TelveTix.TsPersistentSettings;
using static TsPlatform.TsEvent;

using Debug = Android.Util.Log;
using Math = System.Math;
using View = Android.Views.View;
using static TelveTix.TsQuery;

namespace TelveTix
{
	/// <summary>
	/// Controls are built in field initialisers and arranged by the constructor. All twelve
	/// denomination buttons start with a count of 0 in their legends.
	/// </summary>
	public class frmPayment : TsPanelForm
	{
		/// <summary>
		/// Numeric price entry. Its ValueChanged event is the only event-driven route to
		/// updateValues, and it is wired at the end of the constructor.
		/// </summary>
		private TsEntryButton mbrPrice = new TsEntryButton("mbrPrice", "Price", "", TsPlatform.TsPersistentSetting.enmKeyBoardOption.Numeric, "", null, false, true);
		private double Price
		{
			get
			{
				
				return (this.mbrPrice.Value.Trim() != "") ? Convert.ToDouble(this.mbrPrice.Value.Replace("£", "")) : 0 ;
			}

		}

		/// <summary>
		/// Paid, Change and Short are display-only labels. updateValues overwrites their text and
		/// colour, and they start at "0".
		/// </summary>
		private TsNameValueLabel mbrPaid = new TsNameValueLabel("mbrPaid", "Paid", "0");

		private TsNameValueLabel mbrChange = new TsNameValueLabel("mbrChange", "Change", "0");

		private TsNameValueLabel mbrShort = new TsNameValueLabel("mbrShort", "Short", "0");

		private TsButton mbrAcceptButton = new TsButton("mbrAcceptButton", "Accept", true, TsDrawingEnums.enmButtonColor.Green, TsDrawingEnums.enmSymbol.None);
		private TsButton mbrCancelButton = new TsButton("mbrCancelButton", "Cancel", true, TsDrawingEnums.enmButtonColor.Red, TsDrawingEnums.enmSymbol.None);

		/// <summary>
		/// Each legend must keep the "&lt;denomination&gt; x &lt;count&gt;" shape, because
		/// extractAmount and the denomination click handler both parse it.
		/// </summary>
		private TsButton mbr50Pound = new TsButton("mbr50Pound", "£50 x 0", false, TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None);

		private TsButton mbr20Pound = new TsButton("mbr20Pound", "£20 x 0", false, TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None);

		private TsButton mbr10Pound = new TsButton("mbr10Pound", "£10 x 0", false, TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None);

		private TsButton mbr5Pound = new TsButton("mbr5Pound", "£5 x 0", false, TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None);

		private TsButton mbr2Pound = new TsButton("mbr2Pound", "£2 x 0", false, TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None);

		private TsButton mbr1Pound = new TsButton("mbr1Pound", "£1 x 0", false, TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None);

		private TsButton mbr50Pence = new TsButton("mbr50Pence", "50p x 0", false, TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None);

		private TsButton mbr20Pence = new TsButton("mbr20Pence", "20p x 0", false, TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None);

		private TsButton mbr10Pence = new TsButton("mbr10Pence", "10p x 0", false, TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None);

		private TsButton mbr5Pence =  new TsButton("mbr5Pence", "5p x 0", false, TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None);

		private TsButton mbr2Pence = new TsButton("mbr2Pence", "2p x 0", false, TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None);

		private TsButton mbr1Pence = new TsButton("mbr1Pence", "1p x 0", false, TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None);

		public frmPayment(TsForm parentForm) : base(parentForm, "Payment", TsPanel.enmBackoutOptions.DisableBackout, true) 
		{
			// The same ordered array is used for panel layout and for attaching the shared
			// denomination click handler.
			TsObject[] array = new TsObject[]
			{
				this.mbr50Pound,
				this.mbr20Pound,
				this.mbr10Pound,
				this.mbr5Pound,
				this.mbr2Pound,
				this.mbr1Pound,
				this.mbr50Pence,
				this.mbr20Pence,
				this.mbr10Pence,
				this.mbr5Pence,
				this.mbr2Pence,
				this.mbr1Pence
			};
			// The price entry and totals go into the panel ahead of the denomination buttons.
			// Cancel and Accept are added to the form itself rather than to the panel.
			this.Panel.AddObjects(new TsObject[]
			{
				this.mbrPrice,
				this.mbrPaid,
				this.mbrChange,
				this.mbrShort
			});
			this.Panel.AddObjects(array);
			this.AddObject(this.mbrCancelButton);
			this.AddObject(this.mbrAcceptButton);
			this.mbrCancelButton.Click.AddEventHandler(new frmPayment.mbrCancelButton_Click(), this);
			this.mbrAcceptButton.Click.AddEventHandler(new frmPayment.mbrAcceptButton_Click(), this);
			// Every denomination button gets the same handler type, and that handler works out
			// which denomination was tapped from the button's legend.
			TsObject[] array2 = array;
			for (int i = 0; i < array2.Length; i++)
			{
				((TsButton)array2[i]).Click.AddEventHandler(new frmPayment.mbrDenominationButton_Clicked(), this);
			}
			// Count edits do not raise this event. The denomination handler calls updateValues
			// directly.
			this.mbrPrice.ValueChanged.AddEventHandler(new frmPayment.mbrTotalsValues_Changed(), this);
		}

		/// <summary>
		/// Change is negative when the customer has underpaid, and Short is its exact negation.
		/// updateValues clamps both to zero for display.
		/// </summary>
		private double Change
		{
			get
			{
				return this.Paid - this.Price;
			}
		}

		private double Short
		{
			get
			{
				return this.Price - this.Paid;
			}
		}

		private double Paid
		{
			get
			{
				// Counts are multiplied by their value in pence and summed, and the total is
				// divided by 100 once. For example, one £10 and three £1 give (1000 + 300) / 100 =
				// 13.0.
				return ((double)frmPayment.extractAmount(this.mbr50Pound) * 5000.0 + (double)frmPayment.extractAmount(this.mbr20Pound) * 2000.0 + 
					(double)frmPayment.extractAmount(this.mbr10Pound) * 1000.0 + (double)frmPayment.extractAmount(this.mbr5Pound) * 500.0 + 
					(double)frmPayment.extractAmount(this.mbr2Pound) * 200.0 + (double)frmPayment.extractAmount(this.mbr1Pound) * 100.0 + 
					(double)frmPayment.extractAmount(this.mbr50Pence) * 50.0 + (double)frmPayment.extractAmount(this.mbr20Pence) * 20.0 + 
					(double)frmPayment.extractAmount(this.mbr10Pence) * 10.0 + (double)frmPayment.extractAmount(this.mbr5Pence) * 5.0 + 
					(double)frmPayment.extractAmount(this.mbr2Pence) * 2.0 + (double)frmPayment.extractAmount(this.mbr1Pence)) / 100.0;
			}
		}
		
		private void updateValues()
		{
			// Negative results are shown as £0, so at most one of Change and Short is above zero
			// on screen. G15 drops trailing zeros: with a price of 12.5 and Paid of 13, Change
			// reads "£0.5" and Short reads "£0".
			this.mbrChange.Value = "£" + Math.Max(0.0, this.Change).ToString("G15");
			this.mbrShort.Value = "£" + Math.Max(0.0, this.Short).ToString("G15");
			this.mbrPaid.Value = "£" + Math.Max(0.0, this.Paid).ToString("G15");
			// Short turns red only while money is still owed, and Change turns green only when it
			// is positive. An exact payment leaves both gray.
			if (this.Short > 0.0)
			{
				this.mbrShort.Color = TsDrawingEnums.enmButtonColor.Red;
			}
			else
			{
				this.mbrShort.Color = TsDrawingEnums.enmButtonColor.Gray;
			}
			if (this.Change > 0.0)
			{
				this.mbrChange.Color = TsDrawingEnums.enmButtonColor.Green;
				return;
			}
			this.mbrChange.Color = TsDrawingEnums.enmButtonColor.Gray;
		}

		private static int extractAmount(TsButton btn)
		{
			// Splits the legend on 'x' and parses the second piece. "£20 x 3" splits into "£20 "
			// and " 3", giving 3. None of the denomination labels used here contains an 'x', so
			// index 1 is the count.
			return Convert.ToInt32(btn.getLegend(false).Split(new char[]
			{
				'x'
			})[1].Trim());
		}

		public class mbrCancelButton_Click : TsPlatform.TsEvent.EventHandler
		{
			public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
			{
				frmPayment frmPayment = (frmPayment)this.ParentObject;
				// The form stays open unchanged when the user answers no.
				if (TsMessageDialog.DisplayYesNo(frmPayment, "Are you sure you want to cancel this payment ?", true))
				{
					frmPayment.Close();
				}
			}
		}

		public class mbrAcceptButton_Click : TsPlatform.TsEvent.EventHandler
		{
			public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
			{
				// Closes straight away. Unlike Cancel it asks no question, and it does not compare
				// Paid with Price.
				frmPayment frmPayment = (frmPayment)this.ParentObject;
				frmPayment.Close();
			}
		}

		private class mbrTotalsValues_Changed : TsPlatform.TsEvent.EventHandler
		{
			public override void EventFired(ref object Param1)
			{
				frmPayment frmPayment = (frmPayment)this.ParentObject;
				frmPayment.updateValues();
			}
		}

		private class mbrDenominationButton_Clicked : TsPlatform.TsEvent.EventHandler
		{
			public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
			{
				// Param1 carries the clicked button. Its legend is read once, before any branch
				// rewrites it.
				TsButton tsButton = (TsButton)Param1;
				frmPayment frmPayment = (frmPayment)this.ParentObject;
				string text = tsButton.getLegend(false);
				// Each prefix includes the trailing " x", so "£5 x" does not match "£50 x 2" and
				// "£2 x" does not match "£20 x 1". That way exactly one branch matches each
				// button.
				if (text.StartsWith("£50 x"))
				{
					// The keyboard dialog opens with the current count in NumericNoDecimal mode.
					// Its result goes through Convert.ToInt32 and is written back into the legend,
					// which is the only place the count is stored.
					int num = Convert.ToInt32(TsKeyboardDialog.Display(null, frmPayment.extractAmount(tsButton).ToString(), "£50 Notes", TsPlatform.TsPersistentSetting.enmKeyBoardOption.NumericNoDecimal, false, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, false, true));
					tsButton.setLegend("£50 x " + num.ToString());
					
				}
				if (text.StartsWith("£20 x"))
				{
					int num2 = Convert.ToInt32(TsKeyboardDialog.Display(null, frmPayment.extractAmount(tsButton).ToString(), "£20 Notes", TsPlatform.TsPersistentSetting.enmKeyBoardOption.NumericNoDecimal, false, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, false, true));
					tsButton.setLegend("£20 x " + num2.ToString());
					
				}
				if (text.StartsWith("£10 x"))
				{
					int num3 = Convert.ToInt32(TsKeyboardDialog.Display(null, frmPayment.extractAmount(tsButton).ToString(), "£10 Notes", TsPlatform.TsPersistentSetting.enmKeyBoardOption.NumericNoDecimal, false, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, false, true));
					tsButton.setLegend("£10 x " + num3.ToString());
					
				}
				if (text.StartsWith("£5 x"))
				{
					int num4 = Convert.ToInt32(TsKeyboardDialog.Display(null, frmPayment.extractAmount(tsButton).ToString(), "£5 Notes", TsPlatform.TsPersistentSetting.enmKeyBoardOption.NumericNoDecimal, false, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, false, true));
					tsButton.setLegend("£5 x " + num4.ToString());
					
				}
				if (text.StartsWith("£2 x"))
				{
					int num5 = Convert.ToInt32(TsKeyboardDialog.Display(null, frmPayment.extractAmount(tsButton).ToString(), "£2 Coin", TsPlatform.TsPersistentSetting.enmKeyBoardOption.NumericNoDecimal, false, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, false, true));
					tsButton.setLegend("£2 x " + num5.ToString());
					
				}
				if (text.StartsWith("£1 x"))
				{
					int num6 = Convert.ToInt32(TsKeyboardDialog.Display(null, frmPayment.extractAmount(tsButton).ToString(), "£1 Coin", TsPlatform.TsPersistentSetting.enmKeyBoardOption.NumericNoDecimal, false, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, false, true));
					tsButton.setLegend("£1 x " + num6.ToString());
					
				}
				if (text.StartsWith("50p x"))
				{
					int num7 = Convert.ToInt32(TsKeyboardDialog.Display(null, frmPayment.extractAmount(tsButton).ToString(), "50p Coin", TsPlatform.TsPersistentSetting.enmKeyBoardOption.NumericNoDecimal, false, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, false, true));
					tsButton.setLegend("50p x " + num7.ToString());
					
				}
				if (text.StartsWith("20p x"))
				{
					int num8 = Convert.ToInt32(TsKeyboardDialog.Display(null, frmPayment.extractAmount(tsButton).ToString(), "20p Coin", TsPlatform.TsPersistentSetting.enmKeyBoardOption.NumericNoDecimal, false, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, false, true));
					tsButton.setLegend("20p x " + num8.ToString());
					
				}
				if (text.StartsWith("10p x"))
				{
					int num9 = Convert.ToInt32(TsKeyboardDialog.Display(null, frmPayment.extractAmount(tsButton).ToString(), "10p Coin", TsPlatform.TsPersistentSetting.enmKeyBoardOption.NumericNoDecimal, false, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, false, true));
					tsButton.setLegend("10p x " + num9.ToString());
					
				}
				if (text.StartsWith("5p x"))
				{
					int num10 = Convert.ToInt32(TsKeyboardDialog.Display(null, frmPayment.extractAmount(tsButton).ToString(), "5p Coin", TsPlatform.TsPersistentSetting.enmKeyBoardOption.NumericNoDecimal, false, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, false, true));
					tsButton.setLegend("5p x " + num10.ToString());
					
				}
				if (text.StartsWith("2p x"))
				{
					int num11 = Convert.ToInt32(TsKeyboardDialog.Display(null, frmPayment.extractAmount(tsButton).ToString(), "2p Coin", TsPlatform.TsPersistentSetting.enmKeyBoardOption.NumericNoDecimal, false, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, false, true));
					tsButton.setLegend("2p x " + num11.ToString());
					
				}
				if (text.StartsWith("1p x"))
				{
					int num12 = Convert.ToInt32(TsKeyboardDialog.Display(null, frmPayment.extractAmount(tsButton).ToString(), "1p Coin", TsPlatform.TsPersistentSetting.enmKeyBoardOption.NumericNoDecimal, false, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, false, true));
					tsButton.setLegend("1p x " + num12.ToString());
					
				}
				// Totals are refreshed from the new legends, and then the form is shown again with
				// Show(false).
				frmPayment.updateValues();
				frmPayment.Show(false);
			}
		}

	}

	/// <summary>
	/// A panel form titled "Pin Logon" with no controls of its own. Unlike frmPayment, it enables
	/// backout.
	/// </summary>
	public class frmPinLogn : TsPanelForm
	{
		public frmPinLogn(TsForm parentForm) : base(parentForm, "Pin Logon", TsPanel.enmBackoutOptions.EnableBackout, true)
		{

		}

	}
}
