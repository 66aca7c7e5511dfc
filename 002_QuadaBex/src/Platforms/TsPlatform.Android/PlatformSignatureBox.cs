namespace TsPlatform
{
    /* On Android the signature is drawn by the SignaturePadView of Act_SignatureLandscape (through brgSignatureBox),
       so the platform box only holds the size, the small print flag and the signature string */
    public class PlatformSignatureBox
    {
        private int mbrWidth;
        private int mbrHeight;
        private string mbrSignatureString;
        private bool mbrHasSmallPrint;

        public PlatformSignatureBox(int Width, int Height, string CurrentSignatureString, bool hasSmallPrint)
        {
            mbrWidth = Width;
            mbrHeight = Height;
            mbrSignatureString = CurrentSignatureString;
            mbrHasSmallPrint = hasSmallPrint;
        }

        public void Show()
        {
        }

        public void Hide()
        {
        }

        public void Remove()
        {
        }

        public bool hasSmallPrint()
        {
            return mbrHasSmallPrint;
        }

        public string SignatureString()
        {
            return mbrSignatureString;
        }

        public void SetSignatureString(string Signature)
        {
            mbrSignatureString = Signature;
        }

        public void ClearSignature()
        {
            mbrSignatureString = "";
        }

        public int GetWidth()
        {
            return mbrWidth;
        }

        public int GetHeight()
        {
            return mbrHeight;
        }
    }
}
