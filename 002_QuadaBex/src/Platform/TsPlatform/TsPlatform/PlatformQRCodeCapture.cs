/*
 * Runs a ZXing camera scan on the current activity and exposes its text through Result, with a
 * blocking wait for callers that need it synchronously. Result stays null until the scan ends, and
 * a cancelled, empty or failed scan sets it to an empty string.
 */
using System;
using com.QuadaBex.Activities;
using TelveTix;
using ZXing;
using ZXing.Mobile;


namespace TsPlatform
{
    public class PlatformQRCodeCapture
    {
        public bool InProgress { get; private set; }
        public string Result { get; private set; }

        public PlatformQRCodeCapture()
        {
        }

        /// <summary>
        /// Polls every 10 ms until Result is non-null. Result is never reset, so on a reused
        /// instance this returns at once.
        /// </summary>
        public void awaitCaptureResult()
        {
            System.Threading.Thread.Sleep(10);
            while (this.Result == null)
            {
                System.Threading.Thread.Sleep(10);
            }
        }

        public async void captureQRCode()
        {
            InProgress = true;
            try
            {
                var scanner = new MobileBarcodeScanner(TsActivity.CurrentActivity);
                Result result = await scanner.Scan();

                if (result == null)
                {
                    Result = "";
                }
                else
                {
                    Result = result.Text ?? "";
                }
            }
            catch (Exception e)
            {
                Result = "";
                TsCommunications.QueueDiagnosticEmail(new PlatformException(e, ""));
            }

            InProgress = false;
        }
    }
}
