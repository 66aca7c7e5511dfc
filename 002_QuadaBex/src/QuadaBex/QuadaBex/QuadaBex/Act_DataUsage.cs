/*
 * Builds the data usage screen by walking the core form's controls and bridging each one to a
 * native view. Top-level buttons and labels are bound to views already in the layout, found by
 * control name. Controls inside a TsPanel are created in code and appended to the
 * lin_OuterContainer layout. PerformBridge calls itself for each nested panel, always passing the
 * same outer layout, so controls from nested panels end up in one flat list in iteration order.
 */
using System;
using System.Linq;

using Android.App;
using Android.OS;
using Android.Content;
using Android.Views;
using Android.Widget;

using TsPlatform;
using TelveTix;

using com.QuadaBex.BridgeControls;
using com.QuadaBex.Utils;

namespace com.QuadaBex.Activities
{
    [Activity]
    public class Act_DataUsage : TsActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Act_DataUsage);
        }

        protected override void BridgeCoreAndNativeControls(PlatformCollection coreControls = null)
        {
            //Outer container
            LinearLayout linearLayout = FindViewById<LinearLayout>(Resource.Id.lin_OuterContainer);

            //Start the bridge operation from the base panel
            PerformBridge(this, coreControls, null, linearLayout);
        }

        /// <summary>
        /// Bridges every control in coreControls, or in the panel's own objects when panel is set;
        /// caller supplies the context for new views, and linearLayout receives any views that are
        /// added.
        /// </summary>
        private void PerformBridge(TsActivity caller, PlatformCollection coreControls, TsPanel panel, LinearLayout linearLayout)
        {                                                                                                            
            //If we're bridging a panel, we need to add the new controls to the panel object, not the parent container.
            if (panel != null)
            {
                // A non-null panel replaces the passed collection, which is why the recursive call
                // can pass null for it.
                coreControls = panel.GetObjects();
            }

            // Types are compared with exact GetType equality, so an instance of a subclass of
            // these types matches no branch and is skipped.
            foreach (TsObject obj in coreControls)
            {
                //Check for the object type
                if (obj.GetType() == typeof(TsButton))
                {
                    // Inside a panel a new button is created, bridged and appended; at top level
                    // the button must already exist in the layout under the control's name.
                    if (panel != null)
                    {
                        TsButton coreButton = (TsButton)obj;

                        //Create a new native button
                        Button nativeButton = new Button(caller);

                        //Use the bridge control to bridge
                        new brgButton(this, nativeButton, ref coreButton, true);

                        //Now we have a native represnetation, we need to add to the view : create linear layout and set attributes
                        LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                        // The value from convertDpToPixel is truncated by the int cast before it
                        // becomes the margin.
                        layoutParams.BottomMargin =       (int)Converter.convertDpToPixel(9, caller);

                        linearLayout.AddView(nativeButton, layoutParams);
                    }
                    else
                    {
                        //Generate native button
                        TsButton csButton = (TsButton)obj;
                        // The view returned for the core control's Name is cast to Button before
                        // bridging.
                        Button nativeButton = (Button)viewFromName(csButton.Name);

                        new brgButton(caller, nativeButton, ref csButton, true);
                    }
                }
                else if (obj.GetType() == typeof(TsSplitButton))
                {
                    //Create outter LL
                    LinearLayout linearLayoutShell = new LinearLayout(caller);
                    // The split button is always built and bridged as a horizontal row of two
                    // buttons, whether or not it sits in a panel.
                    linearLayoutShell.SetGravity(GravityFlags.Center);
                    linearLayoutShell.Orientation = Orientation.Horizontal;
                    LinearLayout.LayoutParams shellLayout_layoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent, 1);
                    shellLayout_layoutParams.BottomMargin = (int)Converter.convertDpToPixel(10, caller);

                    //B1 weight
                    LinearLayout.LayoutParams b1LayoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent, .4f);

                    //B2 weight                                           
                    LinearLayout.LayoutParams b2layoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent, .6f);
                    b2layoutParams.LeftMargin = (int)Converter.convertDpToPixel(2, caller);

                    //Create two buttons
                    Button nativeButton = new Button(caller);
                    Button nativeButton2 = new Button(caller);

                    //Obtain the core container from the iteration
                    TsSplitButton coreContainer = (TsSplitButton)obj;
                    // brgSplitButton receives the row and both buttons before the buttons are
                    // added to the row, which happens right after.
                    new brgSplitButton(caller, linearLayoutShell, nativeButton, nativeButton2, coreContainer);

                    //Inner Buttons
                    linearLayoutShell.AddView(nativeButton, b1LayoutParams);
                    linearLayoutShell.AddView(nativeButton2, b2layoutParams);

                    // Only split buttons inside a panel are appended to the outer layout; at top
                    // level the row is bridged but added to no view.
                    if (panel != null)
                    {
                        //Containing container
                        linearLayout.AddView(linearLayoutShell, shellLayout_layoutParams);
                    }
                }
                else if (obj.GetType() == typeof(TsEntryButton) || obj.GetType() == typeof(TsNameValueLabel))
                {
                    //outer container
                    LinearLayout linearLayoutShell = new LinearLayout(caller);

                    //Native value
                    TextView nativeValue = new TextView(caller);

                    //Native button
                    Button nativeButton = new Button(caller);
 
                    //Check type and obtain bridge
                    if (obj.GetType() == typeof(TsEntryButton))
                    {
                        // Passing by ref hands the bridge this local variable, so any reassignment
                        // inside the bridge does not reach the coreControls entry.
                        TsEntryButton coreEntryButton = (TsEntryButton)obj;                      
                        new brgEntryButton(caller, linearLayoutShell, nativeValue, nativeButton, ref coreEntryButton);
                    }
                    else
                    {
                        TsNameValueLabel csNvl = (TsNameValueLabel)obj;
                        new brgNameValueLabel(caller, linearLayoutShell, nativeValue, nativeButton, ref csNvl);
                    }

                    //Create the layout for the wrapping linear layout
                    LinearLayout.LayoutParams nativeContainer_layoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent, 1);
                    // The shell fills the parent's width with weight 1 and a 9 dp bottom margin,
                    // the same spacing used for panel buttons and labels.
                    nativeContainer_layoutParams.BottomMargin = (int)Converter.convertDpToPixel(9, caller);

                    //Inner linear layout requires gravity and orientation
                    linearLayoutShell.SetGravity(GravityFlags.Center);
                    // Vertical orientation stacks the views in the order they are added below.
                    linearLayoutShell.Orientation = Orientation.Vertical;

                    //create inner controls layouts
                    LinearLayout.LayoutParams value_params = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent, 1);
                   
                    nativeValue.Gravity = GravityFlags.Center;
                    LinearLayout.LayoutParams button_params = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent, 1);
                  

                    // The TextView is added before the Button, so the value sits above the button
                    // in the shell.
                    linearLayoutShell.AddView(nativeValue, value_params);                     
                    linearLayoutShell.AddView(nativeButton, button_params);

                    //Add the shell with main layout to main linear layout
                    if (panel != null)
                    {
                        // As with split buttons, a top-level entry button or name-value label is
                        // bridged but its shell is added to no view.
                        linearLayout.AddView(linearLayoutShell, nativeContainer_layoutParams);
                    }
                }
                else if (obj.GetType() == typeof(TsLabel))
                {
                    // Labels follow the button pattern: they are created and appended inside a
                    // panel, and taken from viewFromName by name at top level.
                    if (panel != null)
                    {
                        //conssume core object
                        TsLabel coreLabel = (TsLabel)obj;

                        //Create native label
                        TextView nativeLabel = new TextView(caller);
                        // This centers the label's own text; the SetGravity call below centers the
                        // children of the whole outer layout, not just this label.
                        nativeLabel.Gravity = GravityFlags.Center;

                        //Create bridge and bond
                        new brgLabel(caller, nativeLabel, ref coreLabel);

                        //create layout
                        LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);

                        //if centered
                        linearLayout.SetGravity(GravityFlags.Center);

                        //Bottom margin
                        layoutParams.BottomMargin = (int)Converter.convertDpToPixel(9, caller);

                        //Add
                        linearLayout.AddView(nativeLabel, layoutParams);
                    }
                    else
                    {
                        //find form
                        TsLabel csLabel = (TsLabel)obj;
                        // The view returned for csLabel.Name is cast to TextView before bridging.
                        TextView nativeLabel = (TextView)viewFromName(csLabel.Name);
                        new brgLabel(caller, nativeLabel, ref csLabel);
                    }
                }
                else if (obj.GetType() == typeof(TsProgressBar))
                {
                    TsProgressBar csProgBar = (TsProgressBar)obj;
                    // The horizontal style attribute gives a bar-shaped ProgressBar, which is
                    // created and bridged even at top level.
                    ProgressBar nativeProgBar = new ProgressBar(this, null, Android.Resource.Attribute.ProgressBarStyleHorizontal);
                    new brgProgressBar(this, nativeProgBar, csProgBar);

                    // Both dimensions match the parent, unlike the wrap-content height used for
                    // the other controls.
                    LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
                    
                    //if centered
                    linearLayout.SetGravity(GravityFlags.Center);

                    //Bottom margin
                    layoutParams.BottomMargin = (int)Converter.convertDpToPixel(9, caller);

                    //Add
                    if (panel != null)
                    {
                        // Only a progress bar inside a panel is appended, though the outer
                        // layout's gravity is set to Center above in either case.
                        linearLayout.AddView(nativeProgBar, layoutParams);
                    }
                }
                else if (obj.GetType() == typeof(TsPanel))
                {
                    // The recursive call passes null controls and the same outer layout, so the
                    // nested panel's objects are read from the panel and appended to the top
                    // container.
                    PerformBridge(caller, null, (TsPanel)obj, linearLayout);
                }
            }
        }
    }
}
