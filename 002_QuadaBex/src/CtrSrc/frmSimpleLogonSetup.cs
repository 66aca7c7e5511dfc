/*
 * Shows a back-out-enabled panel holding a single entry button bound to the persistent SimpleLogon
 * setting.
 */
namespace TelveTix;

using TsPlatform;

public class frmSimpleLogonSetup : TsPanelForm
{
    private readonly TsEntryButton SoundEntryButton = new TsEntryButton("TsEntryButton", 0, 0, 220, 60, TsPersistentSettings.SimpleLogon, false, true);

    public frmSimpleLogonSetup(TsForm ParentForm)
        : base(ParentForm, "Simple Logon", TsPanel.enmBackoutOptions.EnableBackout)
    {
        this.Panel.AddObject(this.SoundEntryButton);
    }
}
