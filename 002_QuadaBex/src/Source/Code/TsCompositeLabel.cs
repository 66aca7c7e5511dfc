/*
 * Splits the legend on newline characters and adds one label per line to the parent panel, stacked
 * downward from the top indent; a null or empty legend adds nothing.
 */
using System;
using TsPlatform;

namespace TelveTix
{
    public class TsCompositeLabel
	{
		public TsCompositeLabel( TsPanel ParentPanel,
		                string Legend,          int Width, int TopIndent = 10, int FontSize = 12 )
		{

			if ( !string.IsNullOrEmpty( Legend ) )
			{
  		        PlatformCollection LegendCollection = new PlatformCollection();
                // A trailing newline yields an empty final entry, which still gets a label.
                foreach (string line in Legend.Split('\n')) LegendCollection.Add(line);

                int nextLabelTop = TopIndent;
    
                for (int i = 0; i <= LegendCollection.size() - 1; i++)
                {
                    var theString = Convert.ToString(LegendCollection.Value(i));
                    var theLabel = new TsLabel(
                        "theLabel"
                        , theString
                        , 0
                        , nextLabelTop
                        , Width, 20
                        , false,0
                        , FontSize
                    );
    
                    ParentPanel.AddObject(theLabel);
                    // Each label is 20 high, so with TopIndent 10 the lines sit at 10, 30 and 50.
                    nextLabelTop += 20;
                }
            }
		}
	}

}
