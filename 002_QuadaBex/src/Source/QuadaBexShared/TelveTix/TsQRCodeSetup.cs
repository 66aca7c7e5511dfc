using System;
using System.Linq;
using TelveTix;
using TsPlatform;

namespace TelveTix
{
/// <summary>
/// Sets up the application from a setup QR code
/// </summary>
public class TsQRCodeSetup
{
    
    public static bool isQrPin { get; private set; }
    public static bool showQRQuickSetUP
    {
        get {
            // Quick setup is offered only while no company is stored. A value of only spaces
            // counts as none.
            return TsPersistentSettings.Company.Value.Trim() == "";
        }
    }


    /// <summary>
    /// Sets up fields with the content of a setup QR Code if a valid one is detected
    /// </summary>
    /// <returns>Whether or not a valid QR Code was detected</returns>
    public static bool processSetupQRCode(TsForm theParent)
    {
        PlatformQRCodeCapture QRCodeRead = new PlatformQRCodeCapture();

        QRCodeRead.captureQRCode();

        QRCodeRead.awaitCaptureResult();

        string qrContents = QRCodeRead.Result;
        // Expected layout: "TC|user|password|company|job filter". The password field may instead
        // be "PIN:value", in which case field 1 is the company.
        string[] items = qrContents.Split('|');

		//Validate QR code
		if (!qrContents.StartsWith("TC|") || items.Length < 3)
		{
            
			// An empty capture result is reported differently from an unrecognised code. Nothing
			// is stored in either case.
			TsMessageDialog.DisplayOk(theParent, qrContents == "" ? "No QR code detected" : "QR code not recognised", "Message",true);
			return false;
		}
        bool isPin = items[2].Contains("PIN:");
        isQrPin = isPin;

        if (items.Length > 3)
        {
            // The company check runs before Company is overwritten, because it compares against
            // the stored value.
            checkForCompanyNameChange(items[3]);
            TsPersistentSettings.Company.Value = items[3].Trim().ToUpper();
            TsPersistentSettings.Username.Value = items[1].Trim();
            TsPersistentSettings.LogonPassword.Value = items[2].Trim();
        }
        // When both blocks run, this one runs last, so a PIN code's company comes from field 1.
        if (isPin)
        {
            checkForCompanyNameChange(items[1]);
            string val=items[2].Replace("PIN:", "");
            TsPersistentSettings.PinLoginValue.Value =val;
            TsPersistentSettings.Company.Value = items[1].Trim().ToUpper();
        }

        // A fifth field also switches on simple and automatic logon.
        if (items.Length > 4)
        {
            TsPersistentSettings.JobNumberFilter.Value = items[4].Trim();
            TsPersistentSettings.SimpleLogon.Value = "Yes";
            TsPersistentSettings.AutoLogon.Value = "Yes";
        }

        return true;

    }

    /// <summary>
    /// Checks to see if the company name is the same, if not remove all stored defect categories
    /// </summary>
    private static void checkForCompanyNameChange(string newCompanyName)
    {
        // On a company change, stored defect categories are deleted and both NP settings are
        // cleared. Case and surrounding spaces of the new name are ignored.
        if (newCompanyName.ToUpper().Trim() != TsPersistentSettings.Company.Value.ToUpper())
        {
            PlatformDirectory defDir = new PlatformDirectory("\\Storage Card\\Defect Categories\\");
            if (defDir.Exists())
                defDir.DeleteNonEmptyDir();

            //Reset the NP server to allow for NP companies to switch completely
            TsPersistentSettings.NPServer.Value = "";
            TsPersistentSettings.NewPlatformFeatureString.Value = "";
        }
    
    }
}
}
