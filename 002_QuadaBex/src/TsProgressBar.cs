/*
 * Progress bar model that stores a progress value and a maximum and notifies subscribers through
 * events whenever either property is assigned.
 */
namespace TelveTix
{
	using System;
	using static TelveTix.TsDrawingEnums;
	using TsPlatform;
	
	public class TsProgressBar : TsObject
	{
		public delegate void ProgressChangedEventHandler(int value);
		public event ProgressChangedEventHandler ProgressChanged;
		
		public delegate void MaximumValueChangedEventHandler(int value);
		public event MaximumValueChangedEventHandler MaximumValueChanged;
		
		private int mbrProgress;
		private int mbrMaximum;
		
		/// <summary>
		/// The constructor stores both values as given, without clamping or raising events.
		/// </summary>
		public TsProgressBar(string Name, int progress, int maximum) : base(Name)
		{
			mbrProgress = progress;
			mbrMaximum = maximum;
		}
		
		public int Progress
		{
			get
			{
				return mbrProgress;
			}
			
			set
			{
				// Only negatives are clamped, to 0; values above Maximum are kept, and the event
				// receives the clamped value.
				if (value < 0)
				{
					value = 0;
				}
				mbrProgress = value;
				if (ProgressChanged != null)
				{
				    ProgressChanged(value);
                }
			}
		}
		
		public int Maximum
		{
			get
			{
				return mbrMaximum;
			}
			
			set
			{
				// Raised on every assignment, even when the value is unchanged.
				mbrMaximum = value;
				if (MaximumValueChanged != null)
				{
				    MaximumValueChanged(value);
                }
			}
		}
		
		public override string DebugData()
		{
			return "ProgressBar DebugData method not implemented";
		}
		
		public override string DescriptiveData()
		{
			return "ProgressBar DescriptiveData method not implemented";
		}
	}
}
