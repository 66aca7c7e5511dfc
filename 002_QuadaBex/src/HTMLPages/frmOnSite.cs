/*
 * Runs the screen a driver uses while a job leg is in progress at a site. It lays out controls
 * that depend on the job record and on communication and state settings. The record in
 * mbrJobStruct is the shared state: button and value-change handlers edit it, save the changed
 * part through TsJobData record calls and, when the parent form is an iJobList, push it back with
 * Update. The POD and Options buttons choose from lists filled in the constructor and hand off to
 * the signature, scan, label, photo, error, delay or payment flows. Completion passes through
 * CompleteButton_Click, optional pre-completion questions, the checks and confirmation in
 * CompleteJob, an optional checklist and finaliseCompletion, which records the leg complete and
 * closes the form.
 */
using System.Collections.Generic;
using Plugin.Permissions.Abstractions;
using System;
using TsPlatform;
using static TsPlatform.TsEvent;
using static TsPlatform.TsPersistentSetting;
using static TsPlatform.TsSystemTimers;

namespace TelveTix
{
    /// <summary>
    /// Panel form whose controls are fixed-position objects declared as fields. The constructor
    /// adds only the ones that apply to this job, so some fields get click or value handlers
    /// attached without ever being added to the panel.
    /// </summary>
    public class frmOnSite : TsPanelForm
    {
        /// <summary>
        /// Entries offered behind the Options button. Legends show each name with '_' turned into a
        /// space, and the chosen legend has spaces turned back into '_' before it is compared with
        /// the names, so every name must survive that round trip. DelayRenamed is shown with the
        /// configured renamed label instead of its own name.
        /// </summary>
        private enum enmOption
        {
            Photo,
            Error,
            Delay,
            DelayRenamed,
            Cannot_Complete,
            Payment
        }
        /// <summary>
        /// Proof-of-delivery methods. The constructor fills mbrPodMethods from letters in the job
        /// action, and PODButton_Click matches the chosen legend against each member's ToString.
        /// </summary>
        public enum enmPODMethod
        {
            Sign,
            Scan,
            Labels,
            Photo
        }
        /// <summary>
        /// Handles a captured signature, both as the SignatureComplete event of the single
        /// signature form and when TakeDoubleSignature calls it directly. ParentObject must be the
        /// owning frmOnSite because it is cast to that type.
        /// </summary>
        private class HandleSignature : TsPlatform.TsEvent.EventHandler
        {
            public override void EventFired(ref object Param1)
            {
                // Param1 carries the signature as text. In double-signature mode it holds the
                // customer and driver parts joined by '%'.
                var theString = Param1.ToString();
                var theForm = (frmOnSite)ParentObject;
                theForm.mbrJobStruct.SignatureString = theString;
                // The record call takes the record by ref, so it sees the new SignatureString. The
                // parent list is then updated and refreshed, the signature is logged and the POD
                // button colour is recomputed, because a new signature can change what mustGetPOD
                // reports.
                TsJobData.RecordSignature(ref theForm.mbrJobStruct);
                if (theForm.mbrParentJobList is iJobList) ((iJobList)theForm.mbrParentJobList).Update(theForm.mbrJobStruct);
                if (theForm.mbrParentJobList is iJobList) ((iJobList)theForm.mbrParentJobList).RefreshJobList();
                theForm.LogSignature();
                theForm.ChangePODButtonColour();
            }
        }

        /// <summary>
        /// Same pattern as HandleSignature but for the signatory name. The name is saved with
        /// RecordSignature too. Unlike the signature handler, this one neither refreshes the list
        /// nor recolours the POD button.
        /// </summary>
        private class HandleSignatoryChange : TsPlatform.TsEvent.EventHandler
        {
            public override void EventFired(ref object Param1)
            {
                var theString = Param1.ToString();
                var theForm = (frmOnSite)ParentObject;
                theForm.mbrJobStruct.SignatoryName = theString;
                TsJobData.RecordSignature(ref theForm.mbrJobStruct);
                if (theForm.mbrParentJobList is iJobList) ((iJobList)theForm.mbrParentJobList).Update(theForm.mbrJobStruct);
                theForm.LogSignature();
            }
        }

        /// <summary>
        /// Folder for scanned document images. The constructor creates it, OpenDocumentScanner is
        /// given it as the target, and CompleteJob gathers every .jpg in it when scanning is
        /// enabled.
        /// </summary>
        public static string ScannedDocumentsPath = @"\Storage Card\Scanned Documents";
        /// <summary>
        /// Form that opened this screen. Handlers check it against iJobList before pushing updates.
        /// finaliseCompletion shows it again when it is not null.
        /// </summary>
        public TsForm mbrParentJobList;
        readonly TsJobPopup mbrJobPopup;
        /// <summary>
        /// Working job record that every handler edits. It is passed by ref to the TsJobData record
        /// calls and to some child forms, so those callees can assign into this field.
        /// </summary>
        public TsJobData.JobDataStructure mbrJobStruct;
        public TsTimeDisplay mbrTimeOnSite = new TsTimeDisplay("mbrTimeOnSite", 0, 0, 220, 100, 8);
        TsButton mbrPodButton = new TsButton("mbrPodButton", 0, 110, 105, 40, TsDrawingEnums.enmButtonColor.Blue, "POD", TsDrawingEnums.enmSymbol.None, true);
        TsButton mbrTachoButton = new TsButton("mbrTachoButton", 115, 110, 105, 40, TsDrawingEnums.enmButtonColor.Amber, "Tacho", TsDrawingEnums.enmSymbol.Hammers, true);
        TsButton mbrOptionsButton = new TsButton("mbrOptionsButton", 0, 160, 105, 40, TsDrawingEnums.enmButtonColor.Blue, "Options", TsDrawingEnums.enmSymbol.None, true);
        TsButton mbrCompleteButton = new TsButton("mbrCompleteButton", 115, 160, 105, 40, TsDrawingEnums.enmButtonColor.Green, "Complete", TsDrawingEnums.enmSymbol.None, true);
        /// <summary>
        /// mbrContainerNumber, mbrLoadDetails and the read-only labels the constructor can create
        /// all sit in the slot at y 200 with height 60. The constructor's load-area branch adds one
        /// of them.
        /// </summary>
        TsEntryButton mbrContainerNumber = new TsEntryButton("mbrContainerNumber", 0, 200, 220, 60, "Load", "", enmKeyBoardOption.AlphaNumeric, "", null);
        TsNameValueLabel mbrLoadDetails = new TsNameValueLabel("mbrLoadDetails", 0, 200, 220, 60, "Details", "");
        /// <summary>
        /// Status area. It holds either mbrMultiStatusLabel with mbrMultiStatusButton beneath it,
        /// or the single mbrStatus entry, or the gray button used when the tacho icon is Bed. The
        /// constructor decides which of these to add.
        /// </summary>
        TsLabel mbrMultiStatusLabel = new TsLabel("mbrMultiStatusLabel", "Status", 0, 265, 220, 20);
        TsButton mbrMultiStatusButton = new TsButton("mbrMultiStatusButton", 0, 285, 220, 40, TsDrawingEnums.enmButtonColor.Blue, "Multi Status", TsDrawingEnums.enmSymbol.None, true);
        TsEntryButton mbrStatus = new TsEntryButton("mbrStatus", 0, 265, 220, 60, "Status", "", enmKeyBoardOption.AlphaNumeric, "", null);
        TsButton mbrGrayedStatusButton = new TsButton("mbrGrayedStatusButton", 0, 285, 220, 40, TsDrawingEnums.enmButtonColor.Gray, "Status", TsDrawingEnums.enmSymbol.None, true);
        TsNameValueLabel mbrJobNumber = new TsNameValueLabel("mbrJobNumber", 0, 330, 220, 60, "Job Number", "");
        TsNameValueLabel mbrInstructions = new TsNameValueLabel("mbrInstructions", 0, 400, 220, 60, "Instructions", "", false);
        TsNameValueLabel mbrReference = new TsNameValueLabel("mbrReference", 0, 465, 220, 60, "Reference", "");
        TsNameValueLabel mbrNotes = new TsNameValueLabel("mbrNotes", 0, 530, 220, 60, "Notes", "");
        TsEntryButton mbrSealNumber = new TsEntryButton("mbrSealNumber", 0, 600, 220, 60, "Seal Number", "", enmKeyBoardOption.AlphaNumeric, "", null);
        TsNameValueLabel mbrShippingLabel = new TsNameValueLabel("mbrShippingLabel", 0, 665, 220, 60, "Shipping Details", "");
        TsNameValueLabel mbrAddressValueLabel = new TsNameValueLabel("mbrAddressValueLabel", 0, 730, 220, 60, "Address", "");
        TsLabel mbrAddressLabel = new TsLabel("mbrAddressLabel", "Address", 0, 730, 220, 20);
        TsButton mbrAddressButton = new TsButton("mbrAddressButton", 0, 750, 220, 40, TsDrawingEnums.enmButtonColor.Blue, "Address", TsDrawingEnums.enmSymbol.None);
        TsButton mbrContactsButton = new TsButton("mbrContactsButton", 0, 790, 220, 40, TsDrawingEnums.enmButtonColor.Blue, "Phone", TsDrawingEnums.enmSymbol.None, true);
        /// <summary>
        /// Parallel '/'-separated lists describing recorded errors: slot n of each list belongs to
        /// the nth error code. AddNewErrorCode appends '-' placeholders to the other three lists so
        /// the slots stay aligned. For example, codes 'Error-A/Error-B' with quantities '3/-' means
        /// B has no quantity yet.
        /// </summary>
        string mbrErrorCodes = "";
        string mbrErrorQuantities = "";
        string mbrErrorTypes = "";
        string mbrErrorUrgencies = "";
        /// <summary>
        /// Fifth part of the '@'-joined error status. It is set only in the constructor, from an
        /// existing status, and ErrorButton_Click writes it back unchanged when it rebuilds the
        /// status.
        /// </summary>
        readonly string mbrErrorReferences = "";
        /// <summary>
        /// Created only when ShowTrailEntryWhileOnSite is above zero. TrailerButton_Clicked is
        /// attached only in that case, so it runs only when this button exists.
        /// </summary>
        TsButton mbrTrailerEntryButton;
        TsLabel mbrTrailerEntryLabel = new TsLabel("mbrTrailerEntryLabel", "Trailer");
        /// <summary>
        /// POD methods offered for this job, built once in the constructor. The list is also passed
        /// to mustGetPOD and to DocumentScanningEnabled, so it affects the POD checks and document
        /// gathering at completion.
        /// </summary>
        PlatformArrayList<enmPODMethod> mbrPodMethods = new PlatformArrayList<enmPODMethod>();
        /// <summary>
        /// Entries behind the Options button, in the order they were added, which is the order the
        /// selection dialog shows. The button itself is added only when this list is non-empty and
        /// the tacho icon is not Bed.
        /// </summary>
        PlatformArrayList<enmOption> mbrOptions = new PlatformArrayList<enmOption>();
        /// <summary>
        /// Builds the panel for one job leg, in this order: preview mode and the leg in progress,
        /// trailer fallback, load area, status or error area, read-only details, the POD, Complete,
        /// Tacho and seal controls, trailer entry, and the delay option. It then restores
        /// container, seal and signatory values, adds the contact and address controls and wires
        /// the handlers.
        /// </summary>
        public frmOnSite(string theTitle, ref TsForm ParentForm, TsJobData.JobDataStructure theJobStruct) : base(ParentForm, theTitle, TsPanel.enmBackoutOptions.EnableBackout)
        {
            mbrJobStruct = theJobStruct;
            mbrParentJobList = ParentForm;
            mbrJobPopup = new TsJobPopup(theJobStruct);

            var containsPhotoOption = false;
            var isDelayRenamed = !string.IsNullOrEmpty(TsStateSettings.DelayAdviceRenamed);

            // In job preview mode the passed record is marked not doable before the check below,
            // so SetLegInProgress is not called for it.
            if (TsCommunications.isInJobPreviewMode())
            {
                theJobStruct.Doable = false;
            }

            if (theJobStruct.Doable) TsCommunications.SetLegInProgress(theJobStruct.LegKey);
            // A null trailer number is replaced with the persisted trailer setting and logged, so
            // later trailer handling and TrailerButton_Clicked start from a value.
            if (mbrJobStruct.TrailerNumber == null)
            { // sanity check?
                mbrJobStruct.TrailerNumber = TsPersistentSettings.Trailer.Value;
                TsLogger.LogGeneralLog("Trailer number is null in frmOnSite, restoring to persistent setting value: " + mbrJobStruct.TrailerNumber);
            }

            if (TsCommunications.EnablePaymentScreen)
            {
                mbrOptions.Add(enmOption.Payment);
            }

            mbrTimeOnSite.LhLegend = "Time On Site";
            mbrContainerNumber.Value = theJobStruct.ContainerNumber;

            // Load area. Container haulage jobs show a container number entry; jobs without load
            // details show the same entry relabelled Load; other jobs show the load details
            // read-only. When DisableLoadEdit is set, a read-only label takes the entry's place
            // and the entry itself is not added.
            if (mbrJobStruct.ContainerHaulage)
            {
                //editable?
                if (TsStateSettings.DisableLoadEdit)
                {
                    TsNameValueLabel containerNumberRo = new TsNameValueLabel("mbrContainerNumber", 0, 200, 220, 60, "Container Number", theJobStruct.ContainerNumber, true);
                    Panel.AddObject(containerNumberRo);
                }
                else
                {
                    mbrContainerNumber.Name = "Container Number";
                    Panel.AddObject(mbrContainerNumber);
                }
            }
            else if (string.IsNullOrWhiteSpace(theJobStruct.LoadDetails))
            {
                //editable?
                if (TsStateSettings.DisableLoadEdit)
                {
                    TsNameValueLabel loadNumberRo = new TsNameValueLabel("mbrContainerNumber", 0, 200, 220, 60, "Load", theJobStruct.ContainerNumber, true);
                    Panel.AddObject(loadNumberRo);
                }
                else
                {
                    mbrContainerNumber.Name = "Load";
                    Panel.AddObject(mbrContainerNumber);
                }
            }
            else
            {
                // Removes the barcode block from the details before display, meaning the text
                // 'B:[' plus the extracted barcodes plus ']'. If extraction returns '123', then
                // 'Pallets B:[123]' becomes 'Pallets '. The label value is the container number
                // and the remaining details joined by '|'.
                string loadDetails = theJobStruct.LoadDetails.Replace("B:[" + TsJobData.extractBarcodesFromString(theJobStruct.LoadDetails) + "]", "");
                mbrLoadDetails.Value = theJobStruct.ContainerNumber + "|" + loadDetails;
                Panel.AddObject(mbrLoadDetails);
            }

            mbrSealNumber.Value = theJobStruct.SealNumber;

            // Chooses between status mode and error mode. Status mode is used when no error types
            // are configured or the first configured type is 'scan', ignoring case and spaces.
            // Error mode adds the Error option and parses any existing error status.
            if (TsJobData.getErrorTypes() == null || TsJobData.getErrorTypes()[0].Trim().ToLower() == "scan")
            {
                // A ':T' marker in any status option sends the screen down the multi-status path
                // below instead of the single status entry.
                bool usingCustomKeyboard = false;
                if (mbrJobStruct.StatusOptions != null)
                {
                    foreach (string o in mbrJobStruct.StatusOptions)
                    {
                        if (o.IndexOf(":T") != -1)
                        {
                            usingCustomKeyboard = true;
                            break;
                        }
                    }
                }

                // The single status entry is used when the reference has no '|' or holds only '|'
                // characters and spaces, and no option carries ':T'. For example, reference 'ABC'
                // gives the single entry, while 'A|B' gives the multi-status button.
                if (((theJobStruct.Reference.IndexOf("|") == -1) || string.IsNullOrEmpty(theJobStruct.Reference.Replace("|", "").Trim())) && usingCustomKeyboard == false)
                {
                    if (mbrJobStruct.Status == null)
                    {
                        mbrJobStruct.Status = "";
                    }
                    if (mbrJobStruct.StatusOptions != null)
                    {
                        var statusValue = mbrJobStruct.Status;
                        
                        // When options exist and the status is empty, the first option becomes the
                        // status and is written back to the record, so the entry and the record
                        // agree before any change is made.
                        if (string.IsNullOrEmpty(statusValue))
			            {
                            statusValue = mbrJobStruct.StatusOptions[0];
                            mbrJobStruct.Status = statusValue;
                        }

                        // The entry is rebuilt at the same position, passing the options list and
                        // enmKeyBoardOption.None instead of the alphanumeric keyboard. Handlers
                        // are attached at the end of the constructor, so they bind to this
                        // replacement.
                        mbrStatus = new TsEntryButton("mbrStatus", mbrStatus.Left, mbrStatus.Top, mbrStatus.Width, mbrStatus.Height, "Status", statusValue, enmKeyBoardOption.None, "", mbrJobStruct.StatusOptions);
                    }
                    else
                    {
                        mbrStatus.Value = mbrJobStruct.Status;
                    }
                    
                    // When the current tacho icon is Bed, the status appears on the gray button,
                    // which has no click handler, instead of the editable entry.
                    if (TsTimeManagement.CurrentTachoIcon() == TsDrawingEnums.enmSymbol.Bed)
                    {
                        mbrGrayedStatusButton.setLegend(mbrJobStruct.Status);
                        Panel.AddObject(mbrGrayedStatusButton);
                        Panel.AddObject(mbrMultiStatusLabel);
                    }
                    else if(!TsCommunications.HideStatusButton())
                    {
                        Panel.AddObject(mbrStatus);
                    }
                }
                else
                {
                    // Multi-status path. The button and its label are added only for non-container
                    // jobs. An empty status is seeded with one '|' for each load after the first,
                    // so it splits into one slot per load: LoadDetails 'A|B|C' gives the status
                    // '||'.
                    if (!mbrJobStruct.ContainerHaulage)
                    {
                        Panel.AddObject(mbrMultiStatusButton);
                        Panel.AddObject(mbrMultiStatusLabel);
                    }
                    
                    if (string.IsNullOrEmpty(mbrJobStruct.Status))
                    {
                        string[] Loads = mbrJobStruct.LoadDetails.Split('|');
                        for (int i = 1; i <= Loads.GetUpperBound(0); i++)
                        {
                            mbrJobStruct.Status = mbrJobStruct.Status + "|";
                        }
                    }
                    mbrMultiStatusButton.setLegend(mbrJobStruct.Status);
                    // A status made only of '|' separators and spaces shows the 'Enter Status'
                    // prompt instead, as MultiStatusButton_Click also does.
                    if (string.IsNullOrEmpty(mbrJobStruct.Status.Replace("|", "").Trim()))
                    {
                        mbrMultiStatusButton.setLegend("Enter Status");
                    }

                }
            }
            else
            {
                // Error mode. An existing status is parsed only when it splits on '@' into exactly
                // five parts, which become the codes, quantities, types, urgencies and references
                // lists. Any other shape leaves all five lists empty.
                mbrOptions.Add(enmOption.Error);

                if ((!string.IsNullOrEmpty(mbrJobStruct.Status)) & !string.IsNullOrEmpty(mbrJobStruct.Status))
                {
                    string[] Values = mbrJobStruct.Status.Split('@');
                    if (Values.GetUpperBound(0) == 4)
                    {
                        mbrErrorCodes = Values[0];
                        mbrErrorQuantities = Values[1];
                        mbrErrorTypes = Values[2];
                        mbrErrorUrgencies = Values[3];
                        mbrErrorReferences = Values[4];
                    }

                }
            }

            // Instructions are shown after RemovePColonFromString, with a doubled ' Kg Kg'
            // collapsed to ' Kg'.
            mbrInstructions.Value = TsJobData.RemovePColonFromString(theJobStruct.Instructions).Replace(" Kg Kg", " Kg");
            mbrReference.Value = theJobStruct.Reference;
            // The notes are trimmed and a space that follows a newline is removed. The result is
            // passed through the job popup helper, and its return value is what the label shows.
            mbrNotes.Value = mbrJobPopup.ExtractAllMessagePopups(theJobStruct.Notes.Trim().Replace("\n ", "\n"));
            mbrJobNumber.Value = theJobStruct.JobNumber;

            Panel.AddObject(mbrTimeOnSite);
            Panel.AddObject(mbrInstructions);
            Panel.AddObject(mbrReference);
            Panel.AddObject(mbrNotes);
            Panel.AddObject(mbrJobNumber);

            // Shipping details are added only when they contain more than whitespace.
            if (!(string.IsNullOrEmpty(theJobStruct.ShippingDetails.Trim())))
            {
                mbrShippingLabel.Value = theJobStruct.ShippingDetails;
                Panel.AddObject(mbrShippingLabel);
            }

            // Doable jobs get the POD methods, Complete, an optional Tacho button and an optional
            // seal entry. Non-doable jobs get a read-only Load label and, for POA or Bed tacho
            // icons, a symbol picture placed where the Complete button would be.
            if (mbrJobStruct.Doable)
            {
                if (!TsCommunications.HidePODButton())
                {
                    // An action containing 'p:' lists POD methods as letters in the text between
                    // the first and second colon: s gives Sign, l Labels, d Scan and p Photo, and
                    // other letters are ignored. For example, 'Deliver p:sp' gives Sign then
                    // Photo, and containsPhotoOption keeps Photo out of Options later.
                    if (mbrJobStruct.Action.ToLower().IndexOf("p:") != -1)
                    {
                        var PodTypes = mbrJobStruct.Action.ToLower().Split(':')[1].ToString().ToCharArray();
                        foreach (char C in PodTypes)
                        {
                            if (C == 's')
                            {
                                mbrPodMethods.Add(enmPODMethod.Sign);
                            }
                            else if (C == 'l')
                            {
                                mbrPodMethods.Add(enmPODMethod.Labels);
                            }
                            else if (C == 'd')
                            {
                                mbrPodMethods.Add(enmPODMethod.Scan);
                            }
                            else if (C == 'p')
                            {
                                mbrPodMethods.Add(enmPODMethod.Photo);
                                containsPhotoOption = true;
                            }
                        }
                    }
                    else if (TsCommunications.DocumentScanningEnabled(mbrPodMethods) || PlatformApplication.CamScannerInstalled())
                    {
                        // Without a 'p:' list, Scan is offered when document scanning is enabled
                        // or the platform reports the scanner application installed; otherwise
                        // Sign is offered.
                        mbrPodMethods.Add(enmPODMethod.Scan);

                    }
                    else if (!TsCommunications.HidePODButton())
                    {
                        mbrPodMethods.Add(enmPODMethod.Sign);
                    }

                    // Jobs with company-supplied barcodes get Labels, added at most once.
                    if(TsJobData.hasCompanySuppliedBarcodes(theJobStruct) && !mbrPodMethods.contains(enmPODMethod.Labels))
                    {
                        mbrPodMethods.Add(enmPODMethod.Labels);
                    }
                }

                // Colours the POD button now, so it reflects any POD already captured before this
                // screen opened.
                ChangePODButtonColour();
                Panel.AddObject(mbrCompleteButton);

                if (TsJobData.TachoAndWorkingTimeEnabled() && !TsCommunications.HideTachoButton())
                {
                    Panel.AddObject(mbrTachoButton);
                }

                // The seal number entry appears only for doable container haulage jobs, and only
                // when seal entry is not hidden.
                if (mbrJobStruct.ContainerHaulage && TsCommunications.HideSealNumberEntry == false)
                {
                    Panel.AddObject(mbrSealNumber);
                }
            }
            else
            {
                TsNameValueLabel theLoad = new TsNameValueLabel("load", 0, 200, 220, 60, "Load", mbrJobStruct.ContainerNumber);
                if (TsTimeManagement.CurrentTachoIcon() != TsDrawingEnums.enmSymbol.Bed)
                {
                    Panel.AddObject(theLoad);
                }

                if (TsTimeManagement.CurrentTachoIcon() == TsDrawingEnums.enmSymbol.POA || TsTimeManagement.CurrentTachoIcon() == TsDrawingEnums.enmSymbol.Bed)
                {
                    // The picture path is built from the icon's enum name, so the Bed icon loads
                    // 'SymbolBed.bmp' from the bitmaps folder.
                    TsPictureBox thePictureBox = new TsPictureBox("mbrIcon", 115, 160, 40, 40, "\\program files\\QuadaBexTS\\bitmaps\\Symbol" +
                        TsTimeManagement.CurrentTachoIcon().ToString() + ".bmp");

                    Panel.AddObject(thePictureBox);
                }
            }

            // Trailer entry. Any value above zero shows the trailer label and a button whose
            // legend is the current trailer or 'Enter Trailer'. TrailerButton_Clicked later uses
            // the value 2 to choose equipment checks.
            if (TsCommunications.ShowTrailEntryWhileOnSite > 0)
            {
                string buttonLegend = string.IsNullOrWhiteSpace(mbrJobStruct.TrailerNumber) ? "Enter Trailer" : mbrJobStruct.TrailerNumber;

                mbrTrailerEntryButton = new TsButton("mbrTrailerEntryButton", buttonLegend, false, TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None);
                Panel.AddObject(mbrTrailerEntryLabel);
                Panel.AddObject(mbrTrailerEntryButton);
                mbrTrailerEntryButton.Click.AddEventHandler(TrailerButton_Clicked);
            }

            // Delay is offered when delay options exist, the appointment time of day is not
            // midnight, and no renamed delay label is set. For example, an appointment at 00:00
            // with no rename adds no delay option. A renamed label adds DelayRenamed whatever the
            // other two conditions are.
            if ((TsJobData.DelayOptions().GetLength(0) > 0) & (!theJobStruct.AppointmentDateTime.TimeOfDay().TotalMinutes().Equals(0)) && !isDelayRenamed)
            {
                mbrOptions.Add(enmOption.Delay);
            }
            else if (isDelayRenamed)
            {
                mbrOptions.Add(enmOption.DelayRenamed);
            }

            // Sets the initial time on site. Timer_Tick refreshes it on each sixty-second tick.
            mbrTimeOnSite.setTimeValue((TsJobData.TimeOnSite(mbrJobStruct)));

            // Blank container and seal values are restored from the logger using leg indexes, leg
            // start/finish and job number. These are the same keys mbrContainerNumber_ValueChanged
            // and mbrSealNumber_ValueChanged log under, so earlier entries for this leg come back.
            if (string.IsNullOrEmpty(mbrContainerNumber.Value.Trim()))
            {
                var storedContainerNumber = TsLogger.GetContainerNumber(mbrJobStruct.LegIndexes, mbrJobStruct.LegStartFinish, mbrJobNumber.Value);
                if (!string.IsNullOrEmpty(storedContainerNumber))
                {
                    mbrContainerNumber.Value = storedContainerNumber;
                }
            }

            if (string.IsNullOrEmpty(mbrSealNumber.Value.Trim()))
            {
                var storedSealNumber = TsLogger.GetSealNumber(mbrJobStruct.LegIndexes, mbrJobStruct.LegStartFinish, mbrJobNumber.Value);
                if (!string.IsNullOrEmpty(storedSealNumber))
                {
                    mbrSealNumber.Value = storedSealNumber;
                }
            }

            // A blank signatory is looked up in the logger under the same leg keys. The stored
            // signature is copied only when a signatory name was found.
            if (string.IsNullOrEmpty(mbrJobStruct.SignatoryName.Trim()))
            {
                string storedSignatoryName = null;
                string storedSignatureBase64 = null;
                TsLogger.GetSignature(ref storedSignatoryName, ref storedSignatureBase64, mbrJobStruct.LegIndexes, mbrJobStruct.LegStartFinish, mbrJobNumber.Value);
                if (!string.IsNullOrEmpty(storedSignatoryName))
                {
                    mbrJobStruct.SignatoryName = storedSignatoryName;
                    mbrJobStruct.SignatureString = storedSignatureBase64;
                }
            }

            Panel.AddObject(mbrContactsButton);
            Panel.AddObject(mbrAddressLabel);
            Panel.AddObject(mbrAddressButton);
            // Asterisks are removed from the address for the button legend, as Address_Click also
            // does for the address form.
            mbrAddressButton.setLegend(mbrJobStruct.Address.Replace("*", ""));

            // Makes sure the scanned documents folder exists before any scan writes to it or
            // completion lists it.
            new PlatformDirectory(ScannedDocumentsPath).CreateIfNotExists();

            // Photo goes into Options only when the POD letters did not already include it, so it
            // is never offered in both places.
            if (!containsPhotoOption)
            {
                mbrOptions.Add(enmOption.Photo);
            }

            // With the Bed tacho icon neither the POD nor the Options button is added, though
            // their click handlers are still attached below.
            if (TsTimeManagement.CurrentTachoIcon() != TsDrawingEnums.enmSymbol.Bed)
            {
                if(!TsCommunications.HidePODButton())
                {
                    Panel.AddObject(mbrPodButton);
                }
                if (mbrOptions.Count() > 0)
                {
                    Panel.AddObject(mbrOptionsButton);
                }
            }

            // Handlers are wired last, so they bind to the final controls, including an mbrStatus
            // that may have been rebuilt. Backing out refreshes the parent job list.
            FormTimer.SixtySecondTick.AddEventHandler(Timer_Tick);
            mbrPodButton.Click.AddEventHandler(PODButton_Click);
            mbrTachoButton.Click.AddEventHandler(TachoButton_Click);
            mbrOptionsButton.Click.AddEventHandler(OptionsButton_Click);
            mbrCompleteButton.Click.AddEventHandler(CompleteButton_Click);
            mbrAddressButton.Click.AddEventHandler(Address_Click);
            mbrContactsButton.Click.AddEventHandler(ContactsButton_Click);
            mbrMultiStatusButton.Click.AddEventHandler(MultiStatusButton_Click);
            mbrStatus.ValueChanged.AddEventHandler(mbrStatus_ValueChanged);
            mbrContainerNumber.ValueChanged.AddEventHandler(mbrContainerNumber_ValueChanged);
            mbrSealNumber.ValueChanged.AddEventHandler(mbrSealNumber_ValueChanged);

            BackOut.AddEventHandler(updateJobsList);
        }

        /// <summary>
        /// Uses the base form's mbrParentTsForm and acts only when it is a frmJobList; any other
        /// parent, or none, does nothing.
        /// </summary>
        private void updateJobsList()
        {
            (mbrParentTsForm as frmJobList)?.RefreshJobList();
        }

        /// <summary>
        /// With exactly one POD method it is used without a dialog. Otherwise a selection dialog
        /// lists each method by name, and the chosen legend is matched back against the enum names.
        /// Any dialog result other than 3 shows this form again and returns without acting.
        /// </summary>
        public void PODButton_Click()
        {
            string theSelectedPODMethod;
            if (mbrPodMethods.Count() == 1) 
            {
                theSelectedPODMethod = mbrPodMethods[0].ToString();
            }
            else
            {
                TsSelectionForm thePODOptions = new TsSelectionForm(null, "POD");
                foreach (enmPODMethod PODMethod in mbrPodMethods)
                {
                    thePODOptions.AddButton(PODMethod.ToString(), TsDrawingEnums.enmButtonColor.Blue);
                }
                
                Hide();
                if (thePODOptions.ShowDialog() == 3)
                {
                    theSelectedPODMethod = thePODOptions.GetSelectedButton().getLegend(false);
                }
                else
                {
                    Show();
                    return;
                }
            }

            if (theSelectedPODMethod == enmPODMethod.Sign.ToString())
            {
                SignButton_Click();
            }
            else if (theSelectedPODMethod == enmPODMethod.Scan.ToString())
            {
                ScanButton_Click();
            }
            else if (theSelectedPODMethod == enmPODMethod.Labels.ToString())
            {
                // Label scanning stops here when camera permission is not granted. Otherwise the
                // barcode form receives the record by ref.
                if(!new TsPermissionsCheck().checkPermission(Permission.Camera, this, "The label scanner requires the camera permission to work"))
                {
                    return;
                }
                frmJobBarcodes theTCJobID = new frmJobBarcodes(this, ref mbrJobStruct);
                theTCJobID.Show();
            }
            else if (theSelectedPODMethod == enmPODMethod.Photo.ToString())
            {
                PhotoButton_Click();
            }
        }

        /// <summary>
        /// Opens the container and seal form, handing it the entry controls themselves rather than
        /// their current values.
        /// </summary>
        public void ContainerAndSealButtonClick()
        {
            frmContainerAndSeal theContainerAndSealScreen = new frmContainerAndSeal(this, mbrJobStruct, mbrContainerNumber, mbrSealNumber);
            theContainerAndSealScreen.Show();
        }

        /// <summary>
        /// Same single-choice shortcut and dialog handling as PODButton_Click. For example, the
        /// legend 'Cannot Complete' comes back as 'Cannot_Complete' and starts the pre-completion
        /// checks, while 'Payment' opens the payment screen.
        /// </summary>
        void OptionsButton_Click()
        {
            string theSelectedOption;
            if (mbrOptions.Count() == 1)
            {
                theSelectedOption = mbrOptions[0].ToString();
            }
            else
            {
                mbrOptionsButton.setLegend("Options");
                TsSelectionForm theOptions = new TsSelectionForm(null, "Options");
                foreach (enmOption Option in mbrOptions)
                {
                    if (Option == enmOption.DelayRenamed)
                    {
                        theOptions.AddButton(TsStateSettings.DelayAdviceRenamed, TsDrawingEnums.enmButtonColor.Red);
                    }
                    else
                    {
                        theOptions.AddButton(Option.ToString().Replace("_", " "), TsDrawingEnums.enmButtonColor.Red);
                    }
                }
                
                Hide();
                if (theOptions.ShowDialog() == 3)
                {
                    theSelectedOption = theOptions.GetSelectedButton().getLegend(false).Replace(" ", "_");
                }
                else
                {
                    Show();
                    return;
                }
            }

            if (theSelectedOption == enmOption.Photo.ToString())
            {
                PhotoButton_Click();
            }
            else if (theSelectedOption == enmOption.Error.ToString())
            {
                ErrorButton_Click();
            }
            else if (theSelectedOption == enmOption.Delay.ToString())
            {
                DelayButton_Click();
            }
            else if (theSelectedOption == enmOption.Cannot_Complete.ToString())
            {
                StartPrecompletionChecks();
            }
            else if (theSelectedOption == enmOption.Payment.ToString())
            {
                frmPayment paymentScreen = new frmPayment(this);
                paymentScreen.Show();
            }
            else if(theSelectedOption.Replace("_", " ") == TsStateSettings.DelayAdviceRenamed)
            {
                // A renamed delay label has its spaces restored before the comparison, so a shown
                // 'Late Arrival' returns as 'Late_Arrival' and matches the setting again.
                DelayButton_Click();
            }
        }

        /// <summary>
        /// Disclaimer text is a '/'-separated list of 'title:content' pairs shown one at a time,
        /// and only the text between the first and second colon is used as content. For example,
        /// 'Terms:Goods received/Privacy:Data kept' shows two disclaimers. Any result other than 3
        /// shows this form again and stops.
        /// </summary>
        public void SignButton_Click()
        {
            if (!string.IsNullOrEmpty(TsCommunications.Disclaimer().Trim()))
            {
                Hide();
                foreach (var x in TsCommunications.Disclaimer().Split('/'))
                {
                    var DisclaimerTitle = x.Split(':')[0];
                    var DisclaimerContent = x.Split(':')[1];
                    TsForm tempDisclaimer = new frmDisclaimer(null, DisclaimerTitle, DisclaimerContent);
                    if (tempDisclaimer.ShowDialog() != 3)
                    {
                        Show();
                        return;
                    }
                }
            }

            // Double-signature mode hands off to TakeDoubleSignature, which collects both
            // signatures with modal forms.
            if (TsJobData.DoubleSignatureEnabled())
            {
                TakeDoubleSignature();
                return;
            }
            else
            {
                TsForm theNextForm;
                {
                    // Arrival time is shown as two-digit hours and minutes, so 9:05 becomes
                    // '09:05'.
                    string theArrivalTime = PlatformString.Format(mbrJobStruct.ArrivalTimestamp.TimeOfDay().Hours(), "00") +
                        ":" + PlatformString.Format(mbrJobStruct.ArrivalTimestamp.TimeOfDay().Minutes(), "00");

                    var theSignatory1 = new TsEntryButton("SignatoryButton", 10, 10, 220, 60, "Signatory", "", enmKeyBoardOption.AlphaNumeric, "", null);
                    if (!string.IsNullOrWhiteSpace(mbrJobStruct.SignatoryName))
                    {
                        theSignatory1.Value = mbrJobStruct.SignatoryName.Trim();
                    }

                    // The single signature form is shown non-modally, and its results come back
                    // through events. SignatureComplete and SignatoryChanged use handler objects
                    // whose parent is this form, while status and email changes call this form's
                    // methods.
                    theNextForm = new frmSignature(this, theSignatory1, mbrJobStruct.SignatureString, TsPanel.enmBackoutOptions.EnableBackout, mbrJobStruct.SmallPrint,
                        mbrJobStruct.Status, mbrJobStruct.LoadDetails, mbrJobStruct.StatusOptions, theArrivalTime, mbrJobStruct.Action, mbrContainerNumber.Value,
                        mbrSealNumber.Value, mbrJobStruct.CustomerEmail, TsPersistentSettings.PostSignatureFeedbackQandA.Value, "Signature");

                    ((frmSignature)theNextForm).SignatureComplete.AddEventHandler(new HandleSignature(), this);
                    // StatusChanged, SignatoryChanged and CustomerEmailChanged are attached after
                    // Show returns.
                    theNextForm.Show();
                    ((frmSignature)theNextForm).StatusChanged.AddEventHandler(mbrStatus_ValueChanged);
                    ((frmSignature)theNextForm).SignatoryChanged.AddEventHandler(new HandleSignatoryChange(), this);
                    ((frmSignature)theNextForm).CustomerEmailChanged.AddEventHandler(mbrCustomerEmail_ValueChanged);
                }
            }
        }

        /// <summary>
        /// The scanner opens only when scanning is enabled in general, checked with no method list,
        /// or when Scan is among this job's POD methods.
        /// </summary>
        public void ScanButton_Click()
        {
            if(TsCommunications.DocumentScanningEnabled(null) || scanEnabledForThisJob())
            {
                OpenDocumentScanner(this, mbrJobStruct.LegKey, mbrJobStruct.Reference, ScannedDocumentsPath);
            }
        }

        /// <summary>
        /// Static so that other callers can open the scanner. The file key is the database key, the
        /// leg key, '_' and the job reference with illegal file-name characters removed. For
        /// example, key 'DB', leg 42 and reference 'A/B:1' give 'DB42_AB1'. The scanner's platform
        /// screen is started from OnFormLoaded once the form has loaded.
        /// </summary>
        public static void OpenDocumentScanner(TsForm caller, int legkey, string jobRef, string scanDocumentsDirectory)
        {
            if (!new TsPermissionsCheck().checkPermission(Permission.Camera, caller, "This is required for you to be able to scan a document"))
            {
                return;
            }

            string key = TsCommunications.DatabaseKey() + legkey.ToString() + "_" + cleanFileName(jobRef);

            frmScanner theScreen = new frmScanner(caller, scanDocumentsDirectory, key);
            TsForm.OnFormLoaded.AddEventHandler(theScreen.ShowPlatformScanningScreen);
            theScreen.Show();
        }

        /// <summary>
        /// Removes each of the nine characters \ / : * ? " &lt; &gt; | in turn. Every other
        /// character, including spaces, is kept.
        /// </summary>
        static string cleanFileName(string fileName)
        {
            char[] illegalChars = "\\/:*?\"<>|".ToCharArray();
            foreach (char c in illegalChars)
            {
                fileName = PlatformString.Replace(fileName, c.ToString(), "");
            }
            return fileName;
        }

        /// <summary>
        /// Lists existing error codes with a Clear action, left empty when there are no codes, and
        /// a New action. Back leaves everything as it is. Clear empties codes, quantities, types,
        /// urgencies and the status. New adds a code once details are entered. Any other legend
        /// edits that existing code. Every path ends by recording the status, updating the parent
        /// list and showing this form again.
        /// </summary>
        void ErrorButton_Click()
        {
            string theTitle = "Error";
            Hide();

            string extraDetails = "";
            string theButton;

            string selectMessage = "Clear";
            TsDrawingEnums.enmButtonColor selectButtonColor = TsDrawingEnums.enmButtonColor.Green;

            if (string.IsNullOrEmpty(mbrErrorCodes.Trim()))
            {
                selectMessage = "";
            }

            theButton = TsSelectDialog.Display(null, theTitle, mbrErrorCodes.Split('/'), selectButtonColor, selectMessage,
            TsDrawingEnums.enmButtonColor.Red, "New", TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.Bin, TsDrawingEnums.enmSymbol.Keyboard, TsPanel.enmBackoutOptions.EnableBackout, "", true);

            TsForm.CurrentForm = this;

            if (theButton == "Back")
            {
                // Do Nothing        
            }
            else if (theButton == "Clear")
            {
                mbrErrorCodes = "";
                mbrErrorQuantities = "";
                mbrErrorTypes = "";
                mbrErrorUrgencies = "";
                mbrJobStruct.Status = "";
            }
            else
            {
                string theQuantity = "";
                string theType = "";
                string theUrgency = "";

                int theIndex = 0;

                if (theButton == "New")
                {
                    // For multi-load jobs the driver picks which load the error is for; otherwise
                    // the container number is used. The choice is added as '-' plus the value, for
                    // example 'Error-ABCU1234567'. Picking Back yields '-Back', which skips the
                    // new error.
                    if (mbrJobStruct.LoadDetails.IndexOf("|") != -1)
                    {
                        extraDetails = "-" + TsSelectDialog.Display(null, "Error for", mbrJobStruct.LoadDetails.Split('|'), TsDrawingEnums.enmButtonColor.Green, "",
                        TsDrawingEnums.enmButtonColor.Gray, "", TsDrawingEnums.enmButtonColor.Gray);
                    }
                    else
                    {
                        extraDetails = "-" + mbrJobStruct.ContainerNumber;
                    }

                    if (extraDetails != "-Back")
                    {
                        frmErrorDetails theNewErrorDetails = new frmErrorDetails(null, "Error" + extraDetails);
                        theNewErrorDetails.ShowError(ref theQuantity, ref theType, ref theUrgency);
                        if (!(string.IsNullOrEmpty(theQuantity)))
                        {
                            // A code is added only after a quantity was entered, so cancelling the
                            // details leaves the lists unchanged. theIndex then points at the new
                            // last slot.
                            theIndex = AddNewErrorCode("Error" + extraDetails);
                        }
                    }
                }
                else
                {
                    // extraDetails is still empty on this path, so the lookup uses the legend as
                    // shown. A name that is not found falls back to index 0.
                    theIndex = GetErrorCodeIndex(theButton + extraDetails);
                    theQuantity = GetQuantityAt(theIndex);
                    theType = GetErrorTypeAt(theIndex);
                    theUrgency = GetErrorUrgencyAt(theIndex);

                    frmErrorDetails theErrorDetails = new frmErrorDetails(null, theButton);
                    theErrorDetails.ShowError(ref theQuantity, ref theType, ref theUrgency);
                }

                // The quantity must parse as an integer. The slot values are written, and the
                // status is rebuilt as codes@quantities@types@urgencies@references, the five-part
                // shape the constructor parses back.
                if (!(string.IsNullOrEmpty(theQuantity)))
                {
                    SetErrorQuantity(theIndex, int.Parse(theQuantity));
                    SetErrorType(theIndex, theType);
                    SetErrorUrgency(theIndex, theUrgency);
                    mbrJobStruct.Status = mbrErrorCodes + "@" + mbrErrorQuantities + "@" + mbrErrorTypes + "@" + mbrErrorUrgencies + "@" + mbrErrorReferences;
                }
            }
            TsJobData.RecordStatus(ref mbrJobStruct);
            if (mbrParentJobList is iJobList) ((iJobList)mbrParentJobList).Update(mbrJobStruct);
            Show();
        }

        /// <summary>
        /// The optional parent lets another screen own the dialogs. After the camera permission
        /// check and the large-file check, StartCamera is registered on OnFormLoaded and the
        /// please-wait form is shown, so the camera starts once that form has loaded.
        /// </summary>
        public void PhotoButton_Click(TsForm parent = null)
        {
            TsForm caller = parent ?? this;
            if (!new TsPermissionsCheck().checkPermission(Permission.Camera, caller, "Camera Access is required to take a Photo"))
            {
                return;
            }
            if (TsCommunications.CanSendLargeFiles() == false)
            {
                TsMessageDialog.DisplayOk(caller, "Photos cannot be taken when roaming.");
                return;
            }
            TsForm.OnFormLoaded.AddEventHandler(StartCamera);
            TsPleaseWaitForm.Show(caller);
        }

        /// <summary>
        /// Clears every OnFormLoaded handler first, so later form loads do not start the camera
        /// again. It takes one picture, or keeps taking pictures while QuickOnSitePhotos is set,
        /// and an empty path from TakePicture ends the loop. Each picture is named, stamped with
        /// the date and time, and reported in a toast.
        /// </summary>
        void StartCamera()
        {
            // give time for "please wait" form to be refreshed
            System.Threading.Thread.Sleep(300);
            TsForm.OnFormLoaded.ClearEventHandlers();
            // This flag picks both the photo name format and the separator used when the name is
            // added to Photos.
            bool sendLargeFilesViaMQTT = TsQuery.shouldUseNewPlatform(TsQuery.enmCoreModule.JobsUpdate);

            PlatformCamera Camera = new PlatformCamera();
            var Picture = Camera.TakePicture(@"\My Documents\Zenvitec Pictures");

            // keep taking pictures while files being saved
            while (!string.IsNullOrEmpty(Picture))
            {
                PlatformDateTime theDateTime = PlatformDateTime.Now();
                string newPhotoName = "";
                string storageFolderName = "";

                // New-platform names are the image type, database key, leg key, leg start/finish
                // and ticks joined by '-', stored in the OnSitePhotos folder. Older names are the
                // database key, leg key, '_' and ticks with an empty folder name, so key 'DB', leg
                // 42 and ticks 123 give 'DB42_123.jpg'.
                if (sendLargeFilesViaMQTT)
                {
                    newPhotoName = string.Format("{0}-{1}-{2}-{3}-{4}.jpg", TsImage.enmImageType.OnSitePhoto.ToString(), TsCommunications.DatabaseKey(),
                    mbrJobStruct.LegKey, mbrJobStruct.LegStartFinish,
                    theDateTime.TicksAsString());

                    storageFolderName = "OnSitePhotos"; // changed to avoid scanned images queue
                }
                else
                {
                    newPhotoName = TsCommunications.DatabaseKey() + mbrJobStruct.LegKey.ToString() + "_" + theDateTime.TicksAsString() + ".jpg";
                }

                TsLogger.LogGeneralLog("Picture taken on site: " + new PlatformFile(Picture).GetFileName());


                // succeeded keeps its initial true value when drawing throws, because both catch
                // blocks only log.
                bool succeeded = true;

                try
                {
                    PlatformFile pictureFile = new PlatformFile(Picture);
                    TsLogger.LogGeneralLog(string.Format("Picture local name : {0} (Size {1})", pictureFile.GetFileName(),  pictureFile.Size()));
                    string dateTimeString = theDateTime.ToShortDateString() + " " + theDateTime.ToShortTimeString();
                    succeeded = PlatformImageUtils.DrawTextToBitmap(pictureFile, dateTimeString);
                }
                catch (System.Exception e)
                {
                    TsLogger.LogException(new PlatformException(e, ""));
                }
                catch
                {
                    TsLogger.LogGeneralLog("OnSite photo compression error");
                }

                string messageToShow = "Image Capture Failed Please Retry";

                if (!succeeded)
                {
                    TsCommunications.QueueImage(Picture, newPhotoName, storageFolderName, false, Math.Max(TsCommunications.PhotoHeight, TsCommunications.PhotoWidth),
                    sendLargeFilesViaMQTT, mbrJobStruct.DatabaseKey, mbrJobStruct.Server);

                    // Photos collects names separated by '~' for new-platform names and '-'
                    // otherwise. The first name is stored without a separator.
                    if (string.IsNullOrEmpty(mbrJobStruct.Photos))
                    {
                        mbrJobStruct.Photos = newPhotoName;
                    }
                    else
                    {
                        string sep = sendLargeFilesViaMQTT ? "~" : "-";
                        mbrJobStruct.Photos = mbrJobStruct.Photos + sep + newPhotoName;
                    }

                    TsJobData.RecordPhotos(ref mbrJobStruct);
                    messageToShow = "Image Saved";
                }
                // The toast says 'Image Saved' only when the branch above ran, and shows the retry
                // message otherwise.
                new PlatformToast().showToastMessageLong(messageToShow);

                if (!TsCommunications.QuickOnSitePhotos)  // don't wait for "save file" if we don't have to
                {
                    break;
                }
                Picture = Camera.TakePicture(@"\My Documents\Zenvitec Pictures");
            }
            // Recolours the POD button, because a new photo can change what mustGetPOD reports,
            // then closes the please-wait form.
            ChangePODButtonColour();
            TsPleaseWaitForm.Close();
        }

        public void DelayButton_Click()
        {
            frmDelayAdvice TheNextForm = new frmDelayAdvice(this, mbrJobStruct);
            TheNextForm.Show();
        }

        /// <summary>
        /// Without a pre-completion folder for this vehicle type and action, the job goes straight
        /// to CompleteJob; otherwise the pre-completion question runs first.
        /// </summary>
        public void CompleteButton_Click()
        {
            if (PreCompletionFolder() == null)
            {
                CompleteJob();
                return;
            }
            StartPrecompletionChecks();
        }

        /// <summary>
        /// Reads the category's top file. An empty or blank file completes the job directly.
        /// Otherwise the driver is asked whether the job can be completed: Yes continues to
        /// CompleteJob, and No opens the cannot-complete screen with the file's lines as choices.
        /// The Cannot Complete option also starts here.
        /// </summary>
        void StartPrecompletionChecks()
        {
            string fileDescriptions = PreCompletionFolder();
            var theFile = TsDefectCategories.getCategory(fileDescriptions).DefectTopFile;
            if (TsDefectCategories.getCategory(fileDescriptions).FileHasContent() == false)
            {
                CompleteJob();
                return;
            }
            theFile.OpenTextFileForRead();
            string theText = theFile.TextFileContents().Trim();
            theFile.Close();

            if (string.IsNullOrEmpty(theText))
            {
                CompleteJob();
                return;
            }

            Hide();
            if (TsMessageDialog.DisplayYesNo(null, "Are you able to complete the job?") == true)
            {
                CompleteJob();
            }
            else
            {
                // Lines are split on '\n' and trimmed, so Windows line endings lose their '\r':
                // 'No access\r\nClosed' gives 'No access' and 'Closed'.
                string[] theChoices = theText.Split('\n');
                for (int i = 0; i < theChoices.Length; i++)
                {
                    theChoices[i] = theChoices[i].Trim();
                }
                frmJobCannotComplete theReasonScreen = new frmJobCannotComplete(this, ref mbrJobStruct, theChoices);
                theReasonScreen.Show();
            }
        }

        /// <summary>
        /// Runs the completion checks in order and returns at the first one that stops it: error
        /// storage, required photo, required POD, container number format, seal and container for
        /// loading actions, and ticket entry. It then gathers scanned documents, asks for
        /// confirmation and hands over to the checklist or to finaliseCompletion.
        /// </summary>
        private void CompleteJob()
        {
            if (TsJobData.getErrorTypes() != null)
            {
                StoreErrors();
            }

            // When a photo trigger is set, an action containing it blocks completion until a photo
            // is recorded. The action is lowercased before the search, but the trigger is not.
            if (TsCommunications.RequireOnSitePhotoTrigger != "")
            {
                if (string.IsNullOrEmpty(mbrJobStruct.Photos) && mbrJobStruct.Action.ToLower().Contains(TsCommunications.RequireOnSitePhotoTrigger))
                {
                    TsMessageDialog.DisplayOk(this, "You must take a photo before completing this job");
                    return;
                }
            }

            string PODErrors = "";
            // mustGetPOD fills PODErrors; when it returns true the message is shown and completion
            // stops.
            if (!TsCommunications.HidePODButton() && TsJobData.mustGetPOD(mbrJobStruct, mbrPodMethods, ref PODErrors))
            {
                TsMessageDialog.DisplayOk(this, PODErrors);
                return;
            }

            string theContainerNumber = mbrContainerNumber.Value;
            // The container number format is checked only for jobs without load details. A
            // non-empty result from Check is a warning the driver can accept in order to continue.
            if (string.IsNullOrEmpty(mbrJobStruct.LoadDetails) && !string.IsNullOrEmpty(theContainerNumber))
            {
                string containerNumberCheck = TsContainerNumberCheck.Check(theContainerNumber);
                if (!string.IsNullOrEmpty(containerNumberCheck))
                {
                    containerNumberCheck = containerNumberCheck + ". Are you sure you want to complete?";
                    if (!TsMessageDialog.DisplayYesNo(null, containerNumberCheck))
                    {
                        Show();
                        return;
                    }
                }
            }

            // Loading actions need their identifiers. These are 'wait and load', plus collections
            // on container jobs when the company setting is '3pl'. They require a container number
            // and, unless seal entry is hidden, a seal number, and the message names whichever is
            // missing.
            if
              (
                mbrJobStruct.Action.ToLower().StartsWith("wait and load")
                ||
                (
                  mbrJobStruct.ContainerHaulage == true
                  && TsPersistentSettings.Company.Value.ToLower() == "3pl"
                  && mbrJobStruct.Action.ToLower().StartsWith("collect")
                )
              )
            {
                // End Loadd and Wait shares this logic
                string theSealNumber = mbrSealNumber.Value.Trim();
                string theLocalContainerNumber = mbrContainerNumber.Value.Trim();

                string message = "";

                if (string.IsNullOrEmpty(theSealNumber) && string.IsNullOrEmpty(theLocalContainerNumber) && TsCommunications.HideSealNumberEntry == false)
                {
                    message = "Please enter a seal and container number";
                }
                else if (string.IsNullOrEmpty(theSealNumber) && TsCommunications.HideSealNumberEntry == false)
                {
                    message = "Please enter a seal number";
                }
                else if (string.IsNullOrEmpty(theLocalContainerNumber))
                {
                    message = "Please enter a container number";
                }
                if (!string.IsNullOrEmpty(message))
                {
                    TsMessageDialog.DisplayOk(this, message);
                    return;
                }
            }

            // Ticket entry. Collections are handled unless tickets are limited to deliveries, and
            // deliveries always are. With scan entry the scanner is opened and waited on;
            // otherwise the driver types the ticket details into mbrStatus.
            if (TsJobData.ShowTicketButton())
            {
                if (mbrJobStruct.Action.ToLower().StartsWith("collect") && TsJobData.ShowTicketButton_OnDeliveriesOnly() == false)
                {
                    if (TsCommunications.ScanTicketEntryEnabled)
                    {
                        if (!scanTicket()) return;
                    }
                    else
                    {
                        PerformCollectionTicketEntryProcedure();
                    }
                }
                else if (mbrJobStruct.Action.ToLower().StartsWith("deliver"))
                {
                    if (TsCommunications.ScanTicketEntryEnabled)
                    {
                        if (!scanTicket()) return;
                    }
                    else
                    {
                        PerformTipTicketEntryProcedure();
                    }
                }
            }

            // Scanned documents are gathered only when scanning is enabled for these POD methods.
            // Missing files are reported and skipped, zero-length files are reported and deleted,
            // and the rest are kept.
            string[] theScannedDocuments = null;

            if (TsCommunications.DocumentScanningEnabled(mbrPodMethods))
            {
                PlatformDirectory scannedDocumentsDirectory = new PlatformDirectory(ScannedDocumentsPath);
                theScannedDocuments = scannedDocumentsDirectory.GetFilesWithExtension("*.jpg");
            }

            if (theScannedDocuments != null)
            {
                List<string> confirmedFiles = new List<string>();
                foreach (string doc in theScannedDocuments)
                {
                    PlatformFile docFile = new PlatformFile(doc);
                    if (docFile.Exists() == false)
                    {
                        TsCommunications.QueueDiagnosticEmail("Scanned document file does not exist: File Path = " + docFile.GetFullPathName());
                        continue;
                    }

                    if (docFile.Size() <= 0)
                    {
                        TsCommunications.QueueDiagnosticEmail("Scanned document file size is less than or equal to 0: File Size = " + docFile.Size() +
                          " | File Path = " + docFile.GetFullPathName());
                        docFile.Delete();
                    }
                    else
                    {
                        confirmedFiles.Add(doc);
                    }
                }
                theScannedDocuments = confirmedFiles.ToArray();
            }

            Hide();

            // The job name appears in braces in the confirmation. Declining shows this form again;
            // confirming shows the finish popup.
            if (!TsMessageDialog.DisplayConfirm(null, "Please confirm that you are definitely complete at {" + mbrJobStruct.theName + "}"))
            {
                Show();
                return;
            }
            mbrJobPopup.ShowPopup(TsJobPopup.enumOnSiteOrFinish.Finish);

            TsCommunications.DefectStruct[] Defects = null;

            string theCheckFileType = "";

              // A completion check folder for this vehicle type and action opens the start form.
              // Cab and trailer are passed only when the category asks for them. A result of 5
              // shows this form again and stops; any other result leaves Defects as an empty
              // array, which makes the checklist branch possible.
              theCheckFileType = TsDefectCategories.getFolder("Completion", TsPersistentSettings.VehicleType.Value, mbrJobStruct.Action);
            
            if(theCheckFileType != null)
            {
                try
                {
                    // A failure to initialise is sent as a diagnostic email, and completion
                    // carries on.
                    TsDefectCategories.Initialize(theCheckFileType);
                }
                catch (System.Exception e)
                {
                    TsCommunications.QueueDiagnosticEmail(e, "");
                }

                bool showCab = !TsDefectCategories.getCategory(theCheckFileType).forceRegEntry();
                bool showTrailer = TsDefectCategories.getCategory(theCheckFileType).defaultTrailerEntry();

                var nextForm = new frmCompletionCheckStart(null, showCab ? TsPersistentSettings.Cab.Value : null,
                                     showTrailer ? TsPersistentSettings.Trailer.Value : null, TsDefectCategories.getCategory(theCheckFileType).enableJobCompletionChecksRefresh());
                int nextFormResult = nextForm.ShowDialog();
                nextForm.CloseQuietly();

                if (nextFormResult == 5)
                {
                    Show();
                    return;
                }
                theCheckFileType = TsDefectCategories.getFolder("Completion", TsPersistentSettings.VehicleType.Value, mbrJobStruct.Action);

                Defects = new TsCommunications.DefectStruct[0];
            }

            // The checklist runs only when Defects was set above and the category file has
            // content; it receives the scanned documents and this form is hidden. Otherwise
            // completion is finalised here.
            if (Defects != null && TsDefectCategories.getCategory(theCheckFileType).FileHasContent())
            {
                frmCheckList theNextForm = new frmCheckList(this, CheckTypes.JobCompletion, Defects, TsPersistentSettings.Cab.Value, 
                TsPersistentSettings.Trailer.Value, mbrJobStruct.Action, theScannedDocuments, mbrJobStruct.LegKey, mbrJobStruct.SmallPrint);
                Hide();
                theNextForm.Show();
            }
            else
            {
                finaliseCompletion(theScannedDocuments);
            }
        }

        /// <summary>
        /// Blocks the calling thread. It polls every second until the scanner reports that it is
        /// showing, then every half second until it closes. It returns false only when camera
        /// permission is refused.
        /// </summary>
        bool scanTicket()
        {
            TsMessageDialog.DisplayOk(null, "Please scan your ticket");
            if (!new TsPermissionsCheck().checkPermission(Permission.Camera, this, "This is required for you to be able to scan a document"))
            {
                return false;
            }
            OpenDocumentScanner(null, mbrJobStruct.LegKey, mbrJobStruct.Reference, ScannedDocumentsPath);

            // wait to confirm this has started
            while (!PlatformApplication.ZenvitecScannerShowing)
            {
                System.Threading.Thread.Sleep(1000);
            }


            // Now wait for this to end
            while (PlatformApplication.ZenvitecScannerShowing)
            {
                System.Threading.Thread.Sleep(500);
            }
            return true;
        }

        /// <summary>
        /// Public entry point that finishes completion. With ticket entry enabled, the ticket in
        /// mbrStatus is appended to a multi-part status or replaces a single one: status 'A|B' with
        /// ticket '12~' gives 'A|B12~'. It then records documents, container, seal and completion,
        /// resets the GPS leg distance, refreshes and shows the parent, and closes this form.
        /// </summary>
        public void finaliseCompletion(string[] ScannedDocuments)
        {
            Hide();

            if (TsJobData.ShowTicketButton())
            {
                if (mbrJobStruct.Status.IndexOf("|") != -1)
                {
                    mbrJobStruct.Status = mbrJobStruct.Status + mbrStatus.Value;
                }
                else
                {
                    mbrJobStruct.Status = mbrStatus.Value;
                }
            }

            if (ScannedDocuments != null && ScannedDocuments.Length >= 1)
            {
                TsJobData.RecordScannedDocuments(ScannedDocuments, mbrJobStruct, mbrParentJobList, false);
            }

            mbrJobStruct.ContainerNumber = mbrContainerNumber.Value;
            mbrJobStruct.SealNumber = mbrSealNumber.Value;
            TsJobData.RecordComplete(ref mbrJobStruct);
            PlatformGps.resetDistanceDataLeg();
            if (mbrParentJobList is iJobList) ((iJobList)mbrParentJobList).RefreshJobList();
            // The in-progress leg is cleared, then moved to the next leg when a PIN login value is
            // set.
            TsCommunications.SetLegInProgress(0);
            if (TsPersistentSettings.PinLoginValue.Value != "")
            {
                TsCommunications.SetLegInProgress(TsJobData.NextLeg());
            }

            if (mbrParentJobList != null)
            {
                mbrParentJobList.Show();
            }
            CloseQuietly();
        }

        /// <summary>
        /// Stores the local and customer tickets joined by '~' in mbrStatus, with an empty customer
        /// part when the driver answers No, so '123' gives '123~'. The keyboard is numeric when
        /// NumericTicketEntry is set.
        /// </summary>
        void PerformCollectionTicketEntryProcedure()
        {
            string customerTicket = "";
            enmKeyBoardOption keyboard = TsCommunications.NumericTicketEntry() ? enmKeyBoardOption.Numeric : enmKeyBoardOption.AlphaNumeric;
            string localTicket = TsKeyboardDialog.Display(null, "", "Collection Ticket", enmKeyBoardOption.AlphaNumeric, false, false, keyboard);
            if (TsMessageDialog.DisplayYesNo(null, "Has the customer issued you a ticket?"))
            {
                customerTicket = TsKeyboardDialog.Display(null, "", "Customer ticket", enmKeyBoardOption.AlphaNumeric, false, false, keyboard);
            }
            mbrStatus.Value = localTicket + "~" + customerTicket;
        }

        /// <summary>
        /// Same shape as the collection ticket, holding the ticket and an optional weight, for
        /// example '55~1200'. The weight always uses the numeric keyboard.
        /// </summary>
        void PerformTipTicketEntryProcedure()
        {
            string theWeight = "";
            enmKeyBoardOption keyboard = TsCommunications.NumericTicketEntry() ? enmKeyBoardOption.Numeric : enmKeyBoardOption.AlphaNumeric;
            string defaultForm = TsKeyboardDialog.Display(null, "", "Tip Ticket", enmKeyBoardOption.AlphaNumeric, false, false, keyboard);
            if (TsMessageDialog.DisplayYesNo(null, "Do you need to enter a weight?"))
            {
                theWeight = TsKeyboardDialog.Display(null, "", "Weight", enmKeyBoardOption.Numeric, false, false);
            }

            mbrStatus.Value = defaultForm + "~" + theWeight;
        }

        /// <summary>
        /// Returns the position of an exact match in the '/'-separated codes. No match returns 0,
        /// which callers then treat as the first error.
        /// </summary>
        int GetErrorCodeIndex(string ErrorCodeName)
        {
            string[] theCodes = mbrErrorCodes.Split('/');
            int theIndex = 0;

            foreach (string Code in theCodes)
            {
                if (Code == ErrorCodeName)
                {
                    return theIndex;
                }
                theIndex++;
            }

            return 0;
        }

        /// <summary>
        /// An index past the end gives '0' here, while the type and urgency getters give null. A
        /// '-' placeholder is returned unchanged, so quantities '3/-' at index 1 return '-'.
        /// </summary>
        string GetQuantityAt(int index)
        {
            string[] theQuantities = mbrErrorQuantities.Split('/');
            if (index > theQuantities.Length - 1)
            {
                return "0";
            }
            return theQuantities[index];
        }

        string GetErrorTypeAt(int index)
        {
            string[] theTypes = mbrErrorTypes.Split('/');
            if (index > theTypes.Length - 1)
            {
                return null;
            }
            return theTypes[index];
        }

        string GetErrorUrgencyAt(int index)
        {
            string[] theUrgencies = mbrErrorUrgencies.Split('/');
            if (index > theUrgencies.Length - 1)
            {
                return null;
            }
            return theUrgencies[index];
        }

        /// <summary>
        /// Appends the code, plus a '-' placeholder to each parallel list, keeping all four the
        /// same length, and returns the new last index. For example, codes 'Error-A' become
        /// 'Error-A/Error-B' and the method returns 1.
        /// </summary>
        int AddNewErrorCode(string ErrorCode)
        {
            if (string.IsNullOrEmpty(mbrErrorCodes.Trim()))
            {
                mbrErrorCodes = ErrorCode;
            }
            else
            {
                mbrErrorCodes = mbrErrorCodes + "/" + ErrorCode;
            }

            if (string.IsNullOrEmpty(mbrErrorQuantities))
            {
                mbrErrorQuantities = "-";
            }
            else
            {
                mbrErrorQuantities = mbrErrorQuantities + "/" + "-";
            }

            if (string.IsNullOrEmpty(mbrErrorTypes))
            {
                mbrErrorTypes = "-";
            }
            else
            {
                mbrErrorTypes = mbrErrorTypes + "/" + "-";
            }

            if (string.IsNullOrEmpty(mbrErrorUrgencies))
            {
                mbrErrorUrgencies = "-";
            }
            else
            {
                mbrErrorUrgencies = mbrErrorUrgencies + "/" + "-";
            }

            return mbrErrorCodes.Split('/').GetLength(0) - 1;
        }

        /// <summary>
        /// Replaces one slot and rejoins the list with '/'. An index past the end leaves the values
        /// unchanged. For example, '-/-' at index 0 with quantity 3 becomes '3/-'.
        /// </summary>
        void SetErrorQuantity(int index, int theQuantity)
        {
            string[] theErrorQuantities = mbrErrorQuantities.Split('/');

            if (index <= theErrorQuantities.Length - 1)
            {
                theErrorQuantities[index] = PlatformString.Convert(theQuantity);
            }

            mbrErrorQuantities = "";
            foreach (string quantity in theErrorQuantities)
            {
                if (string.IsNullOrEmpty(mbrErrorQuantities))
                {
                    mbrErrorQuantities = quantity;
                }
                else
                {
                    mbrErrorQuantities = mbrErrorQuantities + "/" + quantity;
                }
            }
        }

        /// <summary>
        /// Same replace-and-rejoin as SetErrorQuantity, applied to the types list.
        /// </summary>
        void SetErrorType(int index, string theType)
        {
            string[] theErrorTypes = mbrErrorTypes.Split('/');

            if (index <= theErrorTypes.Length - 1)
            {
                theErrorTypes[index] = theType;
            }

            mbrErrorTypes = "";
            foreach (string theErrorCode in theErrorTypes)
            {
                if (string.IsNullOrEmpty(mbrErrorTypes))
                {
                    mbrErrorTypes = theErrorCode;
                }
                else
                {
                    mbrErrorTypes = mbrErrorTypes + "/" + theErrorCode;
                }
            }
        }

        /// <summary>
        /// Same replace-and-rejoin as SetErrorQuantity, applied to the urgencies list.
        /// </summary>
        void SetErrorUrgency(int index, string theUrgency)
        {
            string[] theErrorUrgencies = mbrErrorUrgencies.Split('/');

            if (index <= theErrorUrgencies.Length - 1)
            {
                theErrorUrgencies[index] = theUrgency;
            }

            mbrErrorUrgencies = "";
            foreach (string theUrgencyCode in theErrorUrgencies)
            {
                if (string.IsNullOrEmpty(mbrErrorUrgencies))
                {
                    mbrErrorUrgencies = theUrgencyCode;
                }
                else
                {
                    mbrErrorUrgencies = mbrErrorUrgencies + "/" + theUrgencyCode;
                }
            }
        }

        /// <summary>
        /// Turns the error lists into readable status text, using the part of each code after its
        /// first '-'. For example, 'Error-ABC' with 2, Damaged and Immediate gives 'Error: ABC,
        /// 2,Damaged, Immediate; '. The text is built for each '|' reference segment, but only the
        /// first segment becomes the status, which is recorded and copied into mbrStatus.
        /// </summary>
        void StoreErrors()
        {
            //  Convert Errors to mbrStatus and store them.


            if (!string.IsNullOrEmpty(mbrErrorCodes.Trim()))
            {
                var errorCodes = mbrErrorCodes.Split('/');
                int errorIndex = -1;
                string[] theReference = mbrJobStruct.Reference.Split('|');
                string[] theWords = new string[theReference.GetUpperBound(0) + 1];

                foreach (var theError in errorCodes)
                {
                    errorIndex = errorIndex + 1;
                    var theErrorQuantity = GetQuantityAt(errorIndex);
                    var theErrorType = GetErrorTypeAt(errorIndex);
                    var theErrorUrgency = GetErrorUrgencyAt(errorIndex);
                    string theInsertString = null;

                    var s = theError.Split('-');
                    var errorCode = s.Length > 1 ? s[1] : s[0];

                    theInsertString = "Error: " + errorCode + ", " +
                    theErrorQuantity + "," + theErrorType + ", " + theErrorUrgency + "; "; // Example: Error: 2 Crates, Damaged, Immediate;

                    for (var i = 0; i <= theReference.GetUpperBound(0); i++)
                    {
                        if (theWords[i] == null)
                        {
                            theWords[i] = "";
                        }

                        if (theReference[i] == s[1])
                        {
                            theWords[i] = theWords[i] + theInsertString;
                        }
                        else
                        {
                            theWords[i] = theWords[i] + theInsertString;
                        }
                    }
                }

                string theStatus;
                theStatus = theWords[0];

                mbrJobStruct.Status = theStatus;
                mbrStatus.Value = theStatus;
                TsJobData.RecordStatus(ref mbrJobStruct, true);
            }
            else
            {
                // With no error codes, the status is reset to one empty slot per reference
                // segment, so reference 'A|B|C' gives '||'.
                mbrJobStruct.Status = "";
                string[] theReference = mbrJobStruct.Reference.Split('|');

                for (int i = 1; i <= theReference.GetUpperBound(0); i++)
                {
                    mbrJobStruct.Status = mbrJobStruct.Status + "|";
                }
                TsJobData.RecordStatus(ref mbrJobStruct);
            }
        }

        /// <summary>
        /// Collects the customer signature and then the driver signature with two modal forms, and
        /// backing out of either shows this form again. Stored names and signatures are split on
        /// '%' into their two parts. The results are joined with '%' and passed to the same
        /// handlers the single-signature flow uses, so signatures 'c' and 'd' are stored as 'c%d'.
        /// </summary>
        protected void TakeDoubleSignature()
        {
            Hide();
            string theArrivalTime = PlatformString.Format(mbrJobStruct.ArrivalTimestamp.TimeOfDay().Hours(), "00") +
                    ":" + PlatformString.Format(mbrJobStruct.ArrivalTimestamp.TimeOfDay().Minutes(), "00");

            TsEntryButton theSignatory1 = new TsEntryButton("CustomerSignatoryButton", 10, 10, 220, 60, "Customer signatory", "", enmKeyBoardOption.AlphaNumeric, "", null);

            TsEntryButton theSignatory2 = new TsEntryButton("DriverSignatoryButton", 10, 10, 220, 60, "Driver signatory", TsPersistentSettings.LogonFullName.Value, enmKeyBoardOption.AlphaNumeric, "", null);


            if (!string.IsNullOrEmpty(mbrJobStruct.SignatoryName))
            {
                theSignatory1.Value = mbrJobStruct.SignatoryName.Split('%')[0];
                theSignatory2.Value = mbrJobStruct.SignatoryName.Split('%')[1];
            }

            string theSignature1 = mbrJobStruct.SignatureString;
            string theSignature1String = "";
            string theSignature2 = "";
            string theSignature2String = "";

            if (!string.IsNullOrEmpty(theSignature1))
            {
                var p = theSignature1.Split('%');
                theSignature1String = p[0];
                theSignature2 = p[1];
            }

            // The customer form allows backing out; the driver form, shown next, has backout
            // disabled. The driver name defaults to the logged-on full name.
            frmSignature theNextForm4 = new frmSignature(null, theSignatory1, theSignature1String, TsPanel.enmBackoutOptions.EnableBackout, mbrJobStruct.SmallPrint,
                mbrJobStruct.Status, mbrJobStruct.LoadDetails, mbrJobStruct.StatusOptions, theArrivalTime, mbrJobStruct.Action, mbrContainerNumber.Value,
                mbrSealNumber.Value, "", "", "Customer Signature");

            theNextForm4.StatusChanged.AddEventHandler(mbrStatus_ValueChanged);

            if (theNextForm4.ShowDialog() == 3)
            {
                theSignature1String = theNextForm4.GetSignatureString();
            }
            else
            {
                Show();
                return;
            }

            TsForm theNextForm = new frmSignature(null, theSignatory2, theSignature2, TsPanel.enmBackoutOptions.DisableBackout, mbrJobStruct.SmallPrint,
                mbrJobStruct.Status, mbrJobStruct.LoadDetails, mbrJobStruct.StatusOptions, theArrivalTime, mbrJobStruct.Action, mbrContainerNumber.Value,
                mbrSealNumber.Value, "", "", "Driver Signature");

            ((frmSignature)theNextForm).StatusChanged.AddEventHandler(mbrStatus_ValueChanged);

            if (theNextForm.ShowDialog() == 3)
            {
                theSignature2 = ((frmSignature)theNextForm).GetSignatureString();
            }
            else
            {
                Show();
                return;
            }

            // The handlers are called directly with ParentObject set to this form, so recording,
            // list updates, logging and POD recolouring happen just as they do on the event path.
            HandleSignature h = new HandleSignature();
            h.ParentObject = this;
            object theString = theSignature1String + "%" + theSignature2;
            h.EventFired(ref theString);

            HandleSignatoryChange h2 = new HandleSignatoryChange();
            h2.ParentObject = this;
            object theString2 = theSignatory1.Value + "%" + theSignatory2.Value;
            h2.EventFired(ref theString2);
            Show();
        }

        /// <summary>
        /// Logs the trimmed signatory name and signature together with the record.
        /// </summary>
        void LogSignature()
        {
            TsJobData.LogSignatures(mbrJobStruct.SignatoryName.Trim(), mbrJobStruct.SignatureString.Trim(), mbrJobStruct);
        }

        void TachoButton_Click()
        {
            frmTachoMode theNewForm = new frmTachoMode(this);
            theNewForm.Show();
        }

        /// <summary>
        /// Runs on the form timer's sixty-second tick: it recomputes time on site from the record
        /// and redraws.
        /// </summary>
        void Timer_Tick()
        {
            mbrTimeOnSite.setTimeValue(TsJobData.TimeOnSite(mbrJobStruct));
            Refresh();
        }

        /// <summary>
        /// Splits the status on '|' into one slot per load and lets the inventory list edit that
        /// array by ref. Load names come from LoadDetails or, when that is empty, the container
        /// number.
        /// </summary>
        void MultiStatusButton_Click()
        {
            string[] Statuses = mbrJobStruct.Status.Split('|');
            string loadDetails = null;
            if (!string.IsNullOrEmpty(mbrJobStruct.LoadDetails))
            {
                loadDetails = mbrJobStruct.LoadDetails;
            }
            else
            {
                loadDetails = mbrJobStruct.ContainerNumber;
            }

            Hide();
            frmInventoryList theStatusList = new frmInventoryList(null, loadDetails, "Status", true, mbrJobStruct.StatusOptions, ref Statuses);
            theStatusList.ShowDialog();

            // The slots are rejoined however the dialog closed, so ['A', '', 'C'] gives 'A||C',
            // which is then recorded and pushed to the parent list.
            mbrJobStruct.Status = Statuses[0];

            for (int i = 1; i <= Statuses.GetUpperBound(0); i++)
            {
                mbrJobStruct.Status = mbrJobStruct.Status + "|" + Statuses[i];
            }

            mbrMultiStatusButton.setLegend(mbrJobStruct.Status);
            if (string.IsNullOrEmpty(mbrJobStruct.Status.Replace("|", "").Trim()))
            {
                mbrMultiStatusButton.setLegend("Enter Status");
            }

            TsJobData.RecordStatus(ref mbrJobStruct);
            if (mbrParentJobList is iJobList) ((iJobList)mbrParentJobList).Update(mbrJobStruct);
            Show();

        }

        /// <summary>
        /// Shared by the status entry and by the signature forms' StatusChanged events. It stores
        /// the new value as the whole status, records it and updates the parent list.
        /// </summary>
        private void mbrStatus_ValueChanged(ref object Param1)
        {
            string TheValue = Param1.ToString();
            mbrJobStruct.Status = TheValue;
            TsJobData.RecordStatus(ref mbrJobStruct);
            if (mbrParentJobList is iJobList) ((iJobList)mbrParentJobList).Update(mbrJobStruct);
        }

        /// <summary>
        /// Only sets the email on the record; this method makes no record call.
        /// </summary>
        private void mbrCustomerEmail_ValueChanged(ref object customerEmail)
        {
            mbrJobStruct.CustomerEmail = customerEmail.ToString();

        }

        /// <summary>
        /// Records the container number, updates the parent list and logs the value under the leg
        /// keys the constructor reads back.
        /// </summary>
        private void mbrContainerNumber_ValueChanged(ref object containerNumber)
        {
            string TheValue = containerNumber.ToString();
            mbrJobStruct.ContainerNumber = TheValue;
            TsJobData.RecordContainerNumber(ref mbrJobStruct);
            if (mbrParentJobList is iJobList) ((iJobList)mbrParentJobList).Update(mbrJobStruct);
            TsLogger.LogContainerNumber(mbrJobStruct.LegIndexes, mbrJobStruct.LegStartFinish, TheValue, mbrJobNumber.Value);
            // Values over 50 characters show a message and have the first 50 characters assigned
            // back to the ref parameter, so a 60-character entry is cut to 50.
            if (TheValue.Length > 50)
            {
                TsMessageDialog.DisplayOk(this, mbrContainerNumber.Name + " field is limited to 50 characters");
                containerNumber = TheValue.Substring(0, 50);
            }
        }

        /// <summary>
        /// Same record, update and log steps as the container number handler, with no length limit.
        /// </summary>
        private void mbrSealNumber_ValueChanged(ref object param1)
        {
            string TheValue = param1.ToString();
            mbrJobStruct.SealNumber = TheValue;
            TsJobData.RecordSealNumber(ref mbrJobStruct);
            if (mbrParentJobList is iJobList) ((iJobList)mbrParentJobList).Update(mbrJobStruct);
            TsLogger.LogSealNumber(mbrJobStruct.LegIndexes, mbrJobStruct.LegStartFinish, TheValue, mbrJobNumber.Value);
        }

        /// <summary>
        /// Passes the address without asterisks, and the record by ref, so the address form can
        /// assign into mbrJobStruct.
        /// </summary>
        void Address_Click()
        {
            frmJobAddress theNextForm = new frmJobAddress(mbrJobStruct.Address.Replace("*", ""), this, ref mbrJobStruct);
            theNextForm.Show();
        }

        /// <summary>
        /// True when Scan is among the POD methods built in the constructor.
        /// </summary>
        private bool scanEnabledForThisJob()
        {
            foreach (var type in mbrPodMethods)
            {
                if(type == enmPODMethod.Scan)
                {
                    return true;
                }
            }
            return false;
        }

        private void ContactsButton_Click()
        {
            frmContactOptions thenextform = new frmContactOptions(this, frmContactList.enmListOptions.AllOptions);
            thenextform.Show();
        }

        /// <summary>
        /// Looks up the 'Pre-completion' folder for the persisted vehicle type and the job action.
        /// CompleteButton_Click treats null as meaning there is no pre-completion step.
        /// </summary>
        private string PreCompletionFolder()
        {
            return TsDefectCategories.getFolder("Pre-completion", TsPersistentSettings.VehicleType.Value, mbrJobStruct.Action);
        }

        /// <summary>
        /// Hides only the single status entry; the multi-status and gray buttons are not affected.
        /// </summary>
        public void HideStatusButton()
        {
            mbrStatus.Visible = false;
        }

        /// <summary>
        /// The trailer text from the keyboard is trimmed, shown on the button, saved as the
        /// persistent trailer and recorded for the job whatever its value. Only a changed value
        /// that is not empty, 'none' or 'na', ignoring case, starts checks: equipment checks when
        /// ShowTrailEntryWhileOnSite is 2, otherwise a logon check start. In every other case this
        /// form is shown again.
        /// </summary>
        void TrailerButton_Clicked()
        {
            string currentValue = (mbrJobStruct.TrailerNumber ?? "").Trim();
            string btnText = TsKeyboardDialog.Display(null, currentValue, "Trailer Entry", enmKeyBoardOption.AlphaNumeric, false, true).Trim();
            mbrTrailerEntryButton.setLegend(btnText);
            TsPersistentSettings.Trailer.Value = btnText;
            mbrJobStruct.TrailerNumber = btnText;
            TsJobData.RecordTrailer(ref mbrJobStruct);

            if (currentValue != btnText && btnText.ToLower() != "none" && btnText != "" && btnText.ToLower() != "na" )
            {
                mbrJobStruct.TrailerNumber = btnText;
                if (TsCommunications.ShowTrailEntryWhileOnSite == 2)
                {
                    // The equipment check string either names the full checks screen, 'Equipment
                    // Checks', or a single equipment type that is opened directly. A blank string
                    // opens nothing.
                    string type = frmEquipmentChecks.GetEquipmentCheckString();
                    if (!string.IsNullOrWhiteSpace(type))
                    {
                        if (type == "Equipment Checks")
                        {
                            frmEquipmentChecks equipmentChecksScreen = new frmEquipmentChecks(this, TsPanel.enmBackoutOptions.DisableBackout, true);
                            equipmentChecksScreen.Show();
                        }
                        else
                        {

                            frmEquipmentChecks.EquipmentTypeClicked(type, this);
                        }
                    }
                }
                else
                {
                    frmCheckStart theNextForm = new frmCheckStart(this, CheckTypes.Logon, TsPanel.enmBackoutOptions.DisableBackout, false, false, true, true, true, -1, "", true);
                    theNextForm.Show();
                }
            }
            else
            {
                Show();
            }
        }
        /// <summary>
        /// Sets the button green when mustGetPOD returns true for the current record and POD
        /// methods, and blue otherwise. It is called from the constructor and after signatures and
        /// photos.
        /// </summary>
        public void ChangePODButtonColour()
        {
            string failMessage = "";
            if (TsJobData.mustGetPOD(mbrJobStruct, mbrPodMethods, ref failMessage))
            {
                mbrPodButton.ButtonColor = TsDrawingEnums.enmButtonColor.Green;
            }
            else
            {
                mbrPodButton.ButtonColor = TsDrawingEnums.enmButtonColor.Blue;
            }
        }
    }
}
