using TsPlatform;

namespace TelveTix
{
    /// <summary>
    /// Core signature Box is really all a wrapper around the underlying
    /// platform API to provide as little difference as possible between Windows
    /// and Android... but handling picture drawing is different on the two platforms
    /// so it has to be done within the Android frmSignatureBox form
    /// </summary>
    public class TsSignatureBox
    {
        #region Local data
        /// <summary>
        /// Every member forwards to this platform object. Only ClearSignature adds behaviour by
        /// firing an event.
        /// </summary>
        private PlatformSignatureBox mbrPlatformSignatureBox;
        #endregion

        #region Events
        /// <summary>
        /// These events take zero parameters. This class fires OnSignatureCleared and never fires
        /// OnSignatureBoxClose itself.
        /// </summary>
        public TsEvent OnSignatureCleared = new TsEvent(0);
        public TsEvent OnSignatureBoxClose = new TsEvent(0);
        #endregion

        #region Constructors
        public TsSignatureBox(int Width, int Height, string CurrentSignatureString, bool hasSmallPrint)
        {
            mbrPlatformSignatureBox = new PlatformSignatureBox(Width, Height, CurrentSignatureString, hasSmallPrint);
        }
        #endregion
        
        #region Public members

        public void Hide()
        {
            mbrPlatformSignatureBox.Hide();
        }

        public void Show()
        {
            mbrPlatformSignatureBox.Show();
        }

        public void Remove()
        {
            mbrPlatformSignatureBox.Remove();
        }

        public bool hasSmallPrint()
        {
            return mbrPlatformSignatureBox.hasSmallPrint();
        }

        public string SignatureString()
        {
            return mbrPlatformSignatureBox.SignatureString();
        }

        public void ClearSignature()
        {
            mbrPlatformSignatureBox.ClearSignature();
            // The event fires after the platform box is cleared. SetCurrentSignature does not fire
            // it, even when given an empty signature.
            OnSignatureCleared.Fire();
        }

        public void SetCurrentSignature(string signature)
        {
            mbrPlatformSignatureBox.SetSignatureString(signature);
        }

       public int GetWidth()
        {
			return mbrPlatformSignatureBox.GetWidth();
        }

		public int GetHeight()
		{
			return mbrPlatformSignatureBox.GetHeight();
		}
		#endregion
    }
}
