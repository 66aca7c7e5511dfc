/*
 * Builds an on-screen spirit level inside a given RelativeLayout, made of a centred target circle,
 * a movable bubble and four transparent edge strips, and creates an Accelerometer to drive it. The
 * level subscribes to the accelerometer while shown and unsubscribes when hidden. Each position it
 * receives sets the bubble's margins and compares the bubble centre with the circle centre. When
 * the bubble crosses into or out of the circle, the level notifies its own listeners on a new
 * thread.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;

using Orientation = Android.Widget.Orientation;
using Math = System.Math;
using System.Threading;

namespace com.QuadaBex
{
    class SpiritLevel : BubbleUpdateListener
    {
        /// <summary>
        /// These equal the integer values of Android's RelativeLayout rules ALIGN_PARENT_LEFT (9),
        /// TOP (10), RIGHT (11) and BOTTOM (12), and plotOuterBoundary casts them to LayoutRules.
        /// </summary>
        const int ALIGN_PARENT_TOP = 10;
        const int ALIGN_PARENT_BOTTOM = 12;
        const int ALIGN_PARENT_LEFT = 9;
        const int ALIGN_PARENT_RIGHT = 11;

        Context mbrContext;
        Accelerometer mbrAccelerometer;
        ImageView mbrBubble;
        ImageView mbrCenterCircle;

        /// <summary>
        /// While this is false, the next position raises an event whichever side of the target the
        /// bubble is on, so listeners learn the starting state; reInit clears it again.
        /// </summary>
        bool mbrHasInit = false;
        bool mbrBubbleOnTarget = false;
        /// <summary>
        /// Thickness is in raw pixels, not dp.
        /// </summary>
        int mbrBoundaryThickness = 10;
        Color mbrBoundaryColor = Color.Transparent;

        RelativeLayout mbrContainer;
        View mbrTopBoundary;
        View mbrBottomBoundary;
        View mbrLeftBoundary;
        View mbrRightBoundary;
        List<BubbleUpdateListener> mbrListeners = new List<BubbleUpdateListener>();

        bool mbrLandscapeMode = false;
        public SpiritLevel(Context context, RelativeLayout container, Bitmap centerCircleBoundary, Bitmap bubble, bool landscapeMode)
        {
            mbrContext = context;
            mbrLandscapeMode = landscapeMode;
            mbrContainer = container;
            // BringToFront lifts the whole level above sibling views in its parent.
            mbrContainer.BringToFront();
            // The circle is added before the bubble, so the bubble is drawn on top of it.
            createCenterCircleBoundary(centerCircleBoundary);
            createBubble(bubble);

            mbrTopBoundary = new View(context);
            mbrBottomBoundary = new View(context);
            mbrLeftBoundary = new View(context);
            mbrRightBoundary = new View(context);

            plotOuterBoundary(mbrTopBoundary, ALIGN_PARENT_TOP);
            plotOuterBoundary(mbrBottomBoundary, ALIGN_PARENT_BOTTOM);
            plotOuterBoundary(mbrLeftBoundary, ALIGN_PARENT_LEFT);
            plotOuterBoundary(mbrRightBoundary, ALIGN_PARENT_RIGHT);

            // The Accelerometer starts listening to the sensor at once, but positions reach this
            // level only after show or setupAccelerometer subscribes it.
            mbrAccelerometer = new Accelerometer(context, mbrBubble, landscapeMode);
            // Hiding at the end leaves a new level invisible and unsubscribed.
            hide();
        }

        #region SpiritLevel drawing
        private void createBubble(Bitmap bmp)
        {
            //create the bubble that will display the levels values
            mbrBubble = new ImageView(mbrContext);
            mbrBubble.SetImageBitmap(bmp);

            // No alignment rule is added, so the bubble sits at the top-left and is placed only by
            // the margins set in onLocationChange.
            RelativeLayout.LayoutParams lparams = new RelativeLayout.LayoutParams(
                    RelativeLayout.LayoutParams.WrapContent,
                    RelativeLayout.LayoutParams.WrapContent);
            mbrBubble.LayoutParameters = lparams;

            ((ViewGroup)mbrContainer).AddView(mbrBubble);
        }

        private void createCenterCircleBoundary(Bitmap bmp)
        {
            //create the circle that will display the levels boundary
            mbrCenterCircle = new ImageView(mbrContext);
            mbrCenterCircle.SetImageBitmap(bmp);

            RelativeLayout.LayoutParams lparams = new RelativeLayout.LayoutParams(
                    RelativeLayout.LayoutParams.WrapContent,
                    RelativeLayout.LayoutParams.WrapContent);
            lparams.AddRule(LayoutRules.CenterInParent);
            mbrCenterCircle.LayoutParameters = lparams;

            ((ViewGroup)mbrContainer).AddView(mbrCenterCircle);
        }

        private void plotOuterBoundary(View boundary, int alignment)
        {
            boundary.SetBackgroundColor(mbrBoundaryColor);
            RelativeLayout.LayoutParams lparams = null;
            LayoutRules rule = LayoutRules.CenterInParent;
            switch (alignment)
            {
                case ALIGN_PARENT_TOP:
                    // Top and bottom strips span the full width, and left and right strips span
                    // the full height, each mbrBoundaryThickness thick.
                    lparams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, mbrBoundaryThickness);
                    rule = (LayoutRules)ALIGN_PARENT_TOP;
                    break;
                case ALIGN_PARENT_BOTTOM:
                    lparams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, mbrBoundaryThickness);
                    rule = (LayoutRules)ALIGN_PARENT_BOTTOM;
                    break;
                case ALIGN_PARENT_LEFT:
                    lparams = new RelativeLayout.LayoutParams(mbrBoundaryThickness, RelativeLayout.LayoutParams.MatchParent);
                    rule = (LayoutRules)ALIGN_PARENT_LEFT;
                    break;
                case ALIGN_PARENT_RIGHT:
                    lparams = new RelativeLayout.LayoutParams(mbrBoundaryThickness, RelativeLayout.LayoutParams.MatchParent);
                    rule = (LayoutRules)ALIGN_PARENT_RIGHT;
                    break;
            }
            lparams.AddRule(rule);
            boundary.LayoutParameters = lparams;
            ((ViewGroup)mbrContainer).AddView(boundary);
        }

        private int getBoundaryHeight()
        {
            return mbrTopBoundary.Width;
        }

        private int getBoundaryWidth()
        {
            return mbrLeftBoundary.Height;
        }

        bool isVisible()
        {
            return mbrContainer.Visibility == ViewStates.Visible;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Calling this and then show adds the level twice, so each position is handled twice;
        /// hide's single Remove takes out only one entry.
        /// </summary>
        public void setupAccelerometer()
        {
            mbrAccelerometer.addListener(this);
        }

        public void show()
        {
            mbrAccelerometer.addListener(this);
            mbrContainer.Visibility = ViewStates.Visible;

        }

        public void hide()
        {
            mbrAccelerometer.removeListener(this);
            mbrContainer.Visibility = ViewStates.Invisible;
        }

        /// <summary>
        /// Worked example: a circle with Left 100 and Width 200 has its centre at x 200. With a 40
        /// px bubble, the target is 100 - 20 = 80, so the bubble centre must lie within 80 px of
        /// the circle centre, which keeps the whole bubble inside the circle.
        /// </summary>
        public void onLocationChange(int x, int y)
        {
            //get the cartesian distance between the centre level circle and the bubble
            if (isVisible())
            {
                double bx1 = mbrCenterCircle.Left + (mbrCenterCircle.Width / 2);
                double by1 = mbrCenterCircle.Top + (mbrCenterCircle.Height / 2);
                int target = (mbrCenterCircle.Width / 2) - (mbrBubble.Width / 2);

                double bx2;
                double by2;
                //set the bubbles location
                if (mbrLandscapeMode)
                {
                    // In landscape the incoming x and y are swapped. The bubble's half-width is
                    // added on both axes.
                    bx2 = y + (mbrBubble.Width / 2);
                    by2 = x + (mbrBubble.Width / 2);
                }
                else
                {
                    bx2 = x + (mbrBubble.Width / 2);
                    by2 = y + (mbrBubble.Width / 2);
                }


                double distance = Math.Sqrt(((bx1 - bx2) * (bx1 - bx2)) + ((by1 - by2) * (by1 - by2)));

                //set the bubbles new location
                var layoutParameters = (RelativeLayout.LayoutParams)mbrBubble.LayoutParameters;
                if (mbrLandscapeMode)
                {
                    layoutParameters.LeftMargin = y;
                    layoutParameters.TopMargin = x;
                }
                else
                {
                    layoutParameters.LeftMargin = x;
                    layoutParameters.TopMargin = y;
                }
                // Assigning the parameters back makes the layout reposition the bubble.
                mbrBubble.LayoutParameters = layoutParameters;

                //now check if the bubble is over the target
                if (distance <= target)
                {
                    if (mbrBubbleOnTarget == false || mbrHasInit == false)
                    {
                        mbrBubbleOnTarget = true;
                        // Each crossing starts its own thread, so listeners run off the UI thread,
                        // and two quick crossings may be delivered out of order.
                        new Thread(() => raiseBubbleOnTargetEvent()).Start();
                    }
                }
                //now check if the bubble is out of the target
                if (distance > target)
                {
                    if (mbrBubbleOnTarget == true || mbrHasInit == false)
                    {
                        mbrBubbleOnTarget = false;
                        new Thread(() => raiseBubbleOutOfTargetEvent()).Start();
                    }
                }

                mbrHasInit = true;
            }
        }

        public void reInit()
        {
            mbrHasInit = false;
        }

        /// <summary>
        /// This and outOfTarget satisfy BubbleUpdateListener; target events sent to the level
        /// itself are ignored.
        /// </summary>
        public void onTarget()
        {
            //do nothing
        }

        public void outOfTarget()
        {
            //do nothing
        }

        #endregion

        #region MyRegion
        public void addListener(BubbleUpdateListener listener)
        {
            mbrListeners.Add(listener);
        }

        /// <summary>
        /// This runs on the thread started in onLocationChange, not on the UI thread.
        /// </summary>
        public void raiseBubbleOnTargetEvent()
        {
            foreach (BubbleUpdateListener listener in mbrListeners)
            {
                listener.onTarget();
            }
        }

        public void raiseBubbleOutOfTargetEvent()
        {
            foreach (BubbleUpdateListener listener in mbrListeners)
            {
                listener.outOfTarget();
            }
        }
        #endregion
    }
}
