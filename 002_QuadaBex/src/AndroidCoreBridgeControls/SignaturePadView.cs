using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Util;
using Android.Graphics;

using com.QuadaBex.Utils;
using com.QuadaBex.Activities;

using TsPlatform;
using TelveTix;

namespace com.QuadaBex.BridgeControls
{

	/// <summary>
	/// Draws finger strokes into an offscreen bitmap and records each stroke segment as four
	/// pipe-separated integers in the 218x106 core coordinate space.
	/// </summary>
	public class SignaturePadView : View
	{
		private Paint mbrPaint = null;                                  // Default paint settings which determine how the signature is drawn to the bitmap
		private Paint mbrBitmapPaint = null;                            // Paint for the internal bitmap (used to show the contents of the internal bitmap)
		private Paint mbrBorderPaint = null;                            // Paint settings for showing a rectangular border around the canvas
		private Bitmap mbrBitmap = null;                                // Internal bitmap representation of the display
		private Canvas mbrCanvas = null;                                // The canvas we draw into
		private Path mbrPath = null;                                    // The current path that we draw into
		private float mbrX = 0;                                         // Holds the finger's current X coordinate
		private float mbrY = 0;                                         // Holds the finger's current Y coordinate
		private const int mbrCoreWidth = 218;                           // Core width
		private const int mbrCoreHeight = 106;                          // Core height
		private TsSignatureBox mbrCoreSignatureBox = null;              // The core object that holds our signature
		private string mbrSignatureString = null;
		protected static readonly Point STROKE_END = new Point(0xFF, 0x00);
		protected static readonly Point CHAR_END = new Point(0xFF, 0xFF);
		private const float TOUCH_TOLERANCE = 4;
		private static int mbrScreenWidth = 0;
		private static int mbrScreenHeight = 0;

		public TsEvent OnFingerUp = new TsEvent(1);


		public SignaturePadView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			// Check for resizing and styling of this view
			ViewTreeObserver.AddOnGlobalLayoutListener(new LayoutListener(this));
		}


		private class LayoutListener : Java.Lang.Object, ViewTreeObserver.IOnGlobalLayoutListener
		{
			private SignaturePadView signaturePad = null;
			public LayoutListener(SignaturePadView view)
			{
				signaturePad = view;
			}

			public void OnGlobalLayout()
			{
				// The listener removes itself first so later layout passes do not run it again.
				// Initialise waits until a signature box is set, because it dereferences
				// mbrCoreSignatureBox.
				TsActivity.RemoveOnGlobalLayoutListener(this.signaturePad, this);
				if ((!this.signaturePad.mbrIsInitialised) && (this.signaturePad.mbrCoreSignatureBox != null))
				{
					this.signaturePad.Initialise();
					// The flag is set only after Initialise returns, so this first call still sees
					// it false and restores the stored signature.
					this.signaturePad.mbrIsInitialised = true;
				}
			}
		}


		// Sets the core signature box object
		public void SetSignatureBox(TsSignatureBox coreSignatureBox)
		{
			mbrCoreSignatureBox = coreSignatureBox;
		}


		// Init canvas and internal bitmap ready to receive signature data
		private bool mbrIsInitialised = false;
		private void Initialise()
		{
			// Configure paint settings for this view
			mbrBitmapPaint = new Paint(PaintFlags.Dither);
			mbrPaint = new Paint();
			mbrPaint.AntiAlias = true;
			mbrPaint.Dither = true;
			mbrPaint.Color = Android.Graphics.Color.Black;
			mbrPaint.SetStyle(Paint.Style.Stroke);
			mbrPaint.StrokeJoin = Paint.Join.Round;
			mbrPaint.StrokeCap = Paint.Cap.Round;
			mbrPaint.StrokeWidth = (int)Converter.convertDpToPixel(2, Application.Context);
			mbrPaint.SetPathEffect(new CornerPathEffect(50));
			// Configure paint settings for border
			mbrBorderPaint = new Paint();
			mbrBorderPaint.Color = Android.Graphics.Color.Gray;
			mbrBorderPaint.StrokeWidth = 2;
			mbrBorderPaint.SetStyle(Paint.Style.Stroke);

			// NOTE: Some versions of Android seem to return 0 for these... Check that We aren't negative, and set up defaults just in case it's 0.
			if (this.Width != 0) { mbrScreenWidth = this.Width; }
			if (this.Height != 0) { mbrScreenHeight = this.Height; }
			// These fallbacks only apply when the view reported 0 and no earlier instance stored a
			// size, since the fields are static.
			if (mbrScreenWidth == 0) { mbrScreenWidth = 1080; }
			if (mbrScreenHeight == 0) { mbrScreenHeight = 910; }

			// Create internal bitmap & internal canvas
			mbrBitmap = Bitmap.CreateBitmap(mbrScreenWidth, mbrScreenHeight, Bitmap.Config.Rgb565);
			mbrCanvas = new Canvas(mbrBitmap);
			mbrCanvas.DrawColor(Android.Graphics.Color.White);

			mbrPath = new Path();

			// Draw text in the middle
			float alertTextSize = 60;
			Paint alertPainter = new Paint();
			alertPainter.AntiAlias = true;
			alertPainter.TextSize = Converter.convertDpToPixel(alertTextSize, Application.Context);
			alertPainter.SetTypeface(Typeface.Create(Typeface.SansSerif, TypefaceStyle.Bold));
			alertPainter.TextAlign = Paint.Align.Left;
			alertPainter.Color = Android.Graphics.Color.LightGray;
			string alertText = TsTranslation.translate("SIGN HERE", true);
			var alertTextWidth = alertPainter.MeasureText(alertText);
			// The prompt shrinks in 2dp steps until its measured width fits the canvas width.
			while (alertTextWidth > mbrCanvas.Width)
			{
				alertTextSize -= 2;
				alertPainter.TextSize = Converter.convertDpToPixel(alertTextSize, Application.Context);
				alertTextWidth = alertPainter.MeasureText(alertText);
			}
			var widthOfText = (mbrCanvas.Width - alertTextWidth) / 2;
			// Putting the baseline at half of (height + text size) roughly centres the text
			// vertically. For example, height 910 and text size 180px give a baseline of 545.
			var heightOfText = ((mbrCanvas.Height + (alertPainter.TextSize)) / 2);
			mbrCanvas.DrawText(alertText, widthOfText,
				heightOfText,
				alertPainter);

			// Small print
			if (mbrCoreSignatureBox.hasSmallPrint())
			{
				string smallPrintText = TsTranslation.translate("I agree to the small print", true);
				alertPainter.TextSize = Converter.convertDpToPixel(23, Application.Context);
				Rect alertBounds = new Rect();
				alertPainter.GetTextBounds(smallPrintText, 0, smallPrintText.Length - 1, alertBounds);
				alertTextWidth = alertPainter.MeasureText(smallPrintText);
				widthOfText = (mbrCanvas.Width - alertTextWidth) / 2;
				// The baseline sits half a text height above the bottom edge, so the small print
				// hugs the bottom border.
				heightOfText = mbrCanvas.Height - (alertBounds.Height() / 2);
				mbrCanvas.DrawText(smallPrintText, widthOfText, heightOfText, alertPainter);
			}

			// Erase the current contents of the signature box
			mbrSignatureString = "";
			// Restore any previous signature, if we don't have one already and 
			// it's actually present in the signature box
			if (mbrIsInitialised == false)
			{
				// The stored signature is only redrawn on the first initialisation. Reset runs
				// with the flag already true, so it starts blank.
				string oldSignatureString = mbrCoreSignatureBox.SignatureString();
				if ((oldSignatureString != null) && (oldSignatureString.Trim() != ""))
				{
					DrawSignature(oldSignatureString);
				}
			}
		}

		// Draw a signature stored in the string format into the mbrBitmap
		private void DrawSignature(string signature)
		{
			// Entries come in groups of four: startX, startY, finishX, finishY. Empty or
			// non-integer entries, such as those left by leading or trailing pipes, are skipped
			// one by one.
			string[] sigCoordinates = signature.Split('|');
			for (int i = 0; i < sigCoordinates.Length; i++)
			{
				if (IsNumeric(sigCoordinates[i]))
				{
					float startX = float.Parse(sigCoordinates[i]);
					i++;
					float startY = float.Parse(sigCoordinates[i]);
					i++;
					float finishX = float.Parse(sigCoordinates[i]);
					i++;
					float finishY = float.Parse(sigCoordinates[i]);

					// This scales core coordinates back up to view pixels. A 1090x530 view gives
					// max(1090/218, 530/106) = 5, the inverse of the 0.2 used when recording.
					float aspectRatio = (float)System.Math.Max((float)Width / mbrCoreWidth, (float)Height / mbrCoreHeight);
					mbrCanvas.DrawLine(startX * aspectRatio, startY * aspectRatio, finishX * aspectRatio, finishY * aspectRatio, mbrPaint);
				}
			}
			// The restored string becomes the current one, so new strokes are appended after it.
			mbrSignatureString = signature;
		}
		protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
		{
			base.OnSizeChanged(w, h, oldw, oldh);
		}

		protected override void OnDraw(Canvas canvas)
		{
			// Drawing order matters: background, border, committed strokes, then the stroke in
			// progress on top.
			canvas.DrawColor(Android.Graphics.Color.White); // Background
			canvas.DrawRect(0, 0, Width, Height, mbrBorderPaint); // Draw border
			canvas.DrawBitmap(mbrBitmap, 0, 0, mbrBitmapPaint); // Bitmap
			canvas.DrawPath(mbrPath, mbrPaint); // Draw pen lines on top
		}

		// <summary>
		// Occurs every time we want to ensure that there is a new starting point in the signature,
		// such as when the user has taken their finger off the signature pad
		// </summary>
		// <param name="x">x coordinate of the initial finger position</param>
		// <param name="y">y coordinate of the initial finger position</param>

		private void Touch_Start(float x, float y)
		{
			mbrPath.Reset();
			mbrPath.MoveTo(x, y);
			mbrX = x;
			mbrY = y;
		}

		// Occurs every time we move the users finger while it's in contact with the signature pad
		private void Touch_Move(float x, float y)
		{
			float dx = System.Math.Abs(x - mbrX);
			float dy = System.Math.Abs(y - mbrY);
			// The visible path always extends. A segment is recorded only after a move of at least
			// TOUCH_TOLERANCE pixels on either axis. Shorter moves are not lost, because mbrX/mbrY
			// stay at the last recorded point and the next recorded segment spans them.
			mbrPath.LineTo(x, y);
			if (dx >= TOUCH_TOLERANCE || dy >= TOUCH_TOLERANCE)
			{
				// Add a trail of points to the signature string
				AppendPoints_ToSignatureString(mbrX, mbrY, x, y);
				mbrX = x;
				mbrY = y;
			}
		}

		// Occurs every time we take our finger off the signature pad after the point of contact
		private void Touch_Up()
		{
			// The path is committed into the bitmap and then cleared, so OnDraw does not paint it
			// twice.
			mbrPath.LineTo(mbrX, mbrY);
			mbrCanvas.DrawPath(mbrPath, mbrPaint);
			mbrPath.Reset();
			// Generate an event
			var param = (object)GetSignatureString();
			OnFingerUp.Fire(ref param);
		}

		// Workaround for handling historical events, so that signature coordinates aren't missed
		public override bool OnTouchEvent(MotionEvent ev)
		{
			// Move events batch intermediate samples. Replaying them in order before the current
			// point keeps fast strokes from losing points.
			if (PlatformDeviceDetails.getSDKVersion() >= 14)
			{
				int N = ev.HistorySize;
				for (int i = 0; i < N; ++i)
				{
					// historical events occurred between this event and
					// the previous event
					if (ev.Action == MotionEventActions.Move)
					{
						Touch_Move(ev.GetHistoricalX(i), ev.GetHistoricalY(i));
					}
				}
			}

			// Only exact Down, Move and Up actions are handled. Returning true consumes every
			// event, so the following Move and Up events keep arriving.
			switch (ev.Action)
			{
				case MotionEventActions.Down:
					Touch_Start(ev.GetX(), ev.GetY());
					break;
				case MotionEventActions.Move:
					Touch_Move(ev.GetX(), ev.GetY());
					Invalidate();
					break;
				case MotionEventActions.Up:
					Touch_Up();
					Invalidate();
					break;
			}
			return true;
		}

		// Erase current content
		public void Reset()
		{
			// The string is cleared before Initialise, which redraws the blank canvas and prompt.
			mbrSignatureString = "";
			Initialise();
			Invalidate();
		}

		/// <summary>
		/// Get the signature as a string of coordinates
		/// </summary>
		/// <returns>A string of pipe seperated coordinates identifying the shape of the signature</returns>
		public string GetSignatureString()
		{
			// Leading pipes are trimmed and exactly one trailing pipe is added. "|1|2|3|4" becomes
			// "1|2|3|4|", and an empty signature becomes "|".
			return mbrSignatureString.TrimStart('|') + "|";
		}

		// Save current signature into a string. This will later be stored in the mbrSignatureBox.
		private void AppendPoints_ToSignatureString(float startX, float startY, float finishX, float finishY)
		{
			// This converts view pixels to core space using the smaller ratio so both axes fit
			// within 218x106. In a 1090x530 view, (545,265) becomes (109,53). Convert.ToInt32
			// rounds to the nearest value, with ties to even.
			float aspectRatio = System.Math.Min((float)mbrCoreWidth / Width, (float)mbrCoreHeight / Height);
			mbrSignatureString = string.Format("{0}|{1}|{2}|{3}|{4}", mbrSignatureString, Convert.ToInt32(startX * aspectRatio), Convert.ToInt32(startY * aspectRatio),
				Convert.ToInt32(finishX * aspectRatio), Convert.ToInt32(finishY * aspectRatio));
		}

		// Test for a number
		private bool IsNumeric(string str)
		{
			bool isNumeric = true;
			// Only integer text counts, so "1.5" is skipped. A null string converts to 0 and
			// counts as numeric.
			try { Convert.ToInt32(str); }
			catch (Exception) { isNumeric = false; }
			return isNumeric;
		}

		/// <summary>
		/// Garbage collect everything we don't need anymore to re-claim memory
		/// </summary>
		public void close()
		{
			try
			{
				// The bitmap is recycled before its wrapping canvas and the bitmap itself are
				// disposed. Exceptions are swallowed so closing never throws.
				if (mbrBitmap != null) { mbrBitmap.Recycle(); }
				if (mbrCanvas != null) { mbrCanvas.Dispose(); }
				if (mbrBitmap != null) { mbrBitmap.Dispose(); }
				mbrBitmap = null;
				mbrCanvas = null;
			}
			catch { }
		}
	}
}
