// Stands in for android.accounts: accounts kept by the stand-in device's account manager, and the authenticator base class.
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;

namespace Android.Accounts
{
    public class Account : Java.Lang.Object
    {
        public Account(string name, string type) { Name = name; Type = type; }
        public string Name { get; }
        public string Type { get; }
        public override bool Equals(object obj) => obj is Account a && a.Name == Name && a.Type == Type;
        public override int GetHashCode() => (Name + "/" + Type).GetHashCode();
    }

    public class AccountAuthenticatorResponse : Java.Lang.Object { }

    public class AccountManager : Java.Lang.Object
    {
        public const string KeyAccountName = "authAccount", KeyAccountType = "accountType";
        static readonly AccountManager instance = new AccountManager();
        readonly List<Account> accounts = new List<Account>();
        public static AccountManager Get(Context context) => instance;
        public bool AddAccountExplicitly(Account account, string password, Bundle userdata)
        {
            lock (accounts) { if (accounts.Contains(account)) return false; accounts.Add(account); return true; }
        }
        public Account[] GetAccountsByType(string type) { lock (accounts) return accounts.Where(a => a.Type == type).ToArray(); }
    }

    public abstract class AbstractAccountAuthenticator : Java.Lang.Object
    {
        readonly Binder binder = new Binder();
        protected AbstractAccountAuthenticator(Context context) { }
        public IBinder IBinder => binder;
        public abstract Bundle AddAccount(AccountAuthenticatorResponse response, string accountType, string authTokenType, string[] requiredFeatures, Bundle options);
        public abstract Bundle ConfirmCredentials(AccountAuthenticatorResponse response, Account account, Bundle options);
        public abstract Bundle EditProperties(AccountAuthenticatorResponse response, string accountType);
        public abstract Bundle GetAuthToken(AccountAuthenticatorResponse response, Account account, string authTokenType, Bundle options);
        public abstract string GetAuthTokenLabel(string authTokenType);
        public abstract Bundle HasFeatures(AccountAuthenticatorResponse response, Account account, string[] features);
        public abstract Bundle UpdateCredentials(AccountAuthenticatorResponse response, Account account, string authTokenType, Bundle options);
    }
}
