/*
 * Shows one job's label slots as buttons and records which barcodes were scanned or typed in. The
 * constructor builds numbered "Not captured" slots from job quantities, or "Item n" slots from
 * company-supplied barcode lists, and then replays saved scans through updateBarcodeList. Scans
 * and manual entries go through takeActionOnBarcode, which checks a code, finds its job and slot,
 * turns that button green and tags it "position/barcode/ticks". On back-out the tags of each job
 * are joined with ";" and stored in the job record, which is the same format
 * RetrieveUpdateBarcodeList parses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using TsPlatform;

namespace TelveTix
{
    public class frmJobBarcodes : TsPanelForm
    {
        /// <summary>
        /// Job record being edited; formBackedOut writes the collected barcodes into this copy and
        /// passes it to RecordBarcodes by reference.
        /// </summary>
        TsJobData.JobDataStructure mbrJobStruct;
        /// <summary>
        /// Set once in the constructor; it decides how codes are checked and how slot positions are
        /// found.
        /// </summary>
        enmBarcodeType mbrBarcodeType = enmBarcodeType.Unset;
        public enum enmBarcodeType { Unset, Zenvitec, CompanySupplied }
        /// <summary>
        /// Per job number, the ordered slot buttons: index i holds item i+1, and each button's Tag
        /// carries that slot's saved state.
        /// </summary>
        Dictionary<string, List<TsButton>> mbrBarcodes = new Dictionary<string, List<TsButton>>();

        public frmJobBarcodes(TsForm ParentForm, ref TsJobData.JobDataStructure theJobStruct) : base(ParentForm, "Labels", TsPanel.enmBackoutOptions.EnableBackout, true)
        {
            // Build up the list view
            mbrJobStruct = theJobStruct;
            Panel.AddObject(new TsButton("mbrScan", "Scan", true, TsDrawingEnums.enmButtonColor.Amber, TsDrawingEnums.enmSymbol.None).Click.AddEventHandler(scanButtonClicked));
            // Manual entry is offered only when the setting string is exactly "true".
            if (TsPersistentSettings.EnableManualBarcodeEntry.Value == "true")
                Panel.AddObject(new TsButton("mbrScan", "Manual Entry", true, TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None).Click.AddEventHandler(manualEntryClicked));

            // Company-supplied codes take precedence. Each comma-separated code becomes a gray
            // "Item n" button tagged "n - [code]", so "A1,B2" gives the tags "1 - [A1]" and "2 -
            // [B2]".
            if (TsJobData.hasCompanySuppliedBarcodes(theJobStruct))
            {
                mbrBarcodeType = enmBarcodeType.CompanySupplied;
                // The job has company supplied barcodes
                Dictionary<string, string> barcodes = TsJobData.getJobsAndCompanySuppliedBarcodes(theJobStruct);
                string[] separateAdjobs = theJobStruct.Reference.Split('|');
                int count = 0;

                foreach (string job in barcodes.Keys)
                {
                    // A job heading appears only when the record covers more than one job. It
                    // appends the matching '|'-separated part of Reference when that part is not
                    // blank.
                    if (barcodes.Keys.Count > 1) Panel.AddObject(new TsLabel("mbrJobNo", (separateAdjobs[count].Trim() == "" ? job : job + " - " + separateAdjobs[count++])));

                    string[] barcodeArray = barcodes[job].Split(',');
                    for (int i = 0; i < barcodeArray.Length; i++)
                    {
                        // The list for a job is created on its first item, so a job with no codes
                        // gets no entry in mbrBarcodes.
                        if (i == 0) mbrBarcodes.Add(job, new List<TsButton>());

                        mbrBarcodes[job].Add(new TsButton("mbrBarcode" + (i + 1).ToString(), "Item " + (i + 1), false, TsDrawingEnums.enmButtonColor.Gray, TsDrawingEnums.enmSymbol.None));
                        mbrBarcodes[job][i].Tag = (i + 1).ToString() + " - [" + barcodeArray[i] + "]";
                        Panel.AddObject(mbrBarcodes[job][i].Click.AddEventHandler(new mbrJobItem_Click(), this));
                    }
                }
            }
            else
            {
                mbrBarcodeType = enmBarcodeType.Zenvitec;
                // Quantity-based jobs get one untagged "n - Not captured" button per unit. A
                // quantity of 0 adds no entry for that job, so no scan can match it.
                Dictionary<string, int> jqList = TsJobData.getJobsAndQuantities(theJobStruct); // dictionary of jobs and quantities

                string[] separateAdjobs = theJobStruct.Reference.Split('|');
                int count = 0;

                foreach (string job in jqList.Keys)
                {
                    if (jqList.Keys.Count > 1) Panel.AddObject(new TsLabel("mbrJobNo", (separateAdjobs[count].Trim() == "" ? job : job + " - " + separateAdjobs[count++])));

                    for (int i = 0; i < jqList[job]; i++)
                    {
                        if (i == 0) mbrBarcodes.Add(job, new List<TsButton>()); // If no barcodes for Adjob, create new list of TsButtons

                        mbrBarcodes[job].Add(new TsButton("mbrBarcode" + (i + 1).ToString(), (i + 1).ToString() + " - Not captured", false, TsDrawingEnums.enmButtonColor.Gray, TsDrawingEnums.enmSymbol.None));
                        Panel.AddObject(mbrBarcodes[job][i].Click.AddEventHandler(new mbrJobItem_Click(), this));
                    }
                }
            }
            // Saved scans are replayed only after all slots exist, so restored barcodes land on
            // the existing buttons.
            RetrieveUpdateBarcodeList(theJobStruct);
            BackOut.AddEventHandler(formBackedOut);
        }

        void manualEntryClicked()
        {
            // Blank or cancelled input is ignored. Otherwise the typed text follows the same path
            // as a scanned code.
            string manualEntry = TsKeyboardDialog.Display(this, "", "Manual entry", TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, false, true);
            if (string.IsNullOrWhiteSpace(manualEntry)) return;

            Barcode enteredBarcode = new Barcode(manualEntry);
            TsLogger.LogGeneralLog("Manual Barcode Entered: " + enteredBarcode.RawValue);
            takeActionOnBarcode(enteredBarcode);
        }
        void scanButtonClicked()
        {
            // Call QR code scanner and wait for the result

            PlatformQRCodeCapture pqrc = new PlatformQRCodeCapture();
            // awaitCaptureResult blocks until the scanner returns. An empty result means nothing
            // was captured and is dropped.
            pqrc.captureQRCode();
            pqrc.awaitCaptureResult();
            string result = pqrc.Result;
            if (string.IsNullOrWhiteSpace(result)) return;

            Barcode scannedBarcode = new Barcode(result);
            TsLogger.LogGeneralLog("Barcode scanned: " + scannedBarcode.RawValue);
            takeActionOnBarcode(scannedBarcode);
        }
        void formBackedOut()
        {
            mbrJobStruct.Barcodes = ""; // clear existing value in jobStruct.Barcodes
            Dictionary<string, string> UpdatedValues = new Dictionary<string, string>(); // Create a new good format of barcodes
            foreach (string job in mbrBarcodes.Keys)
            {
                UpdatedValues.Add(job, "");
                foreach (TsButton button in mbrBarcodes[job])
                {
                    // Every slot adds its Tag plus ";". Empty slots leave empty entries, and
                    // company slots not yet scanned keep their "n - [code]" form;
                    // RetrieveUpdateBarcodeList skips both because they lack '/'.
                    UpdatedValues[job] += button.Tag?.ToString() + ";";
                }
            }
            TsJobData.RecordBarcodes(ref mbrJobStruct, UpdatedValues);
            // Lets the on-site form recolour its POD button to match the new barcode state.
            if (ParentForm is frmOnSite) ((frmOnSite)ParentForm).ChangePODButtonColour();
        }

        /// <summary>
        /// Counts every slot across all jobs, including slots appended while restoring or scanning.
        /// </summary>
        private int getTotalOfBarcodes()
        {
            Dictionary<string, string> UpdatedValues = new Dictionary<string, string>(); // Create a new good format of barcodes
            int total = 0;
            foreach (string job in mbrBarcodes.Keys)
            {
                UpdatedValues.Add(job, "");
                foreach (TsButton button in mbrBarcodes[job])
                {
                    total++;
                }
            }
            return total;
        }
        private int getTotalCompletedBarcodes()
        {
            Dictionary<string, string> UpdatedValues = new Dictionary<string, string>(); // Create a new good format of barcodes
            int total = 0;
            foreach (string job in mbrBarcodes.Keys)
            {
                UpdatedValues.Add(job, "");
                foreach (TsButton button in mbrBarcodes[job])
                {
                    UpdatedValues[job] += button.Tag?.ToString();
                    // A slot counts as done when its legend lacks "Not", which holds once the
                    // legend is rewritten as "position - barcode".
                    if (!button.getLegend(false).Contains("Not"))
                    {
                        total++;
                    }
                }
            }
            return total;
        }

        private static string ticksToDateTime(string ticks)
        {
            // Rebuilds the scan time from the stored ticks and formats it with the universal full
            // date/time pattern "U".
            DateTime startTimeDT = new DateTime(Int64.Parse(ticks));
            return startTimeDT.ToString("U");
        }
        private string DecodeBarcode(string barcodeNumber)
        {
            Barcode barcode = new Barcode(barcodeNumber);
            string decoded = "";
            // Codes that fail validation decode to an empty string.
            if (barcode.isValid)
            {
                decoded = barcode.DecodedValue;
            }
            return decoded;
        }
        private string extractItemNumberString(string barcodeNumber)
        {
            // (item00[jobnumber0])
            string decoded = DecodeBarcode(barcodeNumber);
            // Removes as many trailing characters as the job number is long. For example, decoded
            // "401234" with job number "1234" leaves "40".
            return decoded.Substring(0, decoded.Length - mbrJobStruct.JobNumber.Length);
        }
        /// <summary>
        /// Drops the trailing separator digit, so "40" becomes item 4.
        /// </summary>
        private int itemNumStringToInt(string itemNumberString)
        {
            // (item0)
            return Int32.Parse(itemNumberString.Substring(0, itemNumberString.Length - 1));
        }
        private int itemNumberFromBarcode(string barcodeNumber)
        {
            string itemNoString = extractItemNumberString(barcodeNumber);
            return itemNumStringToInt(itemNoString);
        }

        void takeActionOnBarcode(Barcode barcode)
        {
            string jobNumberString = "";

            // Quantity-based codes must pass the numeric checks. Company codes only need to match
            // a slot tag.
            if (mbrBarcodeType == enmBarcodeType.Zenvitec)
            {
                if (passBarcodeChecks(barcode, ref jobNumberString))
                {
                    updateBarcodeList(barcode.RawValue, jobNumberString);
                }
            }
            else if (mbrBarcodeType == enmBarcodeType.CompanySupplied)
            {
                jobNumberString = getCompanySuppliedJobNumber(barcode);
                if (!string.IsNullOrEmpty(jobNumberString)) updateBarcodeList(barcode.RawValue, jobNumberString);
                else invalidBarcodeMessage();
            }
        }
        bool passBarcodeChecks(Barcode barcode, ref string jobNumber)
        {
            // The decoded value must contain a 0, which separates the item number from the job
            // number.
            if (barcode.isValid == false || barcode.DecodedValue.Contains("0") == false)
            {
                TsMessageDialog.DisplayOk(this, "Invalid barcode - Please retry");
                return false;
            }

            // Check job number
            foreach (string job in mbrBarcodes.Keys)
            {
                // The first job key that the decoded value ends with is taken as the owning job.
                if (barcode.DecodedValue.EndsWith(job))
                {
                    jobNumber = job;
                    break;
                }
            }
            if (string.IsNullOrWhiteSpace(jobNumber))
            {
                TsMessageDialog.DisplayOk(this, "Invalid barcode - Barcode does not belong to this job");
                return false;
            }

            // Check item number format ends with "0" - eg: item04
            string itemNumberString = extractItemNumberString(barcode.RawValue);
            if (!itemNumberString.EndsWith("0"))
            { // should not be possible to trigger with our scheme. if we ever extend the barcode scheme with special codes, this check may be useful.
                TsMessageDialog.DisplayOk(this, "Invalid barcode - bad item number format");
                return false;
            }

            // item number range check
            if (itemNumStringToInt(itemNumberString) > 250)
            {
                TsMessageDialog.DisplayOk(this, "Invalid barcode - failed range check");
                return false;
            }

            return true;
        }
        void updateBarcodeList(string barcodeNumber, string jobNumber, long ticks = 0)
        {
            int position;
            // Find the position of the job
            if (mbrBarcodeType == enmBarcodeType.CompanySupplied)
            {
                // A company code maps to the slot tagged with it. A result below 1 means the code
                // is already recorded as "n/code/ticks", and this is reported as already scanned.
                position = getCompanySuppliedItemNumber(barcodeNumber);
                if (position < 1)
                {
                    allReadyScannedMessage();
                    return;
                }
            }
            else position = itemNumberFromBarcode(barcodeNumber);

            // Live scans are stamped with the current time. Restored scans pass their saved ticks,
            // so the original time is kept.
            if (ticks == 0) ticks = PlatformDateTime.Now().Ticks(); // Get the current time as an integer

            // Grows the job's slot list with gray "Not captured" buttons until it reaches the
            // position. For example, item 7 on a 5-slot job adds slots 6 and 7.
            while (mbrBarcodes[jobNumber].Count < position)
            {
                mbrBarcodes[jobNumber].Add(new TsButton("mbrBarcode" + (mbrBarcodes[jobNumber].Count + 1).ToString(), (mbrBarcodes[jobNumber].Count + 1).ToString() + " - Not captured", false, TsDrawingEnums.enmButtonColor.Gray, TsDrawingEnums.enmSymbol.None));
            }

            mbrBarcodes[jobNumber][position - 1].ButtonColor = TsDrawingEnums.enmButtonColor.Green;
            mbrBarcodes[jobNumber][position - 1].setLegend(position.ToString() + " - " + barcodeNumber);
            // This "position/barcode/ticks" tag is what formBackedOut saves, what
            // RetrieveUpdateBarcodeList splits on '/', and what the click handler reads for the
            // scan time.
            mbrBarcodes[jobNumber][position - 1].Tag = position.ToString() + "/" + barcodeNumber + "/" + ticks;

            // Only quantity-based forms keep a done/total count in the title.
            if (mbrBarcodeType != enmBarcodeType.CompanySupplied)
                updateQuantityOnTitle();
        }
        void RetrieveUpdateBarcodeList(TsJobData.JobDataStructure jobStruct)
        {
            Dictionary<string, string> retrievedBarcodes = TsJobData.getJobsAndBarcodes(jobStruct);
            foreach (string job in retrievedBarcodes.Keys)
            {
                // A null entry is treated as empty. Entries are ';'-separated, as written by
                // formBackedOut.
                string[] braceArr = (retrievedBarcodes[job] ?? "").Split(';');

                for (int i = 0; i < braceArr.Length; i++)
                {
                    if (string.IsNullOrEmpty(braceArr[i])) continue;

                    var innerBarcodes = braceArr[i];
                    // Only entries shaped "position/barcode/ticks" are replayed. Field 1 is the
                    // barcode and field 2 the ticks, while the position is worked out again from
                    // the barcode.
                    if (innerBarcodes.Contains("/"))
                    {
                        string[] split = innerBarcodes.Split('/');

                        string barcodeNumber = split[1];
                        long ticks = Int64.Parse(split[2]);
                        updateBarcodeList(barcodeNumber, job, ticks);
                    }
                }
            }
        }
        void updateQuantityOnTitle()
        {
            string title = mbrTopLabel.getLegend(false);

            // find the brackets which contain the quantity
            if (title.Contains("("))
            {
                int start = title.IndexOf('(') + 1;
                int stop = title.IndexOf(')');

                title = title.Remove(start, stop - start).Insert(start, getTotalCompletedBarcodes().ToString() + "/" + getTotalOfBarcodes().ToString());
                mbrTopLabel.setLegend(title);
            }
            else
            {
                mbrTopLabel.setLegend(title + " (" + getTotalCompletedBarcodes().ToString() + "/" + getTotalOfBarcodes().ToString() + ") ");
            }
        }

        string getCompanySuppliedJobNumber(Barcode barcode)
        {
            string jobNumberString = "";
            // A code belongs to the job whose slot tag holds it as "[code]" (not yet scanned) or
            // "/code/" (already scanned).
            foreach (var job in mbrBarcodes.Keys)
                foreach (var item in mbrBarcodes[job])
                    if (item.Tag.ToString().Contains("[" + barcode.RawValue + "]") || item.Tag.ToString().Contains("/" + barcode.RawValue + "/"))
                    {
                        jobNumberString = job;
                        break;
                    }
            return jobNumberString;
        }
        int getCompanySuppliedItemNumber(string barcode)
        {
            int itemnumber = 0;
            foreach (var job in mbrBarcodes.Keys)
                foreach (var item in mbrBarcodes[job])
                    if (item.Tag.ToString().Contains("[" + barcode + "]"))
                    {
                        // Reads the slot number before '-'. For example, the tag "3 - [A1]" gives
                        // 3.
                        itemnumber = int.Parse(item.Tag.ToString().Split('-')[0]);
                        break;
                    }
                    else if (item.Tag.ToString().Contains("/" + barcode + "/"))
                        return itemnumber;
            return itemnumber;
        }

        public void invalidBarcodeMessage()
        {
            TsMessageDialog.DisplayOk(this, "Invalid barcode - Please retry");
        }
        public void allReadyScannedMessage()
        {
            TsMessageDialog.DisplayOk(this, "Barcode has already been scanned");
        }

        /// <summary>
        /// Handles a slot button click: a scanned slot shows its scan time, and any other slot
        /// starts a new scan.
        /// </summary>
        class mbrJobItem_Click : TsPlatform.TsEvent.EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                TsButton button = (TsButton)Param1;
                var qrSource = (frmJobBarcodes)ParentObject;
                var barcode = button.Tag?.ToString() ?? "Not captured";
                // An untagged slot reads as "Not captured", and '[' marks a company slot not yet
                // scanned; both lead to a scan instead.
                if (!barcode.Contains("Not captured") && !barcode.Contains("["))
                {

                    // The third '/' field of the tag holds the ticks.
                    string dttime = ticksToDateTime(barcode.Split('/')[2]);
                    TsMessageDialog.DisplayInfo(qrSource, dttime);
                }
                else
                {
                    qrSource.scanButtonClicked();
                }
            }
        }
    }

    /// <summary>
    /// Numeric barcode whose payload is the value without its last digit, divided by 13. The last
    /// digit serves as a check character.
    /// </summary>
    class Barcode
    {
        const long MULTIPLIER = 13;
        const long CHECK_DIVISOR = 13;
        public string RawValue { get; private set; }

        public Barcode(string rawBarcodeValue)
        {
            RawValue = rawBarcodeValue;
        }

        public string DecodedValue
        {
            // Integer division truncates. For example, raw "52160423" gives 5216042 / 13 =
            // "401234".
            get { return (RawValueNoCheckDigits / CHECK_DIVISOR).ToString(); }
        }

        public bool isValid
        {
            get
            {
                long val = 0;
                // Codes that are not numeric or are shorter than 5 characters are invalid.
                if (!(Int64.TryParse(RawValue, out val) && RawValue.Length >= 5)) return false;

                var checkDigits = CheckDigits;

                var decodedVal = (RawValueNoCheckDigits / CHECK_DIVISOR).ToString();
                var decodedCheckDigit = decodedVal.Substring(decodedVal.Length - 2);
                // The raw last digit must equal the second-to-last character of the decoded value.
                // For example, the '3' ending "52160423" is matched against the '3' in "…34" of
                // "401234".
                if (decodedCheckDigit[0] != checkDigits[0]) return false;

                return true;
            }
        }

        string CheckDigits
        {
            get
            {
                var len = RawValue.Length;
                // Returns the last character of the raw value as a string.
                return $"{RawValue[len - 1]}";
            }
        }

        long RawValueNoCheckDigits
        {
            get
            {
                // All characters except the last, parsed as a number.
                return Int64.Parse(RawValue.Substring(0, RawValue.Length - 1));
            }
        }
    }
}
