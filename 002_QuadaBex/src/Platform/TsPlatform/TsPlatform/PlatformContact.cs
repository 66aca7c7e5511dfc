/*
 * Holds one contact's name, phone numbers, email and group string, and remembers a previous name
 * through SetName.
 */
namespace TsPlatform
{
	public class PlatformContact
	{
		private string mbrContactType;
		private string mbrOriginalName = "";
		private string mbrName = "";
		private string mbrLandline = "";
		private string mbrMobile = "";
		private string mbrEmail = "";

		public PlatformContact(string name, string landline, string mobile, string email, string contactType)
		{
			mbrName = name;
			mbrLandline = landline;
			mbrMobile = mobile;
			mbrEmail = email;
			mbrContactType = contactType;
		}

		public PlatformContact() { }

		public string OriginalName()
		{
			return mbrOriginalName;
		}

		/// <summary>
		/// When OriginalName is empty, the new name is stored there; later calls store the name
		/// being replaced. Example: constructed with "A", SetName("B") gives original "B", then
		/// SetName("C") gives original "B" and name "C".
		/// </summary>
		public void SetName(string Name)
		{
			if (string.IsNullOrEmpty(mbrOriginalName))
				mbrOriginalName = Name;
			else
				mbrOriginalName = mbrName;
			mbrName = Name;
		}

		public void SetLandline(string Landline)
		{
			mbrLandline = Landline;
		}

		public void SetMobile(string Mobile)
		{
			mbrMobile = Mobile;
		}

		public void SetEmail(string Email)
		{
			mbrEmail = Email;
		}

		public string getName()
		{
			return mbrName;
		}

		public string Landline()
		{
			return mbrLandline;
		}

		public string Mobile()
		{
			return mbrMobile;
		}

		public string Email()
		{
			return mbrEmail;
		}

		public void setGroup(string type)
		{
			mbrContactType = type;
		}

		public string getGroup()
		{
			return mbrContactType;
		}

		/// <summary>
		/// The Google and SIM checks always return false; the server and user-entered checks
		/// compare the stored group string with PlatformContactList constants.
		/// </summary>
		public bool isGoogleContact()
		{
			return false;
		}

		public bool isSimContact()
		{
			return false;
		}

		public bool isServerContact()
		{
			return mbrContactType == PlatformContactList.SERVER_CONTACTS_GROUP_NAMESPACE;
		}

		public bool isUserEnteredContact()
		{
			return mbrContactType == PlatformContactList.USER_ENTERED_CONTACTS_GROUP_NAMESPACE;
		}
	}
}
