/*
 * Registers two Android bound services: an account authenticator and a contacts sync adapter. Each
 * service creates its binder-backing object lazily and keeps it in a static field, so every
 * service instance in the process hands out the same object. The authenticator returns its binder
 * only for the authenticator bind action. Its AddAccount registers one account, named from the
 * app-name resource and typed from the account-type resource. Every other authenticator operation
 * returns null. The sync adapter returns its binder for any intent and forwards each sync request
 * to performSync, catching any exception it throws.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using System;

namespace com.QuadaBex.Account
{
    [Android.App.Service]
    [Android.App.IntentFilter(new String[] { "android.accounts.AccountAuthenticator" })]
    [Android.App.MetaData("android.accounts.AccountAuthenticator", Resource = "@xml/authenticator")]
    class AuthenticatationService : Android.App.Service
    {
        // Static and created on the first matching bind, so later service instances reuse the
        // authenticator built with the first instance as its context.
        private static AccountAuthenticator accountAuthenticator = null;

        public AuthenticatationService()
        {
        }

        public override IBinder OnBind(Intent intent)
        {
            IBinder ret = null;
            // Any other action leaves ret null, so the binder is handed out only for this action.
            if (intent.Action == "android.accounts.AccountAuthenticator")
            {
                ret = getAuthenticator().IBinder;
            }
            return ret;
        }

        private AccountAuthenticator getAuthenticator()
        {
            // Only the first call constructs the authenticator; later calls return it regardless
            // of which service instance asks.
            if (accountAuthenticator == null)
            {
                accountAuthenticator = new AccountAuthenticator(this);
            }
            return accountAuthenticator;
        }
    }

    class AccountAuthenticator : Android.Accounts.AbstractAccountAuthenticator
    {
        public AccountAuthenticator(Context context) : base(context)
        {
        }

        public override Bundle AddAccount(Android.Accounts.AccountAuthenticatorResponse response, String accountType, string authTokenType, string[] requiredFeatures, Bundle options)
        {
            // The account name is the app-name string, and the accountType argument is
            // overwritten, so the type the caller passed has no effect.
            String accountName = Application.Context.GetString(Resource.String.app_name);
            accountType = Application.Context.GetString(Resource.String.account_type);

            Android.Accounts.AccountManager accountManager = Android.Accounts.AccountManager.Get(Application.Context);
            Android.Accounts.Account account = new Android.Accounts.Account(accountName, accountType);
            // Adds the account directly with a null password and a null user-data bundle.
            accountManager.AddAccountExplicitly(account, null, null);

            // The returned bundle carries the name and type under the AccountManager keys, which
            // is how the caller learns which account was added.
            Bundle result = new Bundle();
            result.PutString(Android.Accounts.AccountManager.KeyAccountName, accountName);
            result.PutString(Android.Accounts.AccountManager.KeyAccountType, accountType);
            return result;
        }

        public override Bundle ConfirmCredentials(Android.Accounts.AccountAuthenticatorResponse response, Android.Accounts.Account account, Bundle options)
        {
            // This override and the ones below ignore their arguments and return null.
            return null;
        }

        public override Bundle EditProperties(Android.Accounts.AccountAuthenticatorResponse response, String accountType)
        {
            return null;
        }

        public override Bundle GetAuthToken(Android.Accounts.AccountAuthenticatorResponse response, Android.Accounts.Account account, String authTokenType, Bundle options)
        {
            return null;
        }

        public override String GetAuthTokenLabel(String authTokenType)
        {
            return null;
        }

        public override Bundle HasFeatures(Android.Accounts.AccountAuthenticatorResponse response, Android.Accounts.Account account, String[] features)
        {
            return null;
        }

        public override Bundle UpdateCredentials(Android.Accounts.AccountAuthenticatorResponse response, Android.Accounts.Account account, String authTokenType, Bundle options)
        {
            return null;
        }
    }

    [Service]
    [Android.App.IntentFilter(new String[] { "android.content.SyncAdapter" })]
    [Android.App.MetaData("android.content.SyncAdapter", Resource = "@xml/sync_contacts")]
    class ContactsSyncAdapterService : Android.App.Service
    {
        // Same lazy, static, process-wide pattern as the authenticator field above.
        private static SyncAdapterImpl sSyncAdapter = null;

        public ContactsSyncAdapterService()
        {
        }

        public override IBinder OnBind(Intent intent)
        {
            // Unlike the authenticator service, the intent action is not checked.
            return getSyncAdapter().SyncAdapterBinder;
        }

        private SyncAdapterImpl getSyncAdapter()
        {
            if (sSyncAdapter == null)
            {
                sSyncAdapter = new SyncAdapterImpl(this);
            }
            return sSyncAdapter;
        }

        private static void performSync(Context context, Android.Accounts.Account account, Bundle extras, String authority, Android.Content.ContentProviderClient provider, Android.Content.SyncResult syncResult)
        {
        }

        private class SyncAdapterImpl : Android.Content.AbstractThreadedSyncAdapter
        {
            private Context mContext;

            /// <summary>
            /// The true argument is AbstractThreadedSyncAdapter's auto-initialize flag.
            /// </summary>
            public SyncAdapterImpl(Context context) : base(context, true)
            {
                mContext = context;
            }

            public override void OnPerformSync(Android.Accounts.Account account, Bundle extras, String authority, Android.Content.ContentProviderClient provider, Android.Content.SyncResult syncResult)
            {
                try
                {
                    // AbstractThreadedSyncAdapter calls OnPerformSync on its own background
                    // thread. Any exception from performSync is caught here and not rethrown.
                    ContactsSyncAdapterService.performSync(mContext, account, extras, authority, provider, syncResult);
                }
                catch (System.Exception e)
                {
                }
            }
        }
    }
}
