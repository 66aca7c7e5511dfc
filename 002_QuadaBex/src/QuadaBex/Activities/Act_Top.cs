/*
 * Top screen. When launched from a "New Message" notification, it first opens the new-messages
 * form. On API 21 or later, it starts the overlay service if that service is not running and
 * PlatformDeviceDetails reports the companion is installed. Bridging points the logo picture box
 * at the current logo under the style folder, then auto-bridges every control.
 */
using Android.App;
using com.QuadaBex.BridgeControls;
using com.QuadaBex.Utils;
using System;
using NorreLio;
using TelveTix;
using TsPlatform;

namespace com.QuadaBex.Activities
{
    [Activity]
    public class Act_Top : TsActivity
    {
        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            bool newMessage = false;

            // Extras is null when the activity was started without extras. The empty catch treats
            // that, or any other failure, as no new message.
            try
            {
                newMessage = Intent.Extras.GetString("Notification") == "New Message";
            }
            catch (Exception)
            {
            }

            if (newMessage)
            {
                new frmNewMessages(TsForm.CurrentForm).Show();
            }

            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Top);

            try
            {
                if (PlatformDeviceDetails.getSDKVersion() >= 21)
                {
                    if (!LockdownOverlayService.Running)
                    {
                        if(PlatformDeviceDetails.LockdownIsInstalled())
                            Android.App.Application.Context.ApplicationContext.StartService(new Android.Content.Intent(Android.App.Application.Context, typeof(LockdownOverlayService)));
                    }

                }
            }
            catch (Exception ex)
            {
                // A failure while starting the service is queued as a diagnostic email, and the
                // screen still opens.
                TsCommunications.QueueDiagnosticEmail(ex, "");
            }
        }

        protected override void BridgeCoreAndNativeControls(PlatformCollection coreControls)
        {
            try
            {
                foreach (TsObject tsObject in coreControls)
                {
                    //Set the logo picture box to the current logo image name.
                    if (tsObject is TsPictureBox)
                    {
                        if (tsObject.Name == "mbrZenvitecLogo")
                        {
                            ((TsPictureBox)tsObject).ImageName = @"\style\" + TsCommunications.Logo;
                        }
                    }
                }
            }
            catch { }

            autoBridge(coreControls, false);
        }
    }
}
