using System;
using TsPlatform;
using static TelveTix.TsDrawingEnums;
using TelveTix;
using static TelveTix.TsPanel;
using EventHandler = TsPlatform.TsEvent.EventHandler;

namespace TelveTix
{
    /// <summary>
    /// Creates a frmFuelGauge object which inherits from the TsPanelForm class.
    /// </summary>
    public class frmFuelGauge : TsPanelForm
    {

        #region Class-level object declarations

        //Class-level object declarations
        private TsEntryButton mbrGaugeEntryButton;
        private TsButton mbrOkButton = new TsButton("mbrOkButton", 125, 270, 105, 40, enmButtonColor.Green, "OK", enmSymbol.None, true);
        /// <summary>
        /// The texts must stay "Empty", "Full" or "n/8", since CovertSubmittedFuelToInteger parses
        /// them into a number.
        /// </summary>
        private string[] FuelGaugeOptions = { "Empty", "1/8", "2/8", "3/8", "4/8", "5/8", "6/8", "7/8", "Full" };
        private bool mbrLogon;
        private TsButton mbrBackButton = new TsButton("mbrBackButton", 10, 270, 105, 40, enmButtonColor.Gray, "Back", enmSymbol.Up, true);

        #endregion Class-level object declarations

        #region Form code

        #region Constructors

        /// <summary>
        /// Displays the form.
        /// </summary>
        /// <param name="ParentForm">The form that called this form.</param>
        public frmFuelGauge(TsForm ParentForm, bool Logon)
            : base(ParentForm, "Fuel Gauge", enmBackoutOptions.DisableBackout, true)
        {
            // Decides whether the value goes to the logon or the logoff gauge setting, and whether
            // a Back button is offered.
            mbrLogon = Logon;

            //Load the entry button object.
            mbrGaugeEntryButton = new TsEntryButton("mbrGaugeEntryButton", 10, 60, 220, 60, "Fuel Gauge", "Enter Fuel Gauge", TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "", FuelGaugeOptions);

            //Hide the OK button until the form has something to submit.
            this.mbrOkButton.Visible = false;

            //Add all controls to the panel at once.
            this.Panel.AddObjects(new TsObject[] { this.mbrGaugeEntryButton, this.mbrOkButton });


            // At logon there is no Back button and the base call disables back-out, so a value
            // must be picked and OK pressed.
            if (Logon == false)
            {
                //Set a back button up top.
                this.AddObject(mbrBackButton);
            }


            #region Register events
            //Register events 
            this.mbrOkButton.Click.AddEventHandler(new mbrOkButton_Click(), this);
            this.mbrBackButton.Click.AddEventHandler(new mbrBackButton_Click(), this);
            this.mbrGaugeEntryButton.ValueChanged.AddEventHandler(new mbrGaugeEntryButton_ValueChanged(), this);
            #endregion Register events
        }

        /// <summary>
        /// Convert submitted value to an integer
        /// </summary>
        private void CovertSubmittedFuelToInteger()
        {
            // Maps the chosen text to eighths: "Full" is 8, "Empty" is 0, and "3/8" becomes "3"
            // and so 3. Any other text makes Convert.ToInt32 throw.
            string FuelGaugeValue = mbrGaugeEntryButton.Value;

            int Result = 0;

            if (FuelGaugeValue == "Full")
            {
                Result = 8;
            }
            else if (FuelGaugeValue == "Empty")
            {
                Result = 0;
            }
            else
            {
                Result = System.Convert.ToInt32(TsPlatform.PlatformString.Replace(FuelGaugeValue, "/8", ""));
            }

            // The value is stored on every change, before OK is pressed, so pressing Back leaves
            // the last chosen value in place.
            if (mbrLogon == true)
            {
                TsPersistentSettings.LogonFuelGauge.Value = Convert.ToString(Result);
            }
            else
            {
                TsPersistentSettings.LogoffFuelGauge.Value = Convert.ToString(Result);
            }
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// A click of the button will close this window.
        /// Always close with 'mbrDialogResult = DialogResult.OK;' at the beginning otherwise the calling form won't know what the user pressed.
        /// </summary>
        private class mbrOkButton_Click : EventHandler
        {
            /// <summary>
            /// Event fired. 
            /// </summary>
            /// <param name="Param1">Param1 is the event data.  Typecast to your required data type e.g. int Value = (int)Param1; </param>
            public override void EventFired(ref Object Param1, ref Object Param2, ref Object Param3)
            {
                frmFuelGauge ParentForm = (frmFuelGauge)this.ParentObject;
                // Set before Close so the calling form can read which button was pressed.
                ParentForm.mbrDialogResult = TsMobileMessagingDialogResult.OK;
                ParentForm.Close();
            }
        }

        /// <summary>
        /// A click of the button sets the dialog result to Back and closes this window.
        /// </summary>
        private class mbrBackButton_Click : EventHandler
        {
            /// <summary>
            /// Event fired. 
            /// </summary>
            /// <param name="Param1">Param1 is the event data.  Typecast to your required data type e.g. int Value = (int)Param1; </param>
            public override void EventFired(ref Object Param1, ref Object Param2, ref Object Param3)
            {
                frmFuelGauge ParentForm = (frmFuelGauge)this.ParentObject;
                ParentForm.mbrDialogResult = TsMobileMessagingDialogResult.Back;
                ParentForm.Close();
            }
        }

        /// <summary>
        /// Gauge ValueChanged event handler . 
        /// </summary>
        private class mbrGaugeEntryButton_ValueChanged : EventHandler
        {
            /// <summary>
            /// Event fired. 
            /// </summary>
            /// <param name="Param1">Param1 is the event data.  Typecast to your required data type e.g. int Value = (int)Param1; </param>
            public override void EventFired(ref Object Param1)
            {
                frmFuelGauge ParentForm = (frmFuelGauge)this.ParentObject;

                // An empty value neither overwrites the stored gauge nor reveals OK.
                if (string.IsNullOrEmpty(ParentForm.mbrGaugeEntryButton.Value) == false)
                {
                    ParentForm.CovertSubmittedFuelToInteger();
                    ParentForm.mbrOkButton.Visible = true;
                }
            }
        }
       
        #endregion Events

        #endregion Form code

    }
}
