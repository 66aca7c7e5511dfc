/*
 * Links a SignaturePadView and a TsSignatureBox model in both directions. When the user lifts a
 * finger, the pad raises OnFingerUp with a base64 string, which is stored through
 * SetCurrentSignature. When the model is cleared, the pad is reset on the UI thread, and when the
 * model is closed, the pad is closed.
 */
using Android.Graphics;
using Android.Views;
using TelveTix;
using TsPlatform;
using static TelveTix.TsSignatureBox;
using com.QuadaBex.Activities;

namespace com.QuadaBex.BridgeControls
{
    public class brgSignatureBox
    {
        private SignaturePadView mbrSignaturePad;
        private TsSignatureBox mbrSignatureBox;

        public brgSignatureBox(SignaturePadView signaturePad, ref TsSignatureBox signatureBox, Display display)
        {
            mbrSignaturePad = signaturePad;
            mbrSignatureBox = signatureBox;

            // The pad receives a direct reference to the model before any of the event handlers
            // are attached.
            mbrSignaturePad.SetSignatureBox(signatureBox);

            mbrSignaturePad.OnFingerUp.AddEventHandler(new SignaturePad_OnFingerUp(ref mbrSignatureBox), this);
            mbrSignatureBox.OnSignatureCleared.AddEventHandler(new SignatureBox_OnCleared(mbrSignaturePad), this);
            mbrSignatureBox.OnSignatureBoxClose.AddEventHandler(new mbrCloseSignature_Event(mbrSignaturePad), this);
        }

        private class SignaturePad_OnFingerUp : TsEvent.EventHandler
        {
            private TsSignatureBox mbrSignatureBox;

            public SignaturePad_OnFingerUp(ref TsSignatureBox signatureBox)
            {
                mbrSignatureBox = signatureBox;
            }

            public override void EventFired(ref object Param1)
            {
                // Convert.ToString turns a null argument into an empty string, which is then
                // stored as the current signature.
                string b64 = System.Convert.ToString(Param1);
                mbrSignatureBox.SetCurrentSignature(b64);
            }
        }

        private class SignatureBox_OnCleared : TsEvent.EventHandler
        {
            SignaturePadView mbrSignaturePad;

            public SignatureBox_OnCleared(SignaturePadView signaturePad)
            {
                mbrSignaturePad = signaturePad;
            }

            public override void EventFired()
            {
                TsActivity.CurrentActivity.RunOnUiThread(() =>
                {
                    mbrSignaturePad.Reset();
                });
            }
        }

        private class mbrCloseSignature_Event : TsEvent.EventHandler
        {
            SignaturePadView mbrSigPad;

            public mbrCloseSignature_Event(SignaturePadView signaturePad)
            {
                mbrSigPad = signaturePad;
            }

            /// <summary>
            /// close is called directly on whatever thread raised the event, unlike Reset, which is
            /// posted to the UI thread.
            /// </summary>
            public override void EventFired()
            {
                mbrSigPad.close();
            }
        }
    }
}
