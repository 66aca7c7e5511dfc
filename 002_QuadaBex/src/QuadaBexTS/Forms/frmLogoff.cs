/*
 * Builds the logoff panel and runs the whole logoff sequence: validating odometer, fuel, night-out
 * and expense entries, queuing the logoff report, then clearing session state and choosing the
 * next screen. The constructor decides which entry buttons appear, based on communication
 * settings, and snapshots the shift clocks once through SetTimes. All logoff work sits in the
 * nested mbrLogoff_Click handler, which reads the form's fields through ParentObject and stops
 * early, often re-showing the form, when a check fails. Show can bypass the panel entirely by
 * filling default values and firing that handler directly. The smaller handlers keep the message,
 * night-out and expense fields in step, so that the click handler finds them filled in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TsPlatform;
using static TelveTix.TsCommunications;
using static TelveTix.TsDrawingEnums;

namespace TelveTix
{
    public class frmLogoff : TsPanelForm
    {

        /// <summary>
        /// Hides the base panel behind a plain confirm dialog when simple logon is set, or when the
        /// company name ends in " SUB" (compared case-insensitively) and is not the one excluded
        /// sub company. In that path the odometer is forced to "0" and night out to "No", so the
        /// emptiness checks in mbrLogoff_Click pass without the panel ever being shown.
        /// </summary>
        public void Show()
        {
            if (TsPersistentSettings.SimpleLogon.Value == "Yes" || (TsPersistentSettings.Company.Value.ToUpper().EndsWith(" SUB") && TsPersistentSettings.Company.Value.ToLower()!="ixrolix sub"))
            {
                if (TsMessageDialog.DisplayConfirm(null, "Are you sure you want to Logoff?", "Logoff", enmButtonColor.Green, enmSymbol.None, true))
                {
                    mbrLogoffOdo.Value = "0";
                    mbrNightOut.Value = "No";
                    // A new handler instance is built here because the one registered in the
                    // constructor is not reachable; setting ParentObject by hand gives it the form
                    // it casts to frmLogoff.
                    mbrLogoff_Click e = new mbrLogoff_Click();
                    e.ParentObject = this;
                    object Param1 = this, Param2 = 0, Param3 = 0;
                    e.EventFired(ref Param1, ref Param2, ref Param3);
                }
                else
                {
                    // Declining the confirm returns to the parent form rather than showing this
                    // panel.
                    mbrParentTsForm.Show();
                }
            }
            else
            {
                base.Show();
            }
        }

        /// <summary>
        /// Shows the odometer captured at logon, built from the LogonOdometer persistent setting,
        /// so the driver can compare it with the logoff value.
        /// </summary>
        public TsEntryButton mbrLogonOdo = new TsEntryButton("mbrLogonOdo", 0, 0, 220, 60, TsPersistentSettings.LogonOdometer, true, true);
        /// <summary>
        /// Numeric-only entry with no decimal point; later parsed as a double for the consistency
        /// check and as an Int32 for the report.
        /// </summary>
        public TsEntryButton mbrLogoffOdo = new TsEntryButton("mbrLogoffOdo", 0, 65, 220, 60, "Logoff Odometer", "", TsPersistentSetting.enmKeyBoardOption.NumericNoDecimal, "", null, true, false, true, false);
        /// <summary>
        /// Offers only "Yes" or "No"; an empty value blocks logoff, and "Yes" also requires a
        /// message.
        /// </summary>
        public TsEntryButton mbrNightOut = new TsEntryButton("mbrNightOut", 0, 130, 220, 60, "Night Out", "", TsPersistentSetting.enmKeyBoardOption.None, "", new string[] { "Yes", "No" }, false, false, true, false);
        /// <summary>
        /// Sits at the same position as mbrCustomMessage; the constructor adds only one of the two
        /// to the panel, depending on whether night-out message options exist.
        /// </summary>
        public TsEntryButton mbrMessage = new TsEntryButton("mbrMessage", 0, 200, 220, 60, "Message", "", TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, "\\Program Files\\QuadaBexTS\\CtrMessages.txt", null, false, false, false, false);
        /// <summary>
        /// The header falls back to an empty string when NightOutButtonHeader returns null; the
        /// options list comes from NightOutMessageOptions.
        /// </summary>
        public TsEntryButton mbrCustomMessage = new TsEntryButton("mbrCustomMessage", 0, 200, 220, 60, NightOutButtonHeader()??"", "", TsPersistentSetting.enmKeyBoardOption.None, "", NightOutMessageOptions(), false, false, false, false);
        /// <summary>
        /// Free text typed after a custom message is picked; the report joins it to mbrMessage as
        /// "message/free text".
        /// </summary>
        public string mbrFreeMessage = "";

        public TsNameValueLabel mbrDistanceTravelled = new TsNameValueLabel("mbrDistanceTravelled", 0, 0, 0, 0, "Distance Travelled", "", true);
        TsButton mbrEnterExpenses = new TsButton("mbrEnterExpenses", 0, 285, 220, 40, enmButtonColor.Blue, "Expenses", enmSymbol.None, true);
        public TsButton mbrLogoffButton = new TsButton("mbrLogoffButton", 0, 350, 220, 40, enmButtonColor.Green, "Logoff", enmSymbol.None, true);


        TsPictureBox mbrTotalDrivingLabel = new TsPictureBox("mbrTotalDrivingLabel", 10, 410, 40, 40, @"\program files\QuadaBexTS\bitmaps\SymbolWheel.bmp", false);
        TsPictureBox mbrTotalRestLabel = new TsPictureBox("mbrTotalRestLabel", 10, 480, 40, 40, @"\program files\QuadaBexTS\bitmaps\SymbolBed.bmp", false);
        TsPictureBox mbrTotalPOALabel = new TsPictureBox("mbrTotalPOALabel", 10, 550, 40, 40, @"\program files\QuadaBexTS\bitmaps\SymbolPOA.bmp", false);
        TsPictureBox mbrTotalWorkLabel = new TsPictureBox("mbrTotalWorkLabel", 10, 610, 40, 40, @"\program files\QuadaBexTS\bitmaps\SymbolHammers.bmp", false);
        TsLabel mbrTotalShiftLabel = new TsLabel("mbrTotalShiftLabel", "Tot", 0, 690, 60, 20, false, 0, 10, TsLabel.enmGravity.Default, false, false);
        TsLabel mbrDtrLabel = new TsLabel("mbrDtrLabel", "DTR", 0, 760, 60, 20, false, 0, 10, TsLabel.enmGravity.Default, false, false);

        TsTimeDisplay mbrTotalDrivingClock = new TsTimeDisplay("mbrTotalDrivingClock", 70, 400, 150, 60, 5);
        TsTimeDisplay mbrTotalRestClock = new TsTimeDisplay("mbrTotalRestClock", 70, 470, 150, 60, 5);
        TsTimeDisplay mbrTotalPOAClock = new TsTimeDisplay("mbrTotalPOAClock", 70, 540, 150, 60, 5);
        TsTimeDisplay mbrTotalWorkClock = new TsTimeDisplay("mbrTotalWorkClock", 70, 600, 150, 60, 5);
        TsTimeDisplay mbrTotalShiftclock = new TsTimeDisplay("mbrTotalShiftclock", 70, 670, 150, 60, 5);
        TsTimeDisplay mbrDtrclock = new TsTimeDisplay("mbrDtrclock", 70, 740, 150, 60, 5);

        /// <summary>
        /// The three expense values are filled by reference through frmExpensesEntry.ShowDialog,
        /// either from the Expenses button or from the mandatory-expense prompt at logoff.
        /// </summary>
        String mbrExpenses1 = "";
        String mbrExpenses2 = "";
        String mbrExpenses3 = "";
        /// <summary>
        /// Receipt photo lists are appended on every expense dialog, so several visits build up one
        /// string; trailing '|' characters are trimmed when the report is queued.
        /// </summary>
        String mbrExpenseReceiptPhotoList = "";

        public frmLogoff(TsForm ParentForm) : base(ParentForm, "Logoff")
        {

            // With outgoing data disabled, none of the entry buttons are added; only the logoff
            // button and the clocks appear, and the click handler skips all validation.
            if (TsCommunications.OutgoingDataEnabled())
            {
                if ((TsJobData.TachoAndWorkingTimeEnabled() ||
                    (TsPersistentSettings.Company.Value.ToLower()).Trim()=="ixrolix sub") &&
                    !TsStateSettings.HideOdometer)
                {
                    // The odometer pair is shown only with tacho/working-time data or the one
                    // named sub company, and only while the odometer is not hidden; otherwise both
                    // are set to "0" so the empty-odometer check passes.
                    Panel.AddObjects(new TsObject[] { mbrLogonOdo, mbrLogoffOdo });
                }
                else
                {
                    mbrLogonOdo.Value = "0";
                    mbrLogoffOdo.Value = "0";
                }

                // When night out is not checked, "No" is preset so the night-out emptiness check
                // in the click handler still passes.
                if (TsCommunications.DontCheckNightOut)
                {
                    mbrMessage.Visible = false;
                    mbrCustomMessage.Visible = false;
                    mbrNightOut.Value = "No";
                }
                else
                {
                    // A null options list means free-form message entry; a non-null list swaps in
                    // the picker button, whose handler copies the pick into mbrMessage.
                    if (TsCommunications.NightOutMessageOptions()==null)
                    {
                        mbrMessage.Visible = true;
                        mbrCustomMessage.Visible = false;
                        Panel.AddObject(mbrMessage);
                    }
                    else
                    {
                        mbrMessage.Visible = false;
                        mbrCustomMessage.Visible = true;
                        Panel.AddObject(mbrCustomMessage);
                    }
                    Panel.AddObject(mbrNightOut);
                }

                // Distance travelled is shown only for two specific database keys, formatted to
                // one decimal place, for example 12.345 becomes "12.3 Km".
                if (TsCommunications.DatabaseKey().Equals("DFDSLOG") || TsCommunications.DatabaseKey().Equals("ANTTEST"))
                {
                    mbrDistanceTravelled.Value = TsUtils.toDouble(TsPersistentSettings.DistanceTravelledToday.ToString()).ToString("0.0") + " Km";
                    Panel.AddObject(mbrDistanceTravelled);
                }


                string Exp1 = "";
                string Exp2 = "";
                string Exp3 = "";

                TsJobData.GetExpensesTypes(ref Exp1, ref Exp2, ref Exp3);
                // The Expenses button appears only if at least one of the three expense types is
                // configured.
                if (!String.IsNullOrEmpty(Exp1) || !String.IsNullOrEmpty(Exp2) || !String.IsNullOrEmpty(Exp3))
                {
                    Panel.AddObject(mbrEnterExpenses);
                }
            }

            Panel.AddObject(mbrLogoffButton);

            Panel.AddObjects(new TsObject[] { mbrTotalDrivingLabel, mbrTotalDrivingClock });

            Panel.AddObjects(new TsObject[] { mbrTotalRestLabel, mbrTotalRestClock });

            Panel.AddObjects(new TsObject[] { mbrTotalPOALabel, mbrTotalPOAClock });

            Panel.AddObjects(new TsObject[] { mbrTotalWorkLabel, mbrTotalWorkClock });

            Panel.AddObjects(new TsObject[] { mbrTotalShiftLabel, mbrTotalShiftclock });

            // The driving-time-remaining clock is left out only when the GPS option is exactly "NO
            // GPS".
            if (TsPlatform.PlatformGps.Instance.CurrentGpsOption() != "NO GPS")
            {
                Panel.AddObjects(new TsObject[] { mbrDtrLabel, mbrDtrclock });
            }

            // Clocks are set once here and are not refreshed while the panel stays open.
            SetTimes();

            // Passing this as the second argument is what lets each handler reach the form through
            // ParentObject.
            mbrLogoffButton.Click.AddEventHandler(new mbrLogoff_Click(), this);
            mbrEnterExpenses.Click.AddEventHandler(new mbrEnterExpenses_Click(), this);
            mbrNightOut.ValueChanged.AddEventHandler(new mbrNightOut_ValueChanged(), this);
            mbrCustomMessage.ValueChanged.AddEventHandler(new mbrCustomMessage_ValueChanged(), this);

            // In job preview mode the logoff runs straight away with null parameters, before the
            // driver can touch the panel.
            if (TsCommunications.isInJobPreviewMode())
            {
                object Param1 = null;
                this.mbrLogoffButton.Click.Fire(ref Param1, ref Param1, ref Param1);
            }
        }

        /// <summary>
        /// Runs the full logoff: validation and reporting only when outgoing data is enabled,
        /// followed by cleanup and navigation, which always run.
        /// </summary>
        private class mbrLogoff_Click : TsPlatform.TsEvent.EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {

                frmLogoff LocalParentForm = (frmLogoff)ParentObject;

                if (TsCommunications.OutgoingDataEnabled())
                {
                    if (TsCommunications.FuelGaugeEnabled())
                    {
                        LocalParentForm.Hide();

                        frmFuelGauge FuelGaugeForm = new frmFuelGauge(null,false);

                        // Cancelling the fuel gauge dialog (result 5) re-shows the panel and
                        // abandons logoff.
                        if (FuelGaugeForm.ShowDialog(false) == 5) //5 = Cancel
                        {
                            LocalParentForm.Show();
                            return; // do not continue with logoff
                        }

                        // An empty logon gauge reading counts as 0.
                        int logonValue = int.Parse(TsPersistentSettings.LogonFuelGauge.Value == "" ? "0" : TsPersistentSettings.LogonFuelGauge.Value);
                        int logoffValue = int.Parse(TsPersistentSettings.LogoffFuelGauge.Value);

                        // Gauge readings are compared only when no pump, bulk or other fuel was
                        // entered. For example, logon 3 and logoff 5 means the gauge rose with no
                        // fuel recorded, so logoff is refused; equal readings are refused too.
                        if (String.IsNullOrEmpty(TsPersistentSettings.PumpFuel.Value) &&
                            String.IsNullOrEmpty(TsPersistentSettings.BulkFuel.Value) &&
                            String.IsNullOrEmpty(TsPersistentSettings.OtherFuel.Value))
                        {
                            //No Fuel Entered
                            if (logonValue < logoffValue)
                            {
                                TsMessageDialog.DisplayOk(LocalParentForm, "The fuel gauge you entered at logon was lower and no fuel has been entered. " +
                                    "Please enter fuel before logging off.", "Message", true);
                                return;
                            }
                            else if (logonValue == logoffValue)
                            {
                                TsMessageDialog.DisplayOk(LocalParentForm, "The fuel gauge you entered at logoff must be different from the fuel entered at logon. " +
                                    "Please enter a correct fuel before logging off.", "Message", true);
                                return;
                            }
                        }
                    }
                    if (String.IsNullOrEmpty(LocalParentForm.mbrNightOut.Value))
                    {
                        TsMessageDialog.DisplayOk(LocalParentForm, "Please enter Yes or No for Night Out", "Message", true);
                        return;
                    }

                    // This single check covers both message modes, because the custom-message
                    // handler copies its selection into mbrMessage.
                    if ((LocalParentForm.mbrNightOut.Value == "Yes") && (String.IsNullOrEmpty(LocalParentForm.mbrMessage.Value)))
                    {
                        TsMessageDialog.DisplayOk(LocalParentForm, "Please enter the location of the night out in the Message box", "Message", true);
                        return;
                    }

                    if (String.IsNullOrEmpty(LocalParentForm.mbrLogoffOdo.Value))
                    {
                        TsMessageDialog.DisplayOk(LocalParentForm, "Please enter the odometer value", "Message", true);
                        return;
                    }

                    // A fuel amount with no matching odometer blocks logoff; the bulk check is
                    // skipped when fuel card entry is shown or bulk and other fuel are hidden, and
                    // the other-fuel check is skipped only in the latter case.
                    if (!String.IsNullOrEmpty(TsPersistentSettings.PumpFuel.Value) &&
                             String.IsNullOrEmpty(TsPersistentSettings.PumpOdo.Value))
                    {
                        TsMessageDialog.DisplayOk(LocalParentForm, "Zenvitec cannot log you off because there is no odometer value for " + TsCommunications.FuelName(1), "Message", true);
                        return;
                    }

                    if (!String.IsNullOrEmpty(TsPersistentSettings.BulkFuel.Value) &&
                        String.IsNullOrEmpty(TsPersistentSettings.BulkOdo.Value) &&
                        !TsCommunications.ShowFuelCardEntry() &&
                        !TsCommunications.HideBulkAndOtherFuel())
                    {
                        TsMessageDialog.DisplayOk(LocalParentForm, "Zenvitec cannot log you off because there is no odometer value for " + TsCommunications.FuelName(2), "Message", true);
                        return;
                    }

                    if (!String.IsNullOrEmpty(TsPersistentSettings.OtherFuel.Value) &&
                        String.IsNullOrEmpty(TsPersistentSettings.OtherOdo.Value) &&
                        !TsCommunications.HideBulkAndOtherFuel())
                    {
                        TsMessageDialog.DisplayOk(LocalParentForm, "Zenvitec cannot log you off because there is no odometer value for " + TsCommunications.FuelName(3), "Message", true);
                        return;
                    }

                    // Mandatory fuel applies except for the one named sub company. Answering "Yes"
                    // opens fuel entry and aborts if fuel still counts as missing; answering "No"
                    // fills each empty fuel with "0" and the logon odometer, so the report carries
                    // explicit zero entries.
                    if (TsCommunications.FuelEntryIsMandatory() && !hasFuelBeenEntered() && (TsPersistentSettings.Company.Value.ToLower() != "ixrolix sub"))
                    {
                        LocalParentForm.Hide();
                        if (TsMessageDialog.DisplayYesNo(null, "Do you have unentered fuel?"))
                        {
                            new frmFuelEntry(null).ShowDialog(false);
                            if (!hasFuelBeenEntered())
                            {
                                LocalParentForm.Show();
                                return;
                            }
                        }
                        else
                        {
                            // add default fuel entries.
                            if (String.IsNullOrEmpty(TsPersistentSettings.PumpFuel.Value))
                            {
                                TsPersistentSettings.PumpFuel.Value = "0";
                                TsPersistentSettings.PumpOdo.Value = TsPersistentSettings.LogonOdometer.Value;

                            }
                            if (String.IsNullOrEmpty(TsPersistentSettings.BulkFuel.Value))
                            {
                                TsPersistentSettings.BulkFuel.Value = "0";
                                TsPersistentSettings.BulkOdo.Value = TsPersistentSettings.LogonOdometer.Value;
                            }
                            if (String.IsNullOrEmpty(TsPersistentSettings.OtherFuel.Value))
                            {
                                TsPersistentSettings.OtherFuel.Value = "0";
                                TsPersistentSettings.OtherOdo.Value = TsPersistentSettings.LogonOdometer.Value;
                            }
                        }
                    }

                    string Exp1 = "";
                    string Exp2 = "";
                    string Exp3 = "";

                    TsJobData.GetExpensesTypes(ref Exp1, ref Exp2, ref Exp3);
                    // Only configured expense types with an empty value count as missing; the same
                    // test is repeated after the dialog to decide whether to abort.
                    if (TsCommunications.ExpensesEntryIsMandatory())
                    {
                        if ((!String.IsNullOrEmpty(Exp1) && (String.IsNullOrEmpty(LocalParentForm.mbrExpenses1))) ||
                            (!String.IsNullOrEmpty(Exp2) && (String.IsNullOrEmpty(LocalParentForm.mbrExpenses2))) ||
                             (!String.IsNullOrEmpty(Exp3) && (String.IsNullOrEmpty(LocalParentForm.mbrExpenses3))))
                        {
                            // Hide is guarded because the form may already be hidden by the fuel
                            // prompt above.
                            if (LocalParentForm.Visible)
                            {
                                LocalParentForm.Hide();
                            }
                            if (TsMessageDialog.DisplayYesNo(null, "Do you have unentered expenses?"))
                            {
                                frmExpensesEntry ExpensesForm = new frmExpensesEntry(null);
                                ExpensesForm.ShowDialog(ref LocalParentForm.mbrExpenses1, ref LocalParentForm.mbrExpenses2, ref LocalParentForm.mbrExpenses3);
                                LocalParentForm.mbrExpenseReceiptPhotoList += ExpensesForm.getReceiptPhotoList();
                                if ((!String.IsNullOrEmpty(Exp1) && (String.IsNullOrEmpty(LocalParentForm.mbrExpenses1))) ||
                                   (!String.IsNullOrEmpty(Exp2) && (String.IsNullOrEmpty(LocalParentForm.mbrExpenses2))) ||
                                   (!String.IsNullOrEmpty(Exp3) && (String.IsNullOrEmpty(LocalParentForm.mbrExpenses3))))
                                {
                                    LocalParentForm.Show();
                                    return;
                                }

                            }
                            else
                            {
                                // Declining the prompt records "0" for each missing expense, so
                                // the report always has a value for every configured type.
                                if (!String.IsNullOrEmpty(Exp1) && (String.IsNullOrEmpty(LocalParentForm.mbrExpenses1)))
                                {
                                    LocalParentForm.mbrExpenses1 = "0";
                                }
                                if (!String.IsNullOrEmpty(Exp2) && (String.IsNullOrEmpty(LocalParentForm.mbrExpenses2)))
                                {
                                    LocalParentForm.mbrExpenses2 = "0";
                                }
                                if (!String.IsNullOrEmpty(Exp3) && (String.IsNullOrEmpty(LocalParentForm.mbrExpenses3)))
                                {
                                    LocalParentForm.mbrExpenses3 = "0";
                                }
                            }

                        }

                    }

                    // Elapsed time since the logon timestamp. Subtracting the shift total gives
                    // time not booked to any tacho state; for example, 8h since logon with 7h30
                    // booked leaves 30 minutes, which the report adds to OtherTime.
                    PlatformTimeSpan DrivingTimeLogoff = PlatformDateTime.Now().Subtract(new PlatformDateTime(TsPersistentSettings.LogonTimestamp.Value));

                    PlatformTimeSpan TimeTravelling = DrivingTimeLogoff.Subtract(TsTimeManagement.TotalTimeThisShift());


                    // A blank logon odometer counts as 0 for the comparison below.
                    double LogonOdometerAsInt = 0;
                    if (!String.IsNullOrEmpty(TsPersistentSettings.LogonOdometer.Value.Trim()))
                    {
                        LogonOdometerAsInt = double.Parse(TsPersistentSettings.LogonOdometer.Value, System.Globalization.CultureInfo.InvariantCulture);
                    }

                    double LogoffOdometerAsInt = double.Parse(LocalParentForm.mbrLogoffOdo.Value, System.Globalization.CultureInfo.InvariantCulture);

                    // only check the odometer when it is displayed
                    if (LocalParentForm.Panel.Contains(LocalParentForm.mbrLogoffOdo))
                    {
                        // Flags a logoff reading below the logon reading, or more than 1500 above
                        // it; for example, logon 1000 and logoff 2600 differ by 1600 and are
                        // flagged. Depending on ForceCorrectOdometerEntry, the driver must correct
                        // it or may confirm and continue.
                        if (LogoffOdometerAsInt < LogonOdometerAsInt || (LogoffOdometerAsInt - LogonOdometerAsInt) > 1500) // working time directive definition
                        {
                            string Message = "The Logon Odometer value of {" + TsPersistentSettings.LogonOdometer.Value + "} is inconsistent with the Logoff Odometer value of {" + LocalParentForm.mbrLogoffOdo.Value + "}.";

                            if (TsCommunications.ForceCorrectOdometerEntry())
                            {
                                TsMessageDialog.DisplayOk(LocalParentForm, Message, "Message", true);
                                return;

                            }
                            else
                            {
                                if (!TsMessageDialog.DisplayYesNo(LocalParentForm, Message + " Would you like to continue?", true))
                                {
                                    return;
                                }
                            }
                        }
                    }


                    // Handle logff checklist popup, but go straight through if the checklist file is missing because we will want to close the connection and hide this panel
                    string checkListFolder = TsDefectCategories.getFolder("Logoff", TsPersistentSettings.VehicleType.Value, null);
                    // Starts as an empty array and is filled by reference; the checklist is shown
                    // only when a defect result exists and the vehicle type's logoff checklist
                    // folder has content.
                    TsCommunications.DefectStruct[] currentDefects = new TsCommunications.DefectStruct[] { };
                    string defectNumbers = "";
                    TsCommunications.VehicleDefectCheck(TsPersistentSettings.Cab.Value, TsPersistentSettings.Trailer.Value, ref currentDefects, ref defectNumbers, true);
                    if (currentDefects != null && !String.IsNullOrEmpty(checkListFolder) && TsDefectCategories.getCategory(checkListFolder).FileHasContent())
                    {
                        new frmCheckList(LocalParentForm, CheckTypes.Logoff, currentDefects, TsPersistentSettings.Cab.Value, TsPersistentSettings.Trailer.Value, "Logoff", null).ShowDialog(false);
                    }
                    else
                    {
                        // Without a checklist the panel is hidden and the please-wait form covers
                        // the reporting step that follows.
                        LocalParentForm.Hide();
                        TsPleaseWaitForm.Show(null, "");
                    }

                    // The logoff report is queued only when no PIN login value is stored.
                    if (TsCommunications.OutgoingDataEnabled() && String.IsNullOrWhiteSpace(TsPersistentSettings.PinLoginValue.Value))
                    {
                        try
                        {
                            // Both odometers are reduced to integers for the report, and any
                            // reading that does not parse becomes 0 instead of stopping logoff.
                            int LogoffOdo = 0;
                            int LogonOdo = 0;

                            Int32.TryParse(LocalParentForm.mbrLogoffOdo.Value, out LogoffOdo);

                            try
                            {
                                LogoffOdo = Int32.Parse(LocalParentForm.mbrLogoffOdo.Value);
                            }
                            catch
                            {
                                LogoffOdo = 0;
                            }

                            try
                            {
                                LogonOdo = Int32.Parse(TsPersistentSettings.LogonOdometer.Value);
                            }
                            catch
                            {
                                LogonOdo = 0;
                            }

                            // send the failed translations first.
                            if (!String.IsNullOrWhiteSpace(TsPersistentSettings.FailedTranslations.Value))
                            {
                                // Failed translations are queued ahead of the report, then cleared
                                // so they are not queued again at the next logoff.
                                QueueFailedTranslations();
                                TsPersistentSettings.FailedTranslations.Value = "";
                            }


                            // The rest-time argument is a zero span, OtherTime includes the
                            // unbooked travelling time, and night out is sent as a boolean true
                            // only for an exact "Yes".
                            QueueLogoffReport(PlatformDateTime.Now(),
                             DrivingTimeLogoff,
                             new PlatformTimeSpan(0L),
                               TsTimeManagement.TimeThisShift(TsTimeManagement.enmTachoStates.Driving),
                               TsTimeManagement.TimeThisShift(TsTimeManagement.enmTachoStates.Rest),
                               TsTimeManagement.TimeThisShift(TsTimeManagement.enmTachoStates.OtherTime).Add(TimeTravelling),
                               TsTimeManagement.TimeThisShift(TsTimeManagement.enmTachoStates.POA),
                               LogoffOdo, LogonOdo,
                               TsPersistentSettings.PumpFuel.Value,
                               TsPersistentSettings.BulkFuel.Value,
                               TsPersistentSettings.OtherFuel.Value,
                               TsPersistentSettings.PumpOdo.Value,
                               TsPersistentSettings.BulkOdo.Value,
                               TsPersistentSettings.OtherOdo.Value,
                               LocalParentForm.mbrNightOut.Value == "Yes",
                               LocalParentForm.mbrMessage.Value + "/" + LocalParentForm.mbrFreeMessage,
                               LocalParentForm.mbrExpenses1,
                               LocalParentForm.mbrExpenses2,
                               LocalParentForm.mbrExpenses3,
                               "",
                               LocalParentForm.mbrExpenseReceiptPhotoList.TrimEnd('|'));




                        }
                        catch (Exception LogoffException)
                        {
                            // Any failure while building or queuing the report becomes a queued
                            // diagnostic email, and logoff carries on with cleanup.
                            QueueDiagnosticEmail(new PlatformException(LogoffException,""));
                        }

                    }

                    TsPleaseWaitForm.Close();

                }

                // Null means either no uncompleted legs or a failure while reading them; in both
                // cases no warning is queued.
                int[] uncompletedLegsForToday = getUncompletedLegsForToday();
                if (SendLogoffWarnings && uncompletedLegsForToday != null)
                {
                    QueueLogoffWarning(TsCommunications.DatabaseKey(), TsCommunications.UserKey(), uncompletedLegsForToday);
                }


                // Tracking is stopped only when logged-off tracking is disabled, the tracking
                // module is enabled and the minimum tracking duration has been reached; the GPS
                // stops reporting and the power mode returns to default.
                if (!TsJobData.LoggedOffTrackingEnabled() && TsJobData.TrackingModuleEnabled() && TsContinuousTracking.UpdateMinimumTrackingDurationReached())
                {
                    PlatformGps TheGps = PlatformGps.Instance;
                    PlatformPowerStatus ThePowerStatus = new PlatformPowerStatus();
                    TheGps.StopReporting();
                    ThePowerStatus.SetPowerMode(PlatformPowerStatus.enmPowerMode.DefaultPowerMode);
                    TsContinuousTracking.DeleteContinuousTrackingLogonTimestamp();
                    TsContinuousTracking.ResetMinimumTrackingDuration();
                }

                TsContinuousTracking.StoreLogoffTimestamp(DateTime.Now);

                TsJobData.ClearJobData();
                TsHolidayData.ClearHolidayData();
                // A job number filter logon clears the stored username, password, PIN and auto
                // logon, so the next logon starts from scratch.
                if (!String.IsNullOrEmpty(TsPersistentSettings.JobNumberFilter.Value))
                {
                    TsPersistentSettings.JobNumberFilter.Value = "";
                    TsPersistentSettings.Username.Value = "";
                    TsPersistentSettings.LogonPassword.Value = "";
                    TsPersistentSettings.AutoLogon.Value = "No";
                    TsPersistentSettings.PinLoginValue.Value = "";
                }
                // Database keys starting with this prefix, compared in upper case, always lose the
                // stored password at logoff.
                if (TsCommunications.DatabaseKey().ToUpper().StartsWith("ALVIRIO"))
                {
                    TsPersistentSettings.LogonPassword.Value = "";
                }

                TsPersistentSettings.VehicleEmpty.Value = "-1";
                // Deleting the session file removes the saved connection session for the next
                // start.
                PlatformFile ConnectionFile = new PlatformFile(@"CtrTsSession.txt", false);
                ConnectionFile.Delete();

                frmClaimForm.CurrentData = null;

                TsLogonFlag.LoggedOn = false;
                // Fuel values are cleared only after the report has read them, including any "0"
                // defaults added above.
                clearFuels();

                TsTimeManagement.SetModeToWork();

                // The log commit and message delivery threads are started before the
                // outgoing-queue check, so delivery may already be draining the queue.
                LocalParentForm.startLogoffThreads();

                // With data still queued, the outgoing-queue form stays up and OnDataQueueEmpty
                // picks the next screen; otherwise the next screen is chosen right away.
                if (TsCommunications.OutgoingDataQueueCount() > 0 && TsCommunications.OutgoingDataEnabled())
                {
                    frmOutgoingQueue OutgoingDataForm = new frmOutgoingQueue(TsForm.TopLevelForm, "Please leave the device switched on whilst outgoing data is being sent.");
                    OutgoingDataForm.QueueEmpty += OnDataQueueEmpty;
                    OutgoingDataForm.Show(false);
                }
                else
                {
                    if (TsPlatform.PlatformDeviceDetails.LockdownIsHomeScreen())
                    {
                        new frmTurnOff(TsForm.TopLevelForm).Show(false);
                    }
                    else
                    {
                        TsForm.TopLevelForm.Show(false);
                    }
                }
                // Closing quietly ends this panel whichever screen was chosen.
                LocalParentForm.CloseQuietly();
            }

            /// <summary>
            /// Called by the outgoing-queue form once the queue drains; it closes that form and
            /// makes the same lockdown-based choice of next screen as the direct path.
            /// </summary>
            private void OnDataQueueEmpty(frmOutgoingQueue outgoingDataForm)
            {
                outgoingDataForm.Close();
                if (TsPlatform.PlatformDeviceDetails.LockdownIsHomeScreen())
                {
                    new frmTurnOff(TsForm.TopLevelForm).Show(false);
                }
                else
                {
                    TsForm.TopLevelForm.Show(false);
                }
            }


            /// <summary>
            /// True when pump fuel is set and either bulk and other fuel are hidden or both are
            /// empty. For example, pump "40" with empty bulk and other gives true; pump "" gives
            /// false whatever else is set.
            /// </summary>
            private bool hasFuelBeenEntered()
            {
                return !(String.IsNullOrEmpty(TsPersistentSettings.PumpFuel.Value))
                    && (TsCommunications.HideBulkAndOtherFuel() ||
                    (String.IsNullOrEmpty(TsPersistentSettings.BulkFuel.Value)
                    && String.IsNullOrEmpty(TsPersistentSettings.OtherFuel.Value)));
            }

            /// <summary>
            /// Blanks every fuel amount and fuel odometer so the next logon starts with no fuel
            /// recorded.
            /// </summary>
            private void clearFuels()
            {
                TsPersistentSettings.PumpFuel.Value = "";
                TsPersistentSettings.PumpOdo.Value = "";
                TsPersistentSettings.BulkFuel.Value = "";
                TsPersistentSettings.BulkOdo.Value = "";
                TsPersistentSettings.OtherFuel.Value = "";
                TsPersistentSettings.OtherOdo.Value = "";
            }
        
            private int[] getUncompletedLegsForToday()
            {
                // send any uncompleted legs for today as a log off warning
                List<int> uncompletedLegsToday = new List<int>();
                try
                {
                    // A throwaway panel and button list are built only so GetJobButtonList can
                    // fill them with today's job legs.
                    TsButtonList AllDataButtonList = new TsButtonList(new TsPanel("", 0, 1, 2, 3, 4, TsPanel.enmScrollOptions.NotScrollable, TsPanel.enmBackoutOptions.DisableBackout, null), 0);
                    TsJobData.GetJobButtonList(ref AllDataButtonList, TsPlatform.PlatformDateTime.Now().Date());
                    for (int LoopCounter = 0; LoopCounter < AllDataButtonList.ButtonCount(); LoopCounter++)
                    {
                        // Any leg whose button is not blue is counted as uncompleted, and its
                        // LegKey comes from the button tag.
                        if (AllDataButtonList.GetButton(LoopCounter).ButtonColor != enmButtonColor.Blue)
                        {
                            uncompletedLegsToday.Add(((TsJobData.JobDataStructure)AllDataButtonList.ButtonTag(LoopCounter)).LegKey);
                        }
                    }
                }
                catch { }
                // An empty list is returned as null, which the caller treats as "send no warning";
                // an exception part way through still returns the legs collected so far.
                if (uncompletedLegsToday.Count != 0)
                {
                    return uncompletedLegsToday.ToArray();
                }
                return null;
            }



        }
        


        // event handlers for controls

        private class mbrCustomMessage_ValueChanged : TsPlatform.TsEvent.EventHandler
        {
            /// <summary>
            /// Copies the picked option into mbrMessage so the night-out check and the report see
            /// it, then opens a keyboard pre-filled with the previous free text, so reopening keeps
            /// earlier wording.
            /// </summary>
            public override void EventFired(ref object Param1)
            {
                frmLogoff LocalParentForm = (frmLogoff)ParentObject;
                LocalParentForm.mbrMessage.Value = LocalParentForm.mbrCustomMessage.Value;

                LocalParentForm.mbrFreeMessage = TsKeyboardDialog.Display(LocalParentForm, LocalParentForm.mbrFreeMessage, "Message",
                    TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, false, true,
                    TsPersistentSetting.enmKeyBoardOption.None, false, true);
            }
        }

        private class mbrNightOut_ValueChanged : TsPlatform.TsEvent.EventHandler
        {
            /// <summary>
            /// Only in picker mode does a night-out change swap buttons: "yes" shows the picker,
            /// "no" shows the plain message; any other value hides both.
            /// </summary>
            public override void EventFired(ref object Param1)
            {
                frmLogoff LocalParentForm = (frmLogoff)ParentObject;
                if (NightOutMessageOptions() != null)
                {
                    LocalParentForm.mbrCustomMessage.Visible = (LocalParentForm.mbrNightOut.Value.ToLower() == "yes");
                    LocalParentForm.mbrMessage.Visible = (LocalParentForm.mbrNightOut.Value.ToLower() == "no");
                }
            }
        }

        private class mbrEnterExpenses_Click : TsPlatform.TsEvent.EventHandler
        {
            /// <summary>
            /// The same expense fields are passed by reference, so values entered here satisfy the
            /// mandatory-expense check at logoff; each visit appends more receipt photos.
            /// </summary>
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                frmLogoff LocalParentForm = (frmLogoff)ParentObject;

                frmExpensesEntry ExpensesForm = new frmExpensesEntry(LocalParentForm);
                ExpensesForm.ShowDialog(ref LocalParentForm.mbrExpenses1, ref LocalParentForm.mbrExpenses2, ref LocalParentForm.mbrExpenses3);
                LocalParentForm.mbrExpenseReceiptPhotoList += ExpensesForm.getReceiptPhotoList();

            }
        }



        // -------------------------------------------

        #region utility functions

        private void SetTimes()
        {
            // Each clock shows this shift's time for one tacho state; the shift clock uses the
            // total across states and the DTR clock uses driving time remaining.
            mbrTotalDrivingClock.setTimeValue(TsTimeManagement.TimeThisShift(TsTimeManagement.enmTachoStates.Driving));
            mbrTotalWorkClock.setTimeValue(TsTimeManagement.TimeThisShift(TsTimeManagement.enmTachoStates.OtherTime));
            mbrTotalRestClock.setTimeValue(TsTimeManagement.TimeThisShift(TsTimeManagement.enmTachoStates.Rest));
            mbrTotalPOAClock.setTimeValue(TsTimeManagement.TimeThisShift(TsTimeManagement.enmTachoStates.POA));
            mbrTotalShiftclock.setTimeValue(TsTimeManagement.TotalTimeThisShift());
            mbrDtrclock.setTimeValue(TsTimeManagement.DrivingTimeRemaining());
        }

        #endregion


        #region process functions

        /// <summary>
        /// Both threads are started and not awaited, so logoff carries on while logs are committed
        /// and queued messages are delivered.
        /// </summary>
        private void startLogoffThreads()
        {
            // Committing logs runs on every logoff, whether or not outgoing data is enabled.
            System.Threading.Thread clearLogs = new System.Threading.Thread(TsLogger.CommitLogs);
            clearLogs.Start();

            if (TsCommunications.OutgoingDataEnabled())
            {
                if (TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.FileUpload))
                {
                    TsLogger.LogGeneralLog("Attempt Deliver being called from startLogoffThreads()");
                }
                // Delivery is attempted only when outgoing data is enabled, and it is logged first
                // when file-upload debugging is on.
                System.Threading.Thread attIt = new System.Threading.Thread(TsCommunications.AttemptDeliverMessages);
                attIt.Start();
            }
        }


        #endregion

    }
}
