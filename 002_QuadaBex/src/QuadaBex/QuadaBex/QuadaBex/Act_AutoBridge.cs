/*
 * Sets the content layout for the current core form. The layout is named after the form's type,
 * with fixed names for a wait form and a message form, and the Intent's resourceName extra can
 * override it.
 */
using System;
using System.Text;

using Android.App;
using Android.OS;
using Android.Widget;

using TelveTix;
using TsPlatform;

namespace com.QuadaBex.Activities
{
    [Activity]
    public class Act_AutoBridge : TsActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Without a binder no layout is set.
            if (mbrServiceBinder == null)
            {
                TelveTix.TsLogger.LogGeneralLog("Binder was null in auto bridge");
                return;
            }

            //Base class must override layout
            string formName = "Act_" + GetCurrentCoreForm().GetType().Name.TrimStart("frm".ToCharArray());

            // Above, TrimStart strips any leading run of f, r and m characters, so frmMainMenu
            // becomes Act_MainMenu; a form named Please Wait overrides that choice.
            if(GetCurrentCoreForm().Name == "Please Wait")
            {
                formName = "Act_TsPleaseWaitForm";
            }

            if(formName == "Act_MessageForm")
            {
                formName = "Act_MessageDialog";
            }

            string letAppChooseResource = Intent.Extras != null ? Intent.Extras.GetString("resourceName") : null;

            SetContentView(layoutIdFromName(letAppChooseResource ?? formName));

            //Clear all offsets on main menu
            if (GetCurrentCoreForm().GetType().Name == "frmMainMenu")
            {
                Act_CheckListBAK.RestScrollOffset();
                Act_FuelEntry.RestScrollOffset();
            }
        }
    }
}
