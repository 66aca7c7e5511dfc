using System;
using System.Collections.Generic;
using System.Linq;
using Android.Accounts;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Provider;
using com.QuadaBex;
using Kinds = Android.Provider.ContactsContract.CommonDataKinds;

namespace TsPlatform
{
    /* The app's contacts are raw contacts of its own account (see AccountAuthenticator),
       each one a member of the contact group named by its namespace */
    public class PlatformContactList
    {
        public const string USER_ENTERED_CONTACTS_GROUP_NAMESPACE = "QuadaBex User Contacts";
        public const string SERVER_CONTACTS_GROUP_NAMESPACE = "QuadaBex Server Contacts";

        private const int NAME = 0, LANDLINE = 1, MOBILE = 2, EMAIL = 3, GROUP = 4;
        private static PlatformContact[] mbrCachedContacts = new PlatformContact[0];
        private ContentResolver mbrResolver = Application.Context.ContentResolver;

        private static string AccountName { get { return Application.Context.GetString(Resource.String.app_name); } }
        private static string AccountType { get { return Application.Context.GetString(Resource.String.account_type); } }

        public static void initContacts()
        {
            try
            {
                AccountManager accountManager = AccountManager.Get(Application.Context);
                if (accountManager.GetAccountsByType(AccountType).Length == 0)
                    accountManager.AddAccountExplicitly(new Account(AccountName, AccountType), null, null);
            }
            catch (Exception ex)
            {
                TelveTix.TsLogger.LogGeneralLog("PlatformContactList: initContacts failed: " + ex.Message);
            }
            cahceContacts();
        }

        public static void cahceContacts()
        {
            try
            {
                mbrCachedContacts = new PlatformContactList().GetContacts();
            }
            catch (Exception ex)
            {
                TelveTix.TsLogger.LogGeneralLog("PlatformContactList: cannot read contacts: " + ex.Message);
            }
        }

        public static string lookupContactName(string number)
        {
            string digits = LastDigits(number);
            PlatformContact contact = mbrCachedContacts.FirstOrDefault(c => digits != "" && (LastDigits(c.Landline()) == digits || LastDigits(c.Mobile()) == digits));
            return contact == null ? "Unknown" : contact.getName();
        }

        public PlatformContact[] GetContacts()
        {
            return ReadContacts().Values.Select(c => new PlatformContact(c[NAME], c[LANDLINE], c[MOBILE], c[EMAIL], c[GROUP])).OrderBy(c => c.getName()).ToArray();
        }

        public PlatformContact[] SearchContacts(string name)
        {
            return GetContacts().Where(c => string.Equals(c.getName(), name, StringComparison.OrdinalIgnoreCase)).ToArray();
        }

        public bool Exists(PlatformContact contact)
        {
            return ReadContacts().Values.Any(c => c[NAME] == contact.getName() && c[GROUP] == contact.getGroup());
        }

        public bool AddNewContact(PlatformContact contact)
        {
            try
            {
                ContentValues values = new ContentValues();
                values.Put(ContactsContract.RawContacts.InterfaceConsts.AccountType, AccountType);
                values.Put(ContactsContract.RawContacts.InterfaceConsts.AccountName, AccountName);
                long id = ContentUris.ParseId(mbrResolver.Insert(ContactsContract.RawContacts.ContentUri, values));
                InsertData(id, Kinds.StructuredName.ContentItemType, contact.getName(), 0);
                InsertData(id, Kinds.Phone.ContentItemType, contact.Landline(), (int)PhoneDataKind.Home);
                InsertData(id, Kinds.Phone.ContentItemType, contact.Mobile(), (int)PhoneDataKind.Mobile);
                InsertData(id, Kinds.Email.ContentItemType, contact.Email(), 0);
                if (!string.IsNullOrEmpty(contact.getGroup()))
                    InsertData(id, Kinds.GroupMembership.ContentItemType, GroupId(contact.getGroup()).ToString(), 0);
                return true;
            }
            catch (Exception ex)
            {
                TelveTix.TsLogger.LogGeneralLog("PlatformContactList: AddNewContact failed: " + ex.Message);
                return false;
            }
        }

        public bool SaveContact(PlatformContact contact)
        {
            return AddNewContact(contact);
        }

        public void DeleteContact(PlatformContact contact)
        {
            DeleteWhere(c => c[NAME] == contact.getName());
        }

        public void DeleteServerContacts()
        {
            DeleteWhere(c => c[GROUP] == SERVER_CONTACTS_GROUP_NAMESPACE);
        }

        private void DeleteWhere(Func<string[], bool> match)
        {
            /* As the account's sync adapter, so the raw contact and its data go at once */
            Android.Net.Uri uri = ContactsContract.RawContacts.ContentUri.BuildUpon().AppendQueryParameter(ContactsContract.CallerIsSyncadapter, "true").Build();
            foreach (KeyValuePair<long, string[]> contact in ReadContacts().Where(c => match(c.Value)))
                mbrResolver.Delete(uri, ContactsContract.RawContacts.InterfaceConsts.Id + " = ?", new string[] { contact.Key.ToString() });
        }

        /* raw contact id -> name, landline, mobile, email, group */
        private Dictionary<long, string[]> ReadContacts()
        {
            Dictionary<long, string[]> contacts = new Dictionary<long, string[]>();
            ICursor cursor = mbrResolver.Query(ContactsContract.RawContacts.ContentUri, new string[] { ContactsContract.RawContacts.InterfaceConsts.Id },
                ContactsContract.RawContacts.InterfaceConsts.AccountType + " = ?", new string[] { AccountType }, null);
            while (cursor.MoveToNext())
                contacts[cursor.GetLong(0)] = new string[] { "", "", "", "", "" };
            cursor.Close();

            Dictionary<long, string> groups = ReadGroups();
            cursor = mbrResolver.Query(ContactsContract.Data.ContentUri, new string[] { ContactsContract.Data.InterfaceConsts.RawContactId,
                ContactsContract.Data.InterfaceConsts.Mimetype, ContactsContract.Data.InterfaceConsts.Data1, ContactsContract.Data.InterfaceConsts.Data2 }, null, null, null);
            while (cursor.MoveToNext())
            {
                string[] contact;
                if (!contacts.TryGetValue(cursor.GetLong(0), out contact))
                    continue;
                string mimetype = cursor.GetString(1);
                string value = cursor.GetString(2) ?? "";
                if (mimetype == Kinds.StructuredName.ContentItemType)
                    contact[NAME] = value;
                else if (mimetype == Kinds.Phone.ContentItemType)
                    contact[cursor.GetInt(3) == (int)PhoneDataKind.Mobile ? MOBILE : LANDLINE] = value;
                else if (mimetype == Kinds.Email.ContentItemType)
                    contact[EMAIL] = value;
                else if (mimetype == Kinds.GroupMembership.ContentItemType && groups.ContainsKey(long.Parse(value)))
                    contact[GROUP] = groups[long.Parse(value)];
            }
            cursor.Close();
            return contacts;
        }

        private Dictionary<long, string> ReadGroups()
        {
            Dictionary<long, string> groups = new Dictionary<long, string>();
            ICursor cursor = mbrResolver.Query(ContactsContract.Groups.ContentUri, new string[] { ContactsContract.Groups.InterfaceConsts.Id, ContactsContract.Groups.InterfaceConsts.Title },
                ContactsContract.Groups.InterfaceConsts.AccountType + " = ?", new string[] { AccountType }, null);
            while (cursor.MoveToNext())
                groups[cursor.GetLong(0)] = cursor.GetString(1);
            cursor.Close();
            return groups;
        }

        private long GroupId(string title)
        {
            foreach (KeyValuePair<long, string> group in ReadGroups())
                if (group.Value == title)
                    return group.Key;
            ContentValues values = new ContentValues();
            values.Put(ContactsContract.Groups.InterfaceConsts.Title, title);
            values.Put(ContactsContract.Groups.InterfaceConsts.AccountType, AccountType);
            values.Put(ContactsContract.Groups.InterfaceConsts.AccountName, AccountName);
            return ContentUris.ParseId(mbrResolver.Insert(ContactsContract.Groups.ContentUri, values));
        }

        private void InsertData(long rawContactId, string mimetype, string value, int type)
        {
            if (string.IsNullOrEmpty(value))
                return;
            ContentValues values = new ContentValues();
            values.Put(ContactsContract.Data.InterfaceConsts.RawContactId, rawContactId);
            values.Put(ContactsContract.Data.InterfaceConsts.Mimetype, mimetype);
            values.Put(ContactsContract.Data.InterfaceConsts.Data1, value);
            if (type != 0)
                values.Put(ContactsContract.Data.InterfaceConsts.Data2, type);
            mbrResolver.Insert(ContactsContract.Data.ContentUri, values);
        }

        /* Compare numbers on their last 9 digits, so +44 7700 900123 matches 07700900123 */
        private static string LastDigits(string number)
        {
            string digits = new string((number ?? "").Where(char.IsDigit).ToArray());
            return digits.Length > 9 ? digits.Substring(digits.Length - 9) : digits;
        }
    }
}
