/*
 * Holds per-app network usage and builds a form that lists it. AppInfo pairs two NetworkInterface
 * counters, one for mobile and one for Wi-Fi, with a flag that says which one receives new
 * samples, and it can round-trip through a "pid:name:mode|mobile|wifi" string. frmDataUsage asks
 * StatsLogger.UsageForDate to fill a list of AppInfo plus mobile and Wi-Fi totals for a date
 * range, shows summary labels, and fills a scrollable panel with one split button per app, largest
 * usage first. Clicking either half of a split button opens a dialog with that app's received,
 * sent and total figures.
 */
using TsPlatform;
using TelveTix;
using ZXing.QrCode.Internal;
using System;
using System.Collections.Generic;
using System.Linq;
using EventHandler = TsPlatform.TsEvent.EventHandler;

namespace TelveTix
{
    public class AppInfo
    {
        private string mName;
        private int mProcessId;
        /// <summary>
        /// Chooses which interface SubmitUsage writes to; false by default, so with the first two
        /// constructors a mobile sample flips it on first use.
        /// </summary>
        private bool mMobileCaptureMode;
        private NetworkInterface mMobileNetworkInterface;
        private NetworkInterface mWiFiNetworkInterface;

        public AppInfo(string name, int processId)
        {
            mName = name;
            mProcessId = processId;
            mMobileNetworkInterface = new NetworkInterface();
            mWiFiNetworkInterface = new NetworkInterface();
        }

        public AppInfo(string name, int processId, long mobileRx, long mobileTx, long wifiRx, long wifiTx)
        {
            mName = name;
            mProcessId = processId;
            mMobileNetworkInterface = new NetworkInterface(mobileRx, mobileTx);
            mWiFiNetworkInterface = new NetworkInterface(wifiRx, wifiTx);
        }

        /// <summary>
        /// Parses the ToString format, taking the name between the first and last colon so it may
        /// contain colons: "1234:my:app:True|...|..." gives pid 1234, name "my:app" and mode true.
        /// The first part needs two colons and the string needs at least three '|' parts, otherwise
        /// Substring, Parse or the indexing throws.
        /// </summary>
        public AppInfo(string str)
        {
            string[] split = str.Split('|');
            int firstColon = split[0].IndexOf(':');
            int lastColon = split[0].LastIndexOf(':');
            mProcessId = int.Parse(split[0].Substring(0, firstColon));
            mName = split[0].Substring(firstColon + 1, lastColon - firstColon - 1);
            mMobileCaptureMode = bool.Parse(split[0].Substring(lastColon + 1));
            mMobileNetworkInterface = new NetworkInterface(split[1]);
            mWiFiNetworkInterface = new NetworkInterface(split[2]);
        }

        public string Name
        {
            get
            {
                return mName;
            }
        }

        public int ProcessId
        {
            get
            {
                return mProcessId;
            }
        }

        public long MobileBytesReceived
        {
            get
            {
                return mMobileNetworkInterface.BytesReceived;
            }
        }

        public long WiFiBytesReceived
        {
            get
            {
                return mWiFiNetworkInterface.BytesReceived;
            }
        }

        public long MobileBytesTransmitted
        {
            get
            {
                return mMobileNetworkInterface.BytesTransmitted;
            }
        }

        public long WiFiBytesTransmitted
        {
            get
            {
                return mWiFiNetworkInterface.BytesTransmitted;
            }
        }

        public long TotalMobileUsage
        {
            get
            {
                return mMobileNetworkInterface.TotalUsage;
            }
        }

        public long TotalWiFiUsage
        {
            get
            {
                return mWiFiNetworkInterface.TotalUsage;
            }
        }



        public string MobileBytesReceivedToString()
        {
            return mMobileNetworkInterface.BytesReceivedToString();
        }

        public string WiFiBytesReceivedToString()
        {
            return mWiFiNetworkInterface.BytesReceivedToString();
        }

        public string MobileBytesTransmittedToString()
        {
            return mMobileNetworkInterface.BytesTransmittedToString();
        }

        public string WiFiBytesTransmittedToString()
        {
            return mWiFiNetworkInterface.BytesTransmittedToString();
        }

        public string TotalMobileUsageToString()
        {
            return mMobileNetworkInterface.TotalUsageToString();
        }

        public string TotalWiFiUsageToString()
        {
            return mWiFiNetworkInterface.TotalUsageToString();
        }

        /// <summary>
        /// When the connection type flips, the newly selected interface has ResetStartRxAndStartTx
        /// called before it receives the sample, and the other interface is left untouched.
        /// Example: a fresh AppInfo gets SubmitUsage(rx, tx, true); the mode goes from false to
        /// true, the mobile interface is reset, and then rx and tx go to it.
        /// </summary>
        public void SubmitUsage(long rx, long tx, bool isMobileUsage)
        {
            // The API for this app has changed from Mobile data to WiFi or vice versa
            if (mMobileCaptureMode & !isMobileUsage)
            {
                mMobileCaptureMode = false;
                mWiFiNetworkInterface.ResetStartRxAndStartTx();
            }
            else if (!mMobileCaptureMode & isMobileUsage)
            {
                mMobileCaptureMode = true;
                mMobileNetworkInterface.ResetStartRxAndStartTx();
            }

            if (mMobileCaptureMode)
            {
                mMobileNetworkInterface.SubmitUsage(rx, tx);
            }
            else
            {
                mWiFiNetworkInterface.SubmitUsage(rx, tx);
            }
        }

        public bool LastSubmitIsMobile()
        {
            return mMobileCaptureMode;
        }

        /// <summary>
        /// Resets both interfaces, unlike SubmitUsage, which resets only the one being switched to.
        /// </summary>
        public void Reset()
        {
            mMobileNetworkInterface.ResetStartRxAndStartTx();
            mWiFiNetworkInterface.ResetStartRxAndStartTx();
        }

        public override string ToString()
        {
            // CR and LF are removed from the name so the serialized record contains no line
            // breaks.
            return mProcessId.ToString() + ":" + RemoveCarriageAndLineFeed(mName) + ":" + mMobileCaptureMode.ToString() + "|" + mMobileNetworkInterface.ToString() + "|" + mWiFiNetworkInterface.ToString();
        }

        private string RemoveCarriageAndLineFeed(string str)
        {
            return str.Replace("\r", "").Replace("\n", "");
        }
    }

    public class frmDataUsage : TsForm
    {
        /// <summary>
        /// endDate may be null when a single day was picked, and it is passed to UsageForDate as
        /// is.
        /// </summary>
        public frmDataUsage(TsForm parentForm, PlatformDateTime startDate, PlatformDateTime endDate) : base(parentForm, "Data usage")
        {            
            List<AppInfo> usageData = new List<AppInfo>();

            NetworkInterface totalMobile = new NetworkInterface();
            NetworkInterface totalWiFi = new NetworkInterface();

            // The list and both totals are filled by this call through ref parameters; the
            // defaults above are only starting values.
            StatsLogger.UsageForDate(startDate, endDate, ref usageData, ref totalMobile, ref totalWiFi);

            long dataAllowance = (long)TsPersistentSettings.MonthlyDataAllowance.LongValue;

            TsLabel headerLabel = new TsLabel("topLabel", this.Name, 10, 10, 220, 40, true, 10, 12, TsLabel.enmGravity.Default, false, true);
            TsLabel dateRange = new TsLabel("dateRangeLabel", frmDataUsageDateSelection.DateRangeToString(startDate, endDate), 10, 10, 10, 10, false, 10, 12, TsLabel.enmGravity.Center, false, true);
            TsLabel allowance = new TsLabel("allowanceLabel", "Allowance" + Environment.NewLine + NetworkInterface.RoundObjectSize(dataAllowance.ToString()), 0, 0, 0, 0, false, 10, 12, TsLabel.enmGravity.Center, false, true);
            TsLabel mobile = new TsLabel("mobileDataUsedLabel", "Mobile" + Environment.NewLine + totalMobile.TotalUsageToString(), 0, 0, 0, 0, false, 10, 12, TsLabel.enmGravity.Center, false, true);
            TsLabel wifiDataUsed = new TsLabel("wifiDataUsedLabel", "Wi-Fi" + Environment.NewLine + totalWiFi.TotalUsageToString(), 0, 0, 0, 0, false, 10, 12, TsLabel.enmGravity.Center, false, true);

            TsPanel mbrScrollPanel = new TsPanel("panel", 10, 75, 220, 220, 200, TsPanel.enmScrollOptions.Scrollable, TsPanel.enmBackoutOptions.EnableBackout, parentForm);

            TsDrawingEnums.enmButtonColor leftButtonColor = TsDrawingEnums.enmButtonColor.Gray;
            // The left halves of all split buttons turn red once mobile usage reaches 90% of the
            // allowance; an allowance of zero or less never triggers this.
            if (PercentageDataUsed(totalMobile.TotalUsage, dataAllowance) >= 90)
            {
                leftButtonColor = TsDrawingEnums.enmButtonColor.Red;
            }

            TsButton backButton = new TsButton("backButton", 10, 10, 10, 10, TsDrawingEnums.enmButtonColor.Gray, "Back", TsDrawingEnums.enmSymbol.None, true);
            backButton.Click.AddEventHandler(new BackButton_Click(), this);

            // Only one list is built: if there is any mobile usage, the panel shows mobile figures
            // only, and apps with only Wi-Fi usage are left out. The Wi-Fi list is used only when
            // mobile usage totals zero.
            if (totalMobile.TotalUsage > 0)
            {
                // OrderByDescending is a stable sort, so apps with equal usage keep the order
                // UsageForDate returned.
                foreach (AppInfo appInfo in usageData.OrderByDescending(i => i.TotalMobileUsage))
                {
                    if (appInfo.TotalMobileUsage > 0)
                    {
                        // The AppInfo is passed as the button's tag, which the click handler reads
                        // back with GetTag.
                        TsSplitButton splitButton = new TsSplitButton("button", appInfo.Name, appInfo.TotalMobileUsageToString(), TsDrawingEnums.enmButtonColor.Blue, leftButtonColor, appInfo);
                        splitButton.LeftButtonClick.AddEventHandler(new SplitButton_Click(), this);
                        splitButton.RightButtonClick.AddEventHandler(new SplitButton_Click(), this);
                        mbrScrollPanel.AddObject(splitButton);
                    }
                }
            }
            else if (totalWiFi.TotalUsage > 0)
            {
                foreach (AppInfo appInfo in usageData.OrderByDescending(i => i.TotalWiFiUsage))
                {
                    if (appInfo.TotalWiFiUsage > 0)
                    {
                        TsSplitButton splitButton = new TsSplitButton("button", appInfo.Name, appInfo.TotalWiFiUsageToString(), TsDrawingEnums.enmButtonColor.Blue, leftButtonColor, appInfo);

                        splitButton.LeftButtonClick.AddEventHandler(new SplitButton_Click(), this);
                        splitButton.RightButtonClick.AddEventHandler(new SplitButton_Click(), this);
                        mbrScrollPanel.AddObject(splitButton);
                    }
                }
            }

            this.AddObject(headerLabel);
            this.AddObject(dateRange);
            this.AddObject(allowance);
            this.AddObject(mobile);
            this.AddObject(wifiDataUsed);
            this.AddObject(mbrScrollPanel);
            this.AddObject(backButton);
        }

        /// <summary>
        /// Uses integer division, so the result is truncated: 950 of 1000 bytes gives 95, and 899
        /// of 1000 gives 89, which stays below the 90 threshold.
        /// </summary>
        private int PercentageDataUsed(long bytesBytes, long allowance)
        {
            if (allowance <= 0)
            {
                return 0;
            }
            return int.Parse((bytesBytes * 100 / allowance).ToString());
        }

        private class SplitButton_Click : EventHandler
        {
            public override void EventFired(ref Object Param1, ref Object Param2, ref Object Param3)
            {
                frmDataUsage thisForm = (frmDataUsage)ParentObject;
                // Param1 is expected to be the split button, since both halves share this handler.
                TsSplitButton splitButton = (TsSplitButton)Param1;
                AppInfo appInfo = (AppInfo)splitButton.GetTag();
                string str = null;

                str = splitButton.GetLeftButton().getLegend(false) + Environment.NewLine + Environment.NewLine;

                // Apps in the mobile list always have mobile usage above zero, so they show mobile
                // figures; any app with none falls through to the Wi-Fi figures.
                if (appInfo.TotalMobileUsage > 0)
                {
                    str = str + "ID: " + appInfo.ProcessId.ToString() + Environment.NewLine + "Received: " + appInfo.MobileBytesReceivedToString() + Environment.NewLine + "Sent: " + appInfo.MobileBytesTransmittedToString() + Environment.NewLine + "Total: " + appInfo.TotalMobileUsageToString();
                }
                else
                {
                    str = str + "ID: " + appInfo.ProcessId.ToString() + Environment.NewLine + "Received: " + appInfo.WiFiBytesReceivedToString() + Environment.NewLine + "Sent: " + appInfo.WiFiBytesTransmittedToString() + Environment.NewLine + "Total: " + appInfo.TotalWiFiUsageToString();
                }

                TsMessageDialog.DisplayInfo(thisForm, str, true);
            }
        }

        private class BackButton_Click : EventHandler
        {
            public override void EventFired(ref Object Param1, ref Object Param2, ref Object Param3)
            {
                ((frmDataUsage)ParentObject).Close();
            }
        }
    }
}
