/*
 * Wraps one to three views so that a click on any of them raises a single OnClick event carrying
 * the clicked view. Accepted clicks are throttled through one static timestamp shared by every
 * instance.
 */
using Android.Views;
using System;

namespace com.QuadaBex
{
    class ClickableObject
    {
        public delegate void OnClickHandler(View sender);
        public event OnClickHandler OnClick;

        public ClickableObject(View view)
        {
            AddClickHandler(view);
        }

        public ClickableObject(View view1, View view2)
        {
            AddClickHandler(view1);
            AddClickHandler(view2);
        }

        public ClickableObject(View view1, View view2, View view3)
        {
            AddClickHandler(view1);
            AddClickHandler(view2);
            AddClickHandler(view3);
        }

        private void AddClickHandler(View view)
        {
            view.Click += delegate
            {
                if (OnClick != null && Math.Abs(DateTime.Now.Subtract(LastObjectClickStamp).TotalMilliseconds) > 200)
                {
                    LastObjectClickStamp = DateTime.Now;
                    // OnClick runs on this new thread, so handlers that touch views must post that
                    // work back to the UI thread.
                    new System.Threading.Thread(() =>
                    {
                        if (OnClick != null)
                            OnClick(view);
                    }).Start();
                }
            };
        }
        /// <summary>
        /// Being static, a click within 200 ms of the last accepted click on any ClickableObject is
        /// dropped. MinValue lets the first click through.
        /// </summary>
        static DateTime LastObjectClickStamp = DateTime.MinValue;
    }
}
