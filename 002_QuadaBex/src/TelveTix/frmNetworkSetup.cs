/*
 * Connection settings screen whose contents depend on a lockdown flag. When locked, the server and
 * company are shown read-only; when unlocked, they become editable and extra debug and mode
 * settings appear. The constructor always builds the locked layout. The Release Settings button
 * asks for an unlock code and, if TsLockdownCheck accepts it, clears the panel and calls
 * addScreenButtons again with lockdown off. Entry and option buttons are built around
 * TsPersistentSettings values, and handlers such as the debug server one rewrite the stored
 * setting after an edit.
 */
using Plugin.Permissions.Abstractions;using System;using System.Collections.Generic;using TsPlatform;using static Android.Manifest;using static TelveTix.TsPersistentSettings;

namespace TelveTix
{
    public class frmNetworkSetup : TsPanelForm
    {
        public frmNetworkSetup(TsForm ParentTsForm) : base(ParentTsForm, "Connection Settings")
        {
            addScreenButtons(true);
        }

        /// <summary>
        /// Kept as fields so the reset buttons can blank the displayed value together with the
        /// stored setting.
        /// </summary>
        private TsNameValueLabel mbrNPServerButton;
        private TsNameValueLabel mbrNPModulesButton;
        /// <summary>
        /// Created once with the form, so it survives the panel being cleared and rebuilt when
        /// lockdown is released.
        /// </summary>
        readonly TsEntryButton mbrDebugServerButton = new TsEntryButton("Debug Server", DebugServer);

        private void addScreenButtons(bool lockedDown)
        {
            // When locked, Server appears as a label; when unlocked, it becomes an entry button
            // bound to the same setting.
            if (lockedDown)
            {
                Panel.AddObject(new TsNameValueLabel("server", Server.Name(), Server.Value));
            }
            else
            {
                Panel.AddObject(new TsEntryButton("server", Server));
            }

            // NP Server is read-only in both modes; it can only be cleared through the reset
            // button further down.
            Panel.AddObject(mbrNPServerButton = new TsNameValueLabel("NP Server", NPServer.Name(), NPServer.Value));
            Panel.AddObject( mbrNPModulesButton = new TsNameValueLabel("NP Modules", "NP Modules", NewPlatformFeatureString.Value));

            if (lockedDown)
            {
                Panel.AddObject(new TsNameValueLabel("Company", Company.Name(), Company.Value));
            }
            else
            {
                Panel.AddObject(new TsEntryButton("Company", Company));
            }

            // The network entry is offered only on Android SDK versions below 14, and its handler
            // applies the choice through TsConnectionManagement.
            if (PlatformDeviceDetails.DeviceIsAndroid() && PlatformDeviceDetails.getSDKVersion() < 14)
            {
                TsEntryButton lNetworkButton = new TsEntryButton("mbrNetworkEntryButton", Network);
                lNetworkButton.ValueChanged.AddEventHandler(new mbrNetworkEntryButton_ValueChanged(), this);
                Panel.AddObject(lNetworkButton);
            }
            
            TsButton lOutgoingButton = new TsButton("outgoingDataButton","Outgoing Data",true,TsDrawingEnums.enmButtonColor.Blue,TsDrawingEnums.enmSymbol.None);
            lOutgoingButton.Click.AddEventHandler(() =>
            {
                new frmOutgoingQueue(this, "").Show(false);
            });
            Panel.AddObject(lOutgoingButton);

            TsButton lDataUsageButton = new TsButton("dataUsageButton","Data Usage",true,TsDrawingEnums.enmButtonColor.Blue,TsDrawingEnums.enmSymbol.None);
            lDataUsageButton.Click.AddEventHandler(new DataUsageButton_Click(), this);
            Panel.AddObject(lDataUsageButton);

            if (!lockedDown)
            {
                Panel.AddObject(new TsEntryButton("Ghost Mode", TsPersistentSettings.GhostMode));
                Panel.AddObject(new TsOptionButton("Change Background colour GM", TsPersistentSettings.ChangeBackgroundGhostMode));

                // The value returned by AddEventHandler is what gets added to the panel here.
                Panel.AddObject( mbrDebugServerButton.ValueChanged.AddEventHandler(new DebugServerClick(), this));
                // Reset buttons appear only when a value is already stored at the moment the panel
                // is built.
                if (!String.IsNullOrWhiteSpace(DebugServer.Value))
                {
                    TsButton lb = new TsButton("mbrDebugServerReset", "Reset Debug Server", false, TsDrawingEnums.enmButtonColor.Red, TsDrawingEnums.enmSymbol.None);
                    // Confirming clears both the stored setting and the field on screen; the form
                    // is shown again in either case.
                    lb.Click.AddEventHandler(() => { if (TsMessageDialog.DisplayYesNo(null, "Are you sure you want to reset this setting?")) { mbrDebugServerButton.Value = DebugServer.Value = ""; } Show(false);  });
                    Panel.AddObject(lb);
                }

                if (!String.IsNullOrWhiteSpace(NPServer.Value))
                {
                    TsButton lb = new TsButton("mbrNPServerReset", "Reset NP Server", false, TsDrawingEnums.enmButtonColor.Red, TsDrawingEnums.enmSymbol.None);
                    lb.Click.AddEventHandler(() => { if (TsMessageDialog.DisplayYesNo(null, "Are you sure you want to reset this setting?")) { mbrNPServerButton.Value = NPServer.Value = ""; } Show(false); });
                    Panel.AddObject(lb);
                }

                Panel.AddObject(new TsOptionButton("Toggle Legacy Mode", LegacyMode));
            }
            else
            {
                // Present only in the locked layout, and it is this form's only route to the
                // unlocked layout.
                TsButton lReleaseLockdown = new TsButton("mbrReleaseLockDown","Release Settings",true,TsDrawingEnums.enmButtonColor.Blue,TsDrawingEnums.enmSymbol.None);
                lReleaseLockdown.Click.AddEventHandler(new ReleaseLockDownButton_Click(), this);
                Panel.AddObject(lReleaseLockdown);
            }
        }

        private class ReleaseLockDownButton_Click : TsPlatform.TsEvent.EventHandler
        {
            public override void EventFired(ref Object Param1, ref Object Param2, ref Object Param3)
            {
                // The keyboard dialog's result goes straight to checkAndUnlock.
                String lUnlockCode = TsKeyboardDialog.Display(null, "", TsLockdownCheck.GetUnlockMessage(), TsPlatform.TsPersistentSetting.enmKeyBoardOption.Numeric, false, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, false, true);

                frmNetworkSetup lForm = (frmNetworkSetup)ParentObject;

                if (TsLockdownCheck.checkAndUnlock(lUnlockCode, true))
                {
                    lForm.Hide();
                    lForm.Panel.Clear();
                    lForm.addScreenButtons(false);
                    lForm.Show(false);
                }
                else
                {
                    // The current date and time are included in the error message.
                    String lTest = DateTime.Now.ToString();

                    TsMessageDialog.DisplayInfo(lForm, "The unlock code you have entered is incorrect." + System.Environment.NewLine + "The current date and time is: " + lTest, true);
                }
            }
        }





        private class DataUsageButton_Click : TsPlatform.TsEvent.EventHandler
        {
            public override void EventFired(ref Object Param1, ref Object Param2, ref Object Param3)
            {
                frmNetworkSetup lForm = (frmNetworkSetup)ParentObject;
                frmDataUsageDateSelection lSelectionFrm = new frmDataUsageDateSelection(lForm);
                lSelectionFrm.Show(false);
            }
        }

        private class mbrServer_Click : TsPlatform.TsEvent.EventHandler
        {
            public override void EventFired(ref Object Param1, ref Object Param2, ref Object Param3)
            {
                frmNetworkSetup lForm = (frmNetworkSetup)ParentObject;

                TsMessageDialog.DisplayInfo(lForm, "We do not recommend changing your server unless instructed to do so by Zenvitec support or your office", true);
            }
        }
        

        private class mbrNetworkEntryButton_ValueChanged : TsPlatform.TsEvent.EventHandler
        {
            public override void EventFired(ref Object Param1)
            {
                frmNetworkSetup lForm = (frmNetworkSetup)ParentObject;

                // Param1 carries the newly chosen network value.
                String lNewValue = Param1.ToString();

                TsPleaseWaitForm.Show(lForm, "");
                TsConnectionManagement.SetNetwork(lNewValue);
                TsPleaseWaitForm.Close();
            }
        }

        private class DebugServerClick : TsPlatform.TsEvent.EventHandler
        {
            public override void EventFired(ref Object Param1)
            {
                frmNetworkSetup lForm = (frmNetworkSetup)ParentObject;

                var lNewValue = Param1.ToString();

                // Single-letter entries, matched case-insensitively through ToUpper, are shortcuts
                // that expand to fixed server URLs.
                var lWords = new Dictionary<String, String>(); 
                lWords.Add("A", "http://10.0.0.125/");
                lWords.Add("J", "http://10.0.0.116/");

                if (lWords.ContainsKey(lNewValue.ToUpper()))
                {
                    var theText = lWords[lNewValue.ToUpper()];
                    TsPersistentSettings.DebugServer.Value = theText;
                }
                else
                {
                    if (!lNewValue.StartsWith("http://", StringComparison.CurrentCultureIgnoreCase))
                    if (lNewValue.StartsWith("http:", StringComparison.CurrentCultureIgnoreCase)) 
                        lNewValue = lNewValue.Replace("http:", "http://"); //its missing a '/'
                    else if (lNewValue.StartsWith("http", StringComparison.CurrentCultureIgnoreCase))
                        lNewValue = lNewValue.Replace("http", "http://"); //Prepend the right characters
                    else if (!String.IsNullOrWhiteSpace(lNewValue))
                        lNewValue = "http://" + lNewValue;
                    TsPersistentSettings.DebugServer.Value = lNewValue;
                }
                // Hands the stored, normalised value back through the ref parameter.
                Param1 = TsPersistentSettings.DebugServer.Value;
            }
        }
    }

}
