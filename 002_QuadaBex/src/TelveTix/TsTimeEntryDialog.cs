/*
 * Lets a user pick a time of day in whole hours and quarter hours, then writes it as "HH:mm" onto
 * a button. Display builds a fresh TimeEntry form and calls its ShowDialog, which rounds the
 * starting minutes up to a quarter, fills the display and runs the form modally. Four arrow
 * handlers step the form's hour and minute fields with wrap-around and redraw the display from
 * them. The OK handler formats those fields onto the parent button and sets the dialog result to
 * 3, while Back sets it to 5. The handlers reach the form through ParentObject, so ShowDialog must
 * store the button before any click arrives.
 */
namespace TelveTix{
    using PlatformTimeSpan = TsPlatform.PlatformTimeSpan;
    using PlatformString = TsPlatform.PlatformString;
    using TsTsEventHandler = TsPlatform.TsEvent.EventHandler;

    /// <summary>
    /// Dialog for entering a time in hours and quarter hours
    /// </summary>
    public static class TsTimeEntryDialog{

        /// <summary>
        /// Shows the time entry dialog and writes the chosen time onto the parent button
        /// </summary>
        public static void Display(TsForm ParentForm,int Hours,int minutes,string Title,TsButton ParentButton){
            // A new form is built on each call, so no hour, minute or button state carries over
            // from an earlier display.
            TimeEntry timeEntry = new TimeEntry(ParentForm,Title);
            timeEntry.ShowDialog(Hours,minutes,ParentButton);
        }

        /// <summary>
        /// The time entry form
        /// </summary>
        public class TimeEntry : TsForm{
            /// <summary>
            /// Working hour that the arrow handlers step and the OK handler writes out; the display
            /// only mirrors it.
            /// </summary>
            private int mbrHourValue;
            /// <summary>
            /// For Minutes from 0 to 59, ShowDialog leaves this at 0, 15, 30 or 45. The minute
            /// handlers' wrap checks test exact values, so they rely on that.
            /// </summary>
            private int mbrMinuteValue;
            /// <summary>
            /// Set by ShowDialog; the OK handler writes the chosen time onto this button's legend.
            /// </summary>
            private TsButton mbrParentButton;
            private TsLabel mbrTopLabel = new TsLabel("mbrTopLabel","",10,10,220,40,true,10,12,TsLabel.enmGravity.Default,false,true);
            public TsTimeDisplay mbrTimeEntry = new TsTimeDisplay("mbrTimeEntry",10,66,220,84,8);
            private TsButton mbrHourUp = new TsButton("mbrHourUp",10,160,105,40,TsDrawingEnums.enmButtonColor.Blue,"",TsDrawingEnums.enmSymbol.Up,true);
            private TsButton mbrHourDown = new TsButton("mbrHourDown",10,210,105,40,TsDrawingEnums.enmButtonColor.Blue,"",TsDrawingEnums.enmSymbol.Down,true);
            private TsButton mbrMinuteUp = new TsButton("mbrMinuteUp",125,160,105,40,TsDrawingEnums.enmButtonColor.Blue,"",TsDrawingEnums.enmSymbol.Up,true);
            private TsButton mbrMinuteDown = new TsButton("mbrMinuteDown",125,210,105,40,TsDrawingEnums.enmButtonColor.Blue,"",TsDrawingEnums.enmSymbol.Down,true);
            private TsButton mbrBackButton = new TsButton("mbrBackButton",10,270,105,40,TsDrawingEnums.enmButtonColor.Gray,"Back",TsDrawingEnums.enmSymbol.None,true);
            private TsButton mbrOkButton = new TsButton("mbrOkButton",125,270,105,40,TsDrawingEnums.enmButtonColor.Green,"OK",TsDrawingEnums.enmSymbol.None,true);

            /// <summary>
            /// Adds the label, the display and six buttons to the form. Each button's Click is then
            /// hooked to a nested handler with this form as owner, which the handler reads back as
            /// ParentObject.
            /// </summary>
            public TimeEntry(TsForm ParentForm,string Title) : base(ParentForm,Title){
                mbrTopLabel.setLegend(Title);
                AddObject(mbrTopLabel);
                AddObject(mbrTimeEntry);
                AddObject(mbrHourUp);
                AddObject(mbrHourDown);
                AddObject(mbrMinuteUp);
                AddObject(mbrMinuteDown);
                AddObject(mbrBackButton);
                AddObject(mbrOkButton);

                mbrHourUp.Click.AddEventHandler(new mbrHourUp_Click(),this);
                mbrHourDown.Click.AddEventHandler(new mbrHourDown_Click(),this);
                mbrMinuteUp.Click.AddEventHandler(new mbrMinuteUp_Click(),this);
                mbrMinuteDown.Click.AddEventHandler(new mbrMinuteDown_Click(),this);
                mbrOkButton.Click.AddEventHandler(new mbrOkButton_Click(),this);
                mbrBackButton.Click.AddEventHandler(new mbrBackButton_Click(),this);
            }

            /// <summary>
            /// Shows the dialog with the minutes rounded up to the next quarter hour
            /// </summary>
            public void ShowDialog(int Hours,int Minutes,TsButton ParentButton){
                // Stored before the dialog runs because the OK handler needs it.
                mbrParentButton = ParentButton;
                mbrHourValue = Hours;
                // Integer division truncates down to a quarter, and any remainder then bumps it up
                // one quarter: 20 gives 15, which is below 20, so 30; 30 stays 30.
                mbrMinuteValue = Minutes / 15 * 15;
                if (mbrMinuteValue < Minutes){
                    mbrMinuteValue += 15;
                }

                // Only 46 to 59 round up to 60, which becomes 0 on the next hour, so 23:50 becomes
                // 00:00.
                if (mbrMinuteValue > 59){
                    mbrMinuteValue = 0;
                    mbrHourValue++;
                    if (mbrHourValue > 23){
                        mbrHourValue = 0;
                    }
                }

                // Seeds the display before the modal run, since the handlers only refresh it after
                // a click.
                mbrTimeEntry.setTimeValue(new PlatformTimeSpan(mbrHourValue,mbrMinuteValue,0));
                // 3 is the result the OK handler sets; Back sets 5.
                if (base.ShowDialog(false) == 3){
                    Hours = mbrTimeEntry.getTimeValue().Hours();
                    Minutes = mbrTimeEntry.getTimeValue().Minutes();
                }
            }

            private class mbrHourUp_Click : TsTsEventHandler{
                public override void EventFired(ref object Param1,ref object Param2,ref object Param3){
                    TimeEntry thisForm = (TimeEntry)ParentObject;
                    // Steps one hour and wraps 23 to 0; the minutes are left as they are.
                    thisForm.mbrHourValue++;
                    if (thisForm.mbrHourValue == 24){
                        thisForm.mbrHourValue = 0;
                    }
                    thisForm.mbrTimeEntry.setTimeValue(new PlatformTimeSpan(thisForm.mbrHourValue,thisForm.mbrMinuteValue,0));
                }
            }

            private class mbrHourDown_Click : TsTsEventHandler{
                public override void EventFired(ref object Param1,ref object Param2,ref object Param3){
                    TimeEntry thisForm = (TimeEntry)ParentObject;
                    // Steps back one hour, wrapping 0 to 23.
                    thisForm.mbrHourValue--;
                    if (thisForm.mbrHourValue == -1){
                        thisForm.mbrHourValue = 23;
                    }
                    thisForm.mbrTimeEntry.setTimeValue(new PlatformTimeSpan(thisForm.mbrHourValue,thisForm.mbrMinuteValue,0));
                }
            }

            public class mbrMinuteUp_Click : TsTsEventHandler{
                public override void EventFired(ref object Param1,ref object Param2,ref object Param3){
                    TimeEntry thisForm = (TimeEntry)ParentObject;
                    // Adds a quarter and wraps 45 to 0 without carrying into the hour, so 10:45
                    // becomes 10:00.
                    thisForm.mbrMinuteValue += 15;
                    if (thisForm.mbrMinuteValue == 60){
                        thisForm.mbrMinuteValue = 0;
                    }
                    thisForm.mbrTimeEntry.setTimeValue(new PlatformTimeSpan(thisForm.mbrHourValue,thisForm.mbrMinuteValue,0));
                }
            }

            public class mbrMinuteDown_Click : TsTsEventHandler{
                public override void EventFired(ref object Param1,ref object Param2,ref object Param3){
                    TimeEntry thisForm = (TimeEntry)ParentObject;
                    // Removes a quarter and wraps 0 to 45 without borrowing from the hour, so
                    // 10:00 becomes 10:45.
                    thisForm.mbrMinuteValue -= 15;
                    if (thisForm.mbrMinuteValue == -15){
                        thisForm.mbrMinuteValue = 45;
                    }
                    thisForm.mbrTimeEntry.setTimeValue(new PlatformTimeSpan(thisForm.mbrHourValue,thisForm.mbrMinuteValue,0));
                }
            }

            public class mbrOkButton_Click : TsTsEventHandler{
                public override void EventFired(ref object Param1,ref object Param2,ref object Param3){
                    TimeEntry thisForm = (TimeEntry)ParentObject;
                    // Pads both fields to two digits, so hour 9 and minute 15 give "09:15". It
                    // reads the form's fields rather than the display and writes to the button
                    // stored by ShowDialog.
                    thisForm.mbrParentButton.setLegend(PlatformString.Format(thisForm.mbrHourValue,"00") + ":" + PlatformString.Format(thisForm.mbrMinuteValue,"00"));
                    // Sets the result that ShowDialog's base call compares with 3.
                    thisForm.mbrDialogResult = 3;
                }
            }

            /// <summary>
            /// Only sets result 5; the parent button keeps its old legend.
            /// </summary>
            public class mbrBackButton_Click : TsTsEventHandler{
                public override void EventFired(ref object Param1,ref object Param2,ref object Param3){
                    ((TimeEntry)ParentObject).mbrDialogResult = 5;
                }
            }
        }
    }
}
