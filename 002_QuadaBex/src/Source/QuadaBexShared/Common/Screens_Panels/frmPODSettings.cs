/*
 * Builds the "POD Settings" panel form, with backout enabled, holding an entry button for the
 * persisted signature orientation and a label showing the scanner version.
 */
using TelveTix;
using TsPlatform;
using static TsPlatform.TsEvent;

namespace TelveTix
{
public class frmPODSettings: TsPanelForm
{

    public frmPODSettings(TsForm ParentTsForm) : base(ParentTsForm, "POD Settings", TsPanel.enmBackoutOptions.EnableBackout, true)
    {
        Panel.AddObject(new TsEntryButton("mbrOrientation", TsPersistentSettings.SignatureOrientation));
        Panel.AddObject(new TsNameValueLabel("mbrScannerVersion", "Scanner Version", PlatformApplication.ScannerVersionToUse.ToString()));
    }

}
}
