/*
 * Builds a fuel entry panel with amount and odometer fields for up to three fuel types, and checks
 * those entries when the user tries to leave the form. The constructor records the starting
 * persistent fuel values, adds controls depending on the communications flags, and registers the
 * handlers. Each entry and odometer button is built around a persistent setting, and the clear
 * handlers empty both the button and that setting. The back-out handler checks every field in turn
 * without stopping early, so several messages can appear one after another. It returns whether
 * leaving is allowed through its ref parameter.
 */
using System;
using System.Globalization;
using TsPlatform;
using static TelveTix.TsDrawingEnums;
using TelveTix;
using static TelveTix.TsPanel;
using EventHandler = TsPlatform.TsEvent.EventHandler;
using PersistentSetting = TsPlatform.TsPersistentSetting;

namespace TelveTix
{
    /// <summary>
    /// The fuel entry form.
    /// </summary>
    public class frmFuelEntry : TsPanelForm
    {
        /// <summary>
        /// Back out event handler . 
        /// </summary>
        private class frmFuelEntry_BackOut : EventHandler
        {
            /// <summary>
            /// Determines whether [is decimal] [the specified string].
            /// </summary>
            /// <param name="str">The string.</param>
            /// <returns>
            ///   <c>true</c> if [is decimal] [the specified string]; otherwise, <c>false</c>.
            /// </returns>
            private bool IsDecimal(string str)
            {
                // Splits on the first and any later '.' characters, for example "46.5" gives
                // ["46","5"] and "46" gives ["46"].
                string[] parts = str.Split(Convert.ToChar("."));
                // True only when something other than whitespace follows the first dot, so "46."
                // and "46. " return false and "1.2.3" returns true.
                if (parts.Length > 1 && parts[1].Trim() != "")
                {
                    return true;
                }
                // Whole numbers and empty strings reach this line.
                return false;
            }

            /// <summary>
            /// Requests the precise fuel.
            /// </summary>
            /// <param name="fuelName">Name of the fuel.</param>
            /// <param name="parentForm">The parent form.</param>
            private void RequestPreciseFuel(string fuelName, frmFuelEntry parentForm)
            {             
                // Only shows the message; each caller sets AllowExit to false itself.
                TsMessageDialog.DisplayOk(parentForm, fuelName + " must be entered exactly as displayed on the pump, to the decimal.", "Message");
            }

            /// <summary>
            /// Event fired. 
            /// </summary>
            /// <param name="Param1">Param1 is the event data.  Typecast to your required data type e.g. int Value = (int)Param1; </param>
            public override void EventFired(ref object Param1)
            {
                // Starts from the value passed in, so this handler can only keep or withdraw
                // permission and never grant it.
                bool AllowExit = Convert.ToBoolean(Param1);
                // Read once here and used for all three fuel fields, so every field is judged by
                // the same mode.
                bool PreciseFuelEntryMode = TsCommunications.PreciseFuelEntryEnabled();


                //Get a reference to the parent form.
                frmFuelEntry ParentForm = (frmFuelEntry)this.ParentObject;

                // Upper limit for the pump and bulk amounts; the other-fuel amount has no upper
                // limit.
                int maxFuelAmount = 1200; //litres
                // Case-insensitive substring match on the configured company setting.
                if (TsPersistentSettings.Company.Value.ToUpper().IndexOf("SELLENO") != -1)
                {
                    // Doubles the limit, giving 2400.
                    maxFuelAmount = System.Convert.ToInt32(maxFuelAmount) * 2;
                }

                // A parse failure jumps to the catch, which skips the range and precision checks
                // for this field.
                try
                {
                    // An empty pump amount is allowed here; the odometer rule further down only
                    // applies when an amount exists.
                    if (string.IsNullOrEmpty(ParentForm.mbrPumpFuel.Value) == false)
                    {
                        // Invariant culture means '.' is the only decimal separator, which matches
                        // the '.' that IsDecimal looks for.
                        double Amount = double.Parse(ParentForm.mbrPumpFuel.Value, CultureInfo.InvariantCulture);

                        // Strict greater-than, so exactly 1200 (or 2400) passes.
                        if (Amount > Convert.ToDouble(maxFuelAmount))
                        {
                            TsMessageDialog.DisplayOk(ParentForm, TsCommunications.FuelName(1) + " value must be " + Convert.ToString(maxFuelAmount) + " litres or less", "Message");
                            AllowExit = false;
                        }
                        else
                        {
                            // Precision is only checked for amounts within the limit, so an amount
                            // over the limit shows one message, not two.
                            if (PreciseFuelEntryMode)
                            {
                                // With precise mode on, "50" is rejected and "50.0" is accepted.
                                if (IsDecimal(ParentForm.mbrPumpFuel.Value) == false)
                                {
                                    RequestPreciseFuel(TsCommunications.FuelName(1), ParentForm);
                                    AllowExit = false;
                                }
                            }
                        }                        
                    }
                }
                catch
                {
                    // Unparsable text such as "50,5" or "abc" reaches here.
                    TsMessageDialog.DisplayOk(ParentForm, "Please ensure the " + TsCommunications.FuelName(1) + " value is a correct value, e.g. 50 or 46.5", "Message");
                    // Puts back the value recorded when the form was opened.
                    TsPersistentSettings.PumpFuel.Value = ParentForm.mbrPreviousPumpFuel;
                    AllowExit = false;
                }

                // Bulk and other fuel are checked only when the form shows them, matching the
                // controls added in the constructor.
                if (TsCommunications.HideBulkAndOtherFuel() == false)
                {
                    try
                    {
                        if (string.IsNullOrEmpty(ParentForm.mbrBulkFuel.Value) == false)
                        {
                            // Same parse, limit and precision rules as the pump amount, using the
                            // second fuel name.
                            double Amount = double.Parse(ParentForm.mbrBulkFuel.Value, CultureInfo.InvariantCulture);

                            if (Amount > Convert.ToDouble(maxFuelAmount))
                            {
                                TsMessageDialog.DisplayOk(ParentForm, TsCommunications.FuelName(2) + " value must be " + Convert.ToString(maxFuelAmount) + " litres or less", "Message");
                                AllowExit = false;
                            }
                            else
                            {
                                if (PreciseFuelEntryMode)
                                {
                                    if (IsDecimal(ParentForm.mbrBulkFuel.Value) == false)
                                    {
                                        RequestPreciseFuel(TsCommunications.FuelName(2), ParentForm);
                                        AllowExit = false;
                                    }
                                }
                            }                            
                        }
                    }
                    catch
                    {
                        TsMessageDialog.DisplayOk(ParentForm, "Please ensure the " + TsCommunications.FuelName(2) + " value is a correct value, e.g. 50 or 50.5", "Message");
                        TsPersistentSettings.BulkFuel.Value = ParentForm.mbrPreviousBulkFuel; 
                        AllowExit = false;
                    }

                    // The other fuel gets a parse and precision check but no limit check.
                    try
                    {
                        if (string.IsNullOrEmpty(ParentForm.mbrOtherFuel.Value) == false)
                        {
                            // The result is discarded; this call is there only so that bad input
                            // throws into the catch below.
                            double.Parse(ParentForm.mbrOtherFuel.Value, CultureInfo.InvariantCulture);
                            if (PreciseFuelEntryMode)
                            {
                                if (IsDecimal(ParentForm.mbrOtherFuel.Value) == false)
                                {
                                    RequestPreciseFuel(TsCommunications.FuelName(3), ParentForm);
                                    AllowExit = false;
                                }
                            }                           
                        }
                    }
                    catch
                    {
                        TsMessageDialog.DisplayOk(ParentForm, "Please ensure the " + TsCommunications.FuelName(3) + " value is a correct value, e.g. 50 or 50.5", "Message");
                        // Like the pump and bulk catches, this restores the starting value of the
                        // matching setting.
                        TsPersistentSettings.OtherFuel.Value = ParentForm.mbrPreviousOtherFuel;
                        AllowExit = false;
                    }
                }
                else if (TsCommunications.ShowFuelCardEntry())
                {
                    // When the bulk and other fields are hidden and card entry is on, the BulkFuel
                    // setting holds the fuel card number; the constructor reads it back into the
                    // card field.
                    TsPersistentSettings.BulkFuel.Value = ParentForm.mbrFuelCardNumber.Value;
                }

                // These checks read the persistent settings that the entry buttons were built
                // with, not the button values.
                if (string.IsNullOrEmpty(TsPersistentSettings.PumpFuel.Value) == false && string.IsNullOrEmpty(TsPersistentSettings.PumpOdo.Value))
                {
                    TsMessageDialog.DisplayOk(ParentForm, "You must enter an odometer value for " + TsCommunications.FuelName(1), "Message");
                    AllowExit = false;
                }

                // Skipped when bulk and other are hidden, so a card number stored in BulkFuel
                // never calls for a bulk odometer.
                if (TsCommunications.HideBulkAndOtherFuel() == false)
                {
                    if (string.IsNullOrEmpty(TsPersistentSettings.BulkFuel.Value) == false && string.IsNullOrEmpty(TsPersistentSettings.BulkOdo.Value))
                    {
                        TsMessageDialog.DisplayOk(ParentForm, "You must enter an odometer value for " + TsCommunications.FuelName(2), "Message");
                        AllowExit = false;
                    }

                    if (string.IsNullOrEmpty(TsPersistentSettings.OtherFuel.Value) == false && string.IsNullOrEmpty(TsPersistentSettings.OtherOdo.Value))
                    {
                        TsMessageDialog.DisplayOk(ParentForm, "You must enter an odometer value for " + TsCommunications.FuelName(3), "Message");
                        AllowExit = false;
                    }
                }

                // Writes the combined result back through the ref parameter for the code that
                // raised the event.
                Param1 = AllowExit;
            }
        }
        
        /// <summary>
        /// Manage the pump delete.
        /// </summary>
        private class mbrPumpDelete_Click : EventHandler
        {
            /// <summary>
            /// Event fired. 
            /// </summary>
            /// <param name="Param1">Param1 is the event data.  Typecast to your required data type e.g. int Value = (int)Param1; </param>
            public override void EventFired(ref Object Param1, ref Object Param2, ref Object Param3)
            {
                // ParentObject is the form passed as the second argument when the handler was
                // registered.
                frmFuelEntry ParentForm = (frmFuelEntry)this.ParentObject;

                ParentForm.mbrPumpFuel.Value = "";
                ParentForm.mbrPumpOdometer.Value = "";
                // Clearing the persistent settings as well as the buttons keeps the odometer
                // checks in the back-out handler from seeing old values.
                TsPersistentSettings.PumpFuel.Value = "";
                TsPersistentSettings.PumpOdo.Value = "";

                // Redraws the panel so the emptied fields are shown.
                ParentForm.Refresh();
            }
        }

        /// <summary>
        /// Manage the bulk delete.
        /// </summary>
        private class mbrBulkDelete_Click : EventHandler
        {
            /// <summary>
            /// Event fired. 
            /// </summary>
            /// <param name="Param1">Param1 is the event data.  Typecast to your required data type e.g. int Value = (int)Param1; </param>
            public override void EventFired(ref Object Param1, ref Object Param2, ref Object Param3)
            {
                frmFuelEntry ParentForm = (frmFuelEntry)this.ParentObject;

                // Same clear-and-refresh pattern as the pump handler, for the bulk setting pair.
                ParentForm.mbrBulkFuel.Value = "";
                ParentForm.mbrBulkOdometer.Value = "";
                TsPersistentSettings.BulkFuel.Value = "";
                TsPersistentSettings.BulkOdo.Value = "";

                ParentForm.Refresh();
            }
        }

        /// <summary>
        /// The frm fuel entry_ other delete_ click.
        /// </summary>
        private class mbrOtherDelete_Click : EventHandler
        {
            /// <summary>
            /// Event fired. 
            /// </summary>
            /// <param name="Param1">Param1 is the event data.  Typecast to your required data type e.g. int Value = (int)Param1; </param>
            public override void EventFired(ref Object Param1, ref Object Param2, ref Object Param3)
            {
                frmFuelEntry ParentForm = (frmFuelEntry)this.ParentObject;

                // Same clear-and-refresh pattern, for the other-fuel setting pair.
                ParentForm.mbrOtherFuel.Value = "";
                ParentForm.mbrOtherOdometer.Value = "";
                TsPersistentSettings.OtherFuel.Value = "";
                TsPersistentSettings.OtherOdo.Value = "";

                ParentForm.Refresh();
            }
        }

        #region Class-level object declarations

        //Class-level object declarations
        /// <summary>
        /// The MBR previous pump fuel.
        /// </summary>
        private string mbrPreviousPumpFuel;
        /// <summary>
        /// The MBR previous bulk fuel.
        /// </summary>
        private string mbrPreviousBulkFuel;
        /// <summary>
        /// The MBR previous other fuel.
        /// </summary>
        private string mbrPreviousOtherFuel;
        /// <summary>
        /// The MBR pump fuel.
        /// </summary>
        public TsEntryButton mbrPumpFuel = new TsEntryButton("mbrPumpFuel", 0, 0, 220, 60, TsPersistentSettings.PumpFuel, true, true);
        /// <summary>
        /// The MBR pump odometer.
        /// </summary>
        public TsEntryButton mbrPumpOdometer = new TsEntryButton("mbrPumpOdometer", 0, 65, 220, 60, TsPersistentSettings.PumpOdo, true, true);
        /// <summary>
        /// The MBR pump delete.
        /// </summary>
        private TsButton mbrPumpDelete = new TsButton("mbrPumpDelete", 0, 150, 220, 40, enmButtonColor.Red, "Clear " + TsCommunications.FuelName(1), enmSymbol.Bin, true);
        /// <summary>
        /// The MBR bulk fuel.
        /// </summary>
        public TsEntryButton mbrBulkFuel = new TsEntryButton("mbrBulkFuel", 0, 200, 220, 60, TsPersistentSettings.BulkFuel, true, true);
        /// <summary>
        /// The MBR bulk odometer.
        /// </summary>
        public TsEntryButton mbrBulkOdometer = new TsEntryButton("mbrBulkOdometer", 0, 265, 220, 60, TsPersistentSettings.BulkOdo, true, true);
        /// <summary>
        /// The MBR bulk delete.
        /// </summary>
        private TsButton mbrBulkDelete = new TsButton("mbrBulkDelete", 0, 350, 220, 40, enmButtonColor.Red, "Clear " + TsCommunications.FuelName(2), enmSymbol.Bin, true);
        /// <summary>
        /// The MBR other fuel.
        /// </summary>
        public TsEntryButton mbrOtherFuel = new TsEntryButton("mbrOtherFuel", 0, 400, 220, 60, TsPersistentSettings.OtherFuel, true, true);
        /// <summary>
        /// The MBR other odometer.
        /// </summary>
        public TsEntryButton mbrOtherOdometer = new TsEntryButton("mbrOtherOdometer", 0, 465, 220, 60, TsPersistentSettings.OtherOdo, true, true);
        /// <summary>
        /// The MBR other delete.
        /// </summary>
        private TsButton mbrOtherDelete = new TsButton("mbrOtherDelete", 0, 550, 220, 40, enmButtonColor.Red, "Clear " + TsCommunications.FuelName(3), enmSymbol.Bin, true);

        /// <summary>
        /// The MBR fuel card number.
        /// </summary>
        public TsEntryButton mbrFuelCardNumber = new TsEntryButton("mbrFuelCardNumber", 0, 200, 220, 60, "Fuel card number", "", PersistentSetting.enmKeyBoardOption.AlphaNumeric, null, null);


        #endregion Class-level object declarations

        #region Form code

        #region Constructors

        /// <summary>
        /// Displays the form.
        /// </summary>
        /// <param name="ParentForm">The form that called this form.</param>
        public frmFuelEntry(TsForm ParentForm)
            : base(ParentForm, "Fuel Entry", enmBackoutOptions.EnableBackout, true)
        {
            //Starting value
            this.mbrPreviousPumpFuel = TsPersistentSettings.PumpFuel.Value;
            // Recorded before anything is edited so the back-out catch blocks can restore it; in
            // card mode this also holds the card number.
            this.mbrPreviousBulkFuel = TsPersistentSettings.BulkFuel.Value;
            this.mbrPreviousOtherFuel = TsPersistentSettings.OtherFuel.Value;


            //Adding items onto the panel
            this.Panel.AddObject(this.mbrPumpFuel);
            // Pump amount, odometer and clear button are always shown.
            this.Panel.AddObject(this.mbrPumpOdometer);
            this.Panel.AddObject(this.mbrPumpDelete);
            // Three layouts: card number only, bulk and other fields, or pump fields only when
            // both flags turn those extras off.
            if (TsCommunications.HideBulkAndOtherFuel() == true && TsCommunications.ShowFuelCardEntry() == true)
            {
                // Loads any stored card number, since the card field is not built around a
                // persistent setting.
                this.mbrFuelCardNumber.Value = this.mbrPreviousBulkFuel;
                // Uses the same y position (200) as the bulk amount button, which only works
                // because the two are never shown together.
                this.Panel.AddObject(this.mbrFuelCardNumber);
            }
            else if (TsCommunications.HideBulkAndOtherFuel() == false)
            {
                // Bulk controls sit at y 200 to 390 and other-fuel controls at y 400 to 590, below
                // the pump group.
                this.Panel.AddObject(this.mbrBulkFuel);
                this.Panel.AddObject(this.mbrBulkOdometer);
                this.Panel.AddObject(this.mbrBulkDelete);
                this.Panel.AddObject(this.mbrOtherFuel);
                this.Panel.AddObject(this.mbrOtherOdometer);
                this.Panel.AddObject(this.mbrOtherDelete);
            }

            #region Register events
            //Register events 
            this.BackOut.AddEventHandler(new frmFuelEntry_BackOut(), this);
            // Registered with this form so the handler can cast ParentObject back to frmFuelEntry.
            this.mbrPumpDelete.Click.AddEventHandler(new mbrPumpDelete_Click(), this);

            // Clear handlers are attached only for buttons that were added to the panel.
            if (TsCommunications.HideBulkAndOtherFuel() == false)
            {
                this.mbrBulkDelete.Click.AddEventHandler(new mbrBulkDelete_Click(), this);
                this.mbrOtherDelete.Click.AddEventHandler(new mbrOtherDelete_Click(), this);
            }
            #endregion Register events
        }

        #endregion Constructors

        #endregion Form code

    }
}
