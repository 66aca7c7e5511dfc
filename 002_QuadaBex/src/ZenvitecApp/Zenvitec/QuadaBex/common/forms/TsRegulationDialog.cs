/*
 * Shows a modal two-button regulation form and returns the legend of the button chosen.
 * DisplayAccept turns that into a yes/no answer for an accept button shown beside a gray Back
 * button. RegulationForm extends the message form with a title label and a gray downward scroll
 * button.
 */
using System;
using TelveTix;
using static TelveTix.TsDrawingEnums;

namespace TelveTix
{
    public static class TsRegulationDialog
    {
        public static bool DisplayAccept(TsForm ParentForm, String Text, String AcceptLegend, enmButtonColor AcceptColour, string formName = "Regulation", bool recordFailedTranslate = true)
        {
            String Answer;

            // Back is Button1 and the accept button is Button2, so every result except
            // Button1Clicked returns AcceptLegend and counts as true. If AcceptLegend is also
            // "Back", every result returns true.
            Answer = Display(ParentForm, Text, "Back", enmButtonColor.Gray, AcceptLegend, AcceptColour, formName, recordFailedTranslate);
            if (Answer == AcceptLegend)
            {
                return true;
            }
            return false;
        }

        public static String Display(TsForm ParentForm, String Text, String Button1Legend = "", 
            enmButtonColor Button1Color = enmButtonColor.Gray, 
            String Button2Legend = "", enmButtonColor Button2Colour = enmButtonColor.Gray, 
            String formName = "Regulation", bool recordFailedTranslate = true)
        {
            RegulationForm MBForm;
            
            MBForm = new RegulationForm(ParentForm, Text, Button1Legend, Button1Color, Button2Legend, Button2Colour, formName, recordFailedTranslate);
            
            // Every result other than Button1Clicked maps to Button2Legend.
            if (MBForm.ShowDialog(false) == TsDialogResult.Button1Clicked)
            {
                return Button1Legend;
            }
            else
            {
                return Button2Legend;
            }
        }
        
        public class RegulationForm : TsMessageDialog.MessageForm
        {
            public RegulationForm(TsForm ParentForm, String Text, String Button1Legend,
                enmButtonColor Button1Colour, String Button2Legend,
                enmButtonColor Button2Colour, string formName = "Regulation",
                bool recordFailedTranslate = true)
                : base(ParentForm, Text, Button1Legend, Button1Colour, Button2Legend, Button2Colour, enmSymbol.None, enmSymbol.None, enmSymbol.None, formName, recordFailedTranslate)
            {
                // The title label shows the formName text.
                AddObject(new TsLabel("mbrTopLabel", formName, 10, 10, 220, 40, true, 10, 12, TsLabel.enmGravity.Default, false, recordFailedTranslate));
              
                // No click handler is attached to the scroll button here.
                TsButton scrollButton = new TsButton("mbrScrollButton", 000, 050, 220, 040, enmButtonColor.Gray, "",
            enmSymbol.Down, true);

                AddObject(scrollButton);
            }
        }
    }
}
