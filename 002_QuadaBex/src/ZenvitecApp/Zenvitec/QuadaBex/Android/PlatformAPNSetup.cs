/*
 * Points the device's preferred mobile data access point at one of five built-in APN definitions,
 * chosen by a carrier name. SetAccessPoint maps the name to an APN address and searches the system
 * carriers table for rows with that address. It then asks each built-in APN whether a row also
 * matches its other settings, and a matching row's id is made preferred. If no row matches, the
 * built-in APN with that address inserts itself into the table and the new row id is made
 * preferred instead. Both tables are reached through the application context's ContentResolver,
 * and SetAccessPoint catches every exception without reporting it to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Net;
using Android.Telephony;
using Android.Database;
using Android.Content;
using Android.Util;

namespace TsPlatform
{
    public class PlatformAPNSetup
    {
        /// <summary>
        /// System content URI for the full APN table; SetAccessPoint queries it and
        /// addSelfToAPNList inserts into it.
        /// </summary>
        private static Android.Net.Uri mbrAPNTable = Android.Net.Uri.Parse("content://telephony/carriers");
        /// <summary>
        /// Writing apn_id through this URI selects which carriers row is preferred; setAsDefaultAPN
        /// is the only writer.
        /// </summary>
        private static Android.Net.Uri mbrPreferedAPN = Android.Net.Uri.Parse("content://telephony/carriers/preferapn");
        
        /// <summary>
        /// Passed as authType by the entries that use PAP, following the constructor's PAP = 1,
        /// CHAP = 2; entries with -1 neither write nor compare an auth type.
        /// </summary>
        private static int mbrPAP = 1;
        /// <summary>
        /// Each entry holds name, address, user, password, country code, network code and auth
        /// type, in that order. The address must equal the string SetAccessPoint maps its carrier
        /// name to, or neither loop below finds the entry.
        /// </summary>
        private APN mbrAPNOrange = new APN("Orange Internet T", "orangeinternet", "", "", 234, 33, -1);
        private APN mbrAPNVodafone = new APN("Vodafone T", "wap.vodafone.co.uk", "wap", "wap", 234, 15, mbrPAP);
        private APN mbrAPNTMobile = new APN("T-mobile T", "general.t-mobile.uk", "t-mobile", "tm", 234, 30, mbrPAP);
        private APN mbrAPNO2 = new APN("O2 Mobile Web T", "mobile.o2.co.uk", "o2web", "password", 234, 10, mbrPAP);
        private APN mbrAPNBT = new APN("BT Mobile T", "btmobile.bt.com", "bt", "bt", 234, 15, -1);
        
        /// <summary>
        /// Rebuilt from the five fields above on every SetAccessPoint call.
        /// </summary>
        private List<APN> mbrAPNList;
        
        public void SetAccessPoint(string carrier)
        {
            string address = null;
            
            try
            {
                mbrAPNList = new List<APN>();
                mbrAPNList.Add(mbrAPNOrange);
                mbrAPNList.Add(mbrAPNVodafone);
                mbrAPNList.Add(mbrAPNTMobile);
                mbrAPNList.Add(mbrAPNO2);
                mbrAPNList.Add(mbrAPNBT);
                
                
                // Carrier names are compared case-sensitively. Null, an unknown name or a name
                // differing only in case reaches the final else and returns without touching any
                // table.
                if (carrier == "Orange")
                {
                    address = "orangeinternet";
                }
                else if(carrier == "Vodafone")
                {
                    address = "wap.vodafone.co.uk";
                }else if (carrier == "T-mobile")
                {
                    address = "general.t-mobile.uk";
                }else if (carrier == "O2")
                {
                    address = "mobile.o2.co.uk";
                }else if (carrier == "BT")
                {
                    address = "btmobile.bt.com";
                }else
                {
                    return;
                }

                //Check if the desired APN exists in the database
                string selection = "apn = ?";
                // Cursor used to access the results of the query "select * from carriers 
                
                ICursor cu = Application.Context.ContentResolver.Query(mbrAPNTable, null, selection, new string[] { address }, null);
                // Each row whose apn column equals the address is tried against every built-in
                // entry. The first pair that passes both the address check and matches wins, and
                // the integer in the row's first column is passed on as the id.
                while(cu.MoveToNext())
                {
                    foreach(APN anAPN in mbrAPNList)
                    {                      
                        if(address == anAPN.getAPDAddress() && anAPN.matches(cu))
                        {
                            setAsDefaultAPN(cu.GetInt(0));//matched exactly so making the one used
                            return;
                        }
                    }
                }

                // Reached only when no existing row matched. The first built-in entry with the
                // address inserts a new row, and whatever id addSelfToAPNList returns, including
                // -1 on failure, is passed on unchanged.
                foreach(APN anAPN in mbrAPNList)
                {
                if (address == anAPN.getAPDAddress())
                    {
                        int id = anAPN.addSelfToAPNList();
                        setAsDefaultAPN(id);
                        return;
                    }
                }
            }
            catch(Exception e)
            {
               
            }
        }

        //Sets the preferred apn value so that all network activity uses your APN
        public void setAsDefaultAPN(int id)
        {
            ContentResolver resolver = Application.Context.ContentResolver;
            ContentValues values = new ContentValues();
            // The chosen carriers row id goes into the apn_id column of the preferred-APN URI.
            values.Put("apn_id", id);
            try
            {
                resolver.Update(mbrPreferedAPN, values, null, null);
                // Only SQLException is caught here; any other exception type propagates, which for
                // calls from SetAccessPoint ends in its catch-all.
                ICursor c = resolver.Query(mbrPreferedAPN, new String[] { "name", "apn" },
                           "_id=" + id.ToString(), null, null);
                if (c != null) c.Close();
            }
            catch (SQLException e)
            {

            }
        }

        /// <summary>
        /// One APN definition that can test a carriers cursor row against itself and insert itself
        /// as a new row.
        /// </summary>
        private class APN
        {
            private System.String name;
            private System.String apn;
            private System.String username;
            private System.String password;
            private int mcc; //mobile country code
            private int mnc; //mobile network code
            private int authType;

            /// <param name="name">A human readable name for the APN</param>
            /// <param name="apn"> The APN of the desired provider</param>
            /// <param name="mcc">Mobile country code.  http://mcc-mnc.com/ </param>
            /// <param name="mnc">Mobile network code. http://mcc-mnc.com/ </param>
            /// <param name="authType">Authentication type which can be PAP = 1 , CHAP =2</param>
            public APN(System.String name, System.String apn,
                    System.String username, System.String password, 
                    int mcc, int mnc, int authType)
            {
                this.name = name;
                this.apn = apn;
                this.username = username;
                this.password = password;
                this.mcc = mcc;
                this.mnc = mnc;
                this.authType = authType;
            }

            /// <summary>
            /// Checks whether the APN values matches with a provider name retrieved from the database. 
            /// Called during caarier check, where we check whether the APN setting matches one in the APN database.
            /// </summary>
            public bool matches(ICursor c)
            {
                System.Int32 apnIndex = c.GetColumnIndex("apn");//returns column index.
                System.Int32 userIndex = c.GetColumnIndex("user");
                System.Int32 passwordIndex = c.GetColumnIndex("password");
                System.Int32 mccIndex = c.GetColumnIndex("mcc");
                System.Int32 mncIndex = c.GetColumnIndex("mnc");
                System.Int32 authTypeIndex = c.GetColumnIndex("authtype");

                // Null strings and -1 numbers act as wildcards. For user and password, a missing
                // column or a null stored value also passes. Example: an entry whose username is
                // "" fails against a row whose user is "x", but passes against a row whose user is
                // null.
                if (apn != null && c.GetString(apnIndex) != apn)
                {
                    return false;
                }
                if (userIndex != -1 && username != null && c.GetString(userIndex) != null && c.GetString(userIndex) != username)
                {
                    return false;
                }
                if (passwordIndex != -1  && password != null && c.GetString(passwordIndex) != null && c.GetString(passwordIndex) != password)
                {
                    return false;
                }
                // Country and network codes are read as integers without checking their column
                // index. Auth type is skipped when the column is missing or the entry's authType
                // is -1.
                if (mcc != -1 && c.GetInt(mccIndex) != mcc)
                {
                    return false;
                }
                if (mnc != -1 && c.GetInt(mncIndex) != mnc)
                {
                    return false;
                }
                if (authTypeIndex != -1 && authType != -1 && c.GetInt(authTypeIndex) != authType)
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// The address string SetAccessPoint compares against its mapped address.
            /// </summary>
            public string getAPDAddress()
            {
                return this.apn;
            }

            public int addSelfToAPNList()  //returns -1 when the row could not be added
            {
                int ret = -1;
                ContentResolver resolver = Application.Context.ContentResolver;
                ContentValues values = new ContentValues();
                values.Put("name", name);
                values.Put("apn", apn);
                // The numeric column is the mcc text followed by the mnc text; for example mcc 234
                // and mnc 30 give "23430".
                values.Put("mcc", Convert.ToString( mcc ));
                values.Put("mnc", Convert.ToString( mnc ));
                values.Put("numeric", Convert.ToString(mcc) + Convert.ToString(mnc));

                // A null user or password, or an authType of -1, leaves that column out of the
                // insert; empty strings are still written.
                if (username != null)
                {
                    values.Put("user", username);
                }

                if (password != null)
                {
                    values.Put("password", password);
                }

                if (authType != -1)
                {
                    values.Put("authtype", authType);
                }

                ICursor cursor = null;
                try
                {
                    // Insert returns the new row's URI or null, and the row is queried back
                    // through that URI to read its _id.
                    Android.Net.Uri newRow = resolver.Insert(mbrAPNTable, values);
                    if (newRow != null)
                    {
                        cursor = resolver.Query(newRow, null, null, null, null);
                        int idIndex = cursor.GetColumnIndex("_id");
                        cursor.MoveToFirst();
                        // The id is read as a short and widened to int.
                        ret = cursor.GetShort(idIndex);
                    }
                }
                catch (SQLException e)
                {
                }
                // Sits after the try, so the cursor is closed both on success and after a caught
                // SQLException.
                if (cursor != null)
                {
                    cursor.Close();
                }
                return ret;
            }
        }
    }
}
