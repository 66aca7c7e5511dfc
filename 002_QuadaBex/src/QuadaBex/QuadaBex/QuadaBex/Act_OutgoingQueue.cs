/*
 * Shows the outgoing queue counts and a progress bar of sent items against queued items. Both
 * count TextViews trigger UpdateUI on every text change. UpdateUI reads the digits from each one
 * to decide whether the bar and its divider are shown and how full the bar is.
 */
using System;
using System.Text.RegularExpressions;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.Widget;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;

using TelveTix;
using TsPlatform;

namespace com.QuadaBex.Activities
{
    [Activity]
    public class Act_OutgoingQueue : TsActivity
    {
        TextView totalItemsInQueue; 
        TextView sentItems;
        ProgressBar progressBar;
        LinearLayout divider;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Act_OutgoingQueue);


            totalItemsInQueue = FindViewById<TextView>(Resource.Id.ts_nvlOutgoingQueueCount_NVL);
            sentItems = FindViewById<TextView>(Resource.Id.ts_nvlOutgoingCompleteCount_NVL);
            progressBar = FindViewById<ProgressBar>(Resource.Id.progBar);
            divider = FindViewById<LinearLayout>(Resource.Id.progBarDivider);

            // A change to either text recalculates from both current texts, so the order in which
            // the two counts update does not matter.
            totalItemsInQueue.TextChanged += (object sender, Android.Text.TextChangedEventArgs e) => { UpdateUI(); };
            sentItems.TextChanged += (object sender, Android.Text.TextChangedEventArgs e) => { UpdateUI(); };
        }

        protected override void BridgeCoreAndNativeControls(PlatformCollection coreControls = null)
        {
            autoBridge(coreControls, false);
        }

        private void UpdateUI()
        {
            //get the numeric of each
            int queueCount = GetQueuedItemsCount();
            int sentCount = GetSentItemsCount();

            //if they are both equal to each other, there is no progress to set, so hide the progress bar
            if (queueCount == sentCount)
            {
                progressBar.Visibility = ViewStates.Gone;
                divider.Visibility = ViewStates.Gone;
            }
            else if (queueCount > sentCount)
            {
                //else, set the total to max, the current progress, and then reveal the bar
                progressBar.Max = queueCount;
                progressBar.Progress = sentCount;

                progressBar.Visibility = ViewStates.Visible;
                divider.Visibility = ViewStates.Visible;
            }
        }

        //The NVLs are bound to a string(s), so we need to get a numeric and convert
        private int GetQueuedItemsCount()
        {
            return GetNumericCharactersOnly(totalItemsInQueue.Text);
        }

        private int GetSentItemsCount()
        {
            return GetNumericCharactersOnly(sentItems.Text);
        }

        private int GetNumericCharactersOnly(string alphanumericString)
        {
            // Every non-digit is removed and the remaining digits are joined, so "Queued: 1,204"
            // yields 1204 and a minus sign is dropped.
            Regex rgx = new Regex("[^0-9]");
            string result = rgx.Replace(alphanumericString, string.Empty);

            // Text with no digits at all counts as 0.
            if (string.IsNullOrEmpty(result))
            {
                result = "0";
            }

            // More digits than Int32 can hold make Convert.ToInt32 throw an OverflowException.
            return Convert.ToInt32(result);
        }
    }
}
