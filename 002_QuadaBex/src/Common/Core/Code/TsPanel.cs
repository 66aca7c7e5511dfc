/*
 * Holds a list of child objects and shows them as a vertically scrolling area that moves in fixed
 * steps. Scrolling is driven by a Back and a More button, which Setup creates and adds to the
 * parent form only for scrollable panels; ScrollToTop and the BackoutOption setter expect those
 * buttons to exist. Each child's lowest point raises the panel's inner height, which decides
 * whether More is shown and how many pages the optional top label reports. Every offset change
 * fires Scrolled with the offset passed by reference, so listeners can change the final value.
 */
using System;
using TsPlatform;
using System.Collections.Generic;

namespace TelveTix
{
    public class TsPanel : TsObject
    {
        /// <summary>
        /// Children in insertion order; AddObject and RemoveObject keep each child's
        /// CollectionIndex equal to its position in this list.
        /// </summary>
        public PlatformCollection mbrObjectList;
        public enum enmScrollOptions { Scrollable, NotScrollable }
        public enum enmBackoutOptions { EnableBackout, DisableBackout }
        /// <summary>
        /// Fired by the Back button when the offset is already 0 and backout is enabled.
        /// </summary>
        public TsEvent BackOut = new TsEvent(0);
        /// <summary>
        /// Fired after each offset change with the offset passed by reference; the value a handler
        /// leaves there becomes the new offset.
        /// </summary>
        public TsEvent Scrolled = new TsEvent(1);
        private int mbrScrollOffset;
        /// <summary>
        /// Largest LowestPoint of any added child. It only grows in AddObject, is reset to 0 by
        /// Clear and is not lowered by RemoveObject.
        /// </summary>
        private int mbrInnerHeight;
        /// <summary>
        /// Pixels moved per button click, also used as the page size for the top label.
        /// </summary>
        private int mbrIncrement;
        private enmBackoutOptions mbrBackoutOption;
        private TsLabel mbrTopLabel;
        private TsButton mbrDownButton;
        public TsButton BackButton { get; private set; }
        public int ScrollOffset
        {
            get { return mbrScrollOffset; }
        }

        /// <summary>
        /// This should only be used when this panel will not be added to another panel and is solitary on a form.
        /// Otherwise use the AddObject method of the parent to TsPanel and it will set the parent form properly.
        /// </summary>
        public TsPanel(string Name, int Left, int Top, int Width, int Height, int Increment, enmScrollOptions ScrollOption, enmBackoutOptions BackoutOption, TsForm ParentForm = null) : base(Name)
        {
            Setup(Left, Top, Width, Height, Increment, ScrollOption, BackoutOption, ParentForm);
            // Without a top label, RefreshTopLabel does nothing.
            mbrTopLabel = null;
        }

        /// <summary>
        /// This should only be used when this panel will not be added to another panel and is solitary on a form.
        /// Otherwise use the AddObject method of the parent to TsPanel and it will set the parent form properly.
        /// </summary>
        public TsPanel(string Name, int Left, int Top, int Width, int Height, int Increment, enmScrollOptions ScrollOption, enmBackoutOptions BackoutOption, TsForm ParentForm, ref TsLabel TopLabel) : base(Name)
        {
            Setup(Left, Top, Width, Height, Increment, ScrollOption, BackoutOption, ParentForm);
            mbrTopLabel = TopLabel;
        }

        private void Setup(int Left, int Top, int Width, int Height, int Increment, enmScrollOptions ScrollOption, enmBackoutOptions BackoutOption, TsForm ParentForm)
        {
            mbrLeft = Left;
            mbrTop = Top;
            mbrWidth = Width;
            mbrHeight = Height;
            mbrParentForm = ParentForm;
            mbrIncrement = Increment;
            mbrBackoutOption = BackoutOption;
            mbrObjectList = new PlatformCollection();

            if (ScrollOption == enmScrollOptions.Scrollable)
            {
                // Buttons use fixed form coordinates, not positions relative to the panel. At
                // offset 0 Back only makes sense as a backout, so its starting visibility follows
                // that option.
                BackButton = new TsButton("mbrUpButton", 10, 270, 105, 40, TsDrawingEnums.enmButtonColor.Gray, "Back", TsDrawingEnums.enmSymbol.Up, true);
                // With no parent form the buttons are created but not placed on any form.
                ParentForm?.AddObject(BackButton);
                BackButton.Visible = BackoutOption == enmBackoutOptions.EnableBackout;

                mbrDownButton = new TsButton("mbrDownButton", 125, 270, 105, 40, TsDrawingEnums.enmButtonColor.Gray, "More", TsDrawingEnums.enmSymbol.Down, true);
                ParentForm?.AddObject(mbrDownButton);
                // More stays hidden until AddObject finds content taller than the panel.
                mbrDownButton.Visible = false;

                // The panel is passed as the handlers' ParentObject, which they cast back to
                // TsPanel.
                mbrDownButton.Click.AddEventHandler(new mbrDownButton_Click(), this);
                BackButton.Click.AddEventHandler(new mbrUpButton_Click(), this);
            }
        }
        public void ScrollToTop()
        {
            mbrScrollOffset = 0;
            RefreshTopLabel();
            BackButton.Visible = true;
            // Unlike AddObject, this test has no 10-pixel margin.
            mbrDownButton.Visible = mbrInnerHeight > mbrHeight;
            object o_mbrScrollOffset = mbrScrollOffset;
            Scrolled.Fire(ref o_mbrScrollOffset);
            // The offset is read back through ToString and int.Parse, so a handler may store any
            // object whose text is an integer.
            mbrScrollOffset = int.Parse(o_mbrScrollOffset.ToString());

            // This overrides the earlier true, so Back ends up visible only when backout is
            // enabled.
            if (mbrBackoutOption == enmBackoutOptions.DisableBackout)
            {
                BackButton.Visible = false;
            }
            else
            {
                BackButton.Visible = true;
            }
        }
        public enmBackoutOptions BackoutOption
        {
            get { return mbrBackoutOption; }
            set
            {
                mbrBackoutOption = value;
                // Visibility changes at once, whatever the current offset.
                BackButton.Visible = value == enmBackoutOptions.EnableBackout;
            }
        }
        public void AddObjects(params TsObject[] objects)
        {
            foreach (var obj in objects)
            {
                AddObject(obj);
            }
        }
        public void AddObject(TsObject theObject)
        {
            // The size before adding is the index the child will occupy.
            theObject.CollectionIndex = mbrObjectList.size();
            mbrObjectList.Add(theObject);
            theObject.ParentPanel = this;

            // If this panel has no form, the child keeps whatever form it already had.
            if (mbrParentForm != null)
            {
                theObject.ParentForm = mbrParentForm;
            }

            //this allows panels to be nested inside of other panels so the rules of parent form must be inherited when added.
            if (theObject is TsPanel)
            {
                ((TsPanel)theObject).SetObjectParents(mbrParentForm);
            }

            // For example, with height 200 a child reaching 250 sets inner height 250, and 250 >
            // 210 shows More; a child reaching 205 leaves More hidden.
            if (mbrInnerHeight < theObject.LowestPoint())
            {
                mbrInnerHeight = theObject.LowestPoint();
                RefreshTopLabel();
            }

            if (mbrDownButton != null)
            {
                mbrDownButton.Visible = mbrInnerHeight > mbrHeight + 10;
            }
        }
        /// <summary>
        /// Removes by the stored index, then renumbers the later children so indices keep matching
        /// positions. Inner height is left as it was.
        /// </summary>
        public void RemoveObject(TsObject theObject)
        {
            int removedIndex = theObject.CollectionIndex;
            mbrObjectList.Remove(removedIndex);
            for (int i = removedIndex; i < mbrObjectList.size(); i++)
            {
                ((TsObject)mbrObjectList.Value(i)).CollectionIndex = i;
            }
            theObject.ParentPanel = null;
            // The field is cleared directly rather than through the ParentForm property.
            theObject.mbrParentForm = null;

            //this allows panels to be nested inside of other panels so the rules of parent form must be inherited when added.
            if (theObject is TsPanel)
            {
                ((TsPanel)theObject).SetObjectParents(null);
            }
        }
        public bool Contains(TsObject theObject)
        {
            for (int i = 0; i <= mbrObjectList.size() - 1; i++)
            {
                if (((TsObject)mbrObjectList.Value(i)) == theObject)
                {
                    return true;
                }
            }

            return false;
        }
        public void SetObjectParents(TsForm ParentForm)
        {
            for (int i = 0; i <= mbrObjectList.size() - 1; i++)
            {
                ((TsObject)mbrObjectList.Value(i)).ParentForm = ParentForm;
            }
        }
        /// <summary>
        /// Disposes every child before emptying the list. Button visibility and the top label stay
        /// as they were until the next AddObject or scroll.
        /// </summary>
        public void Clear()
        {
            foreach (object o in mbrObjectList)
            {
                (o as TsObject).Dispose();
            }

            mbrObjectList?.Clear();
            
            mbrInnerHeight = 0;
            mbrScrollOffset = 0;
        }

        /// <summary>
        /// Drops listeners of this panel's own events. Children are disposed by Clear, not here.
        /// </summary>
        public override void Dispose()
        {
            BackOut.ClearEventHandlers();
            Scrolled.ClearEventHandlers();
            base.Dispose();
        }

        public void DisconnectTopLabel()
        {
            mbrTopLabel = null;
        }

        #region Data Handling
        /// <summary>
        /// Each child's text goes on its own line, indented six spaces; children returning null are
        /// skipped.
        /// </summary>
        public override string DebugData()
        {
            string returnString = "";
            returnString = "Panel:";

            for (int i = 0; i <= mbrObjectList.size() - 1; i++)
            {
                string thisString = ((TsObject)mbrObjectList.Value(i)).DebugData();
                if (thisString != null)
                {
                    returnString = returnString + Environment.NewLine + "      " + thisString;
                }
            }
            return returnString;
        }

        public override string DescriptiveData()
        {
            // Width is not included. With two visible children A and B the result is
            // "Panel:left;top;height;offset>A>B>".
            string returnString = "Panel:" + mbrLeft.ToString() + ";" + mbrTop.ToString() + ";" + mbrHeight.ToString() + ";" + mbrScrollOffset.ToString();

            for (int i = 0; i < mbrObjectList.size(); i++)
            {
                TsObject theObject = ((TsObject)mbrObjectList.Value(i));
                if (theObject.Visible)
                {
                    returnString = returnString + ">" + theObject.DescriptiveData();
                }
            }
            returnString = returnString + ">";

            return returnString;
        }
        #endregion

        /// <summary>
        /// Only the first visible child receives the mouse-down; the loop stops after it.
        /// </summary>
        public override void HandleMouseDown()
        {
            if (Visible)
            {
                for (int i = 0; i <= mbrObjectList.size() - 1; i++)
                {
                    TsObject theObject = ((TsObject)mbrObjectList.Value(i));
                    if (theObject.Visible)
                    {
                        theObject.HandleMouseDown();
                        return;
                    }
                }

            }
        }

        private void RefreshTopLabel()
        {
            if (mbrTopLabel != null)
            {
                // Convert.ToInt32 rounds to the nearest integer, with halves going to even. For
                // example, with increment 100, offset 150 gives 1.5, which rounds to 2, so page 3;
                // offset 50 gives 0.5, which rounds to 0, so page 1.
                int topPage = Convert.ToInt32((Double)mbrScrollOffset / (Double)mbrIncrement) + 1;
                int bottomPage = 0;
                // Counts pages of size increment needed to cover the inner height. For example,
                // with inner height 250 and increment 100 the loop stops at 3.
                while (bottomPage * mbrIncrement < mbrInnerHeight)
                {
                    bottomPage++;
                }
                // The label is written only when there is more than one page.
                if (bottomPage > 1)
                {
                    mbrTopLabel.RhSublegend = topPage.ToString() + "/" + bottomPage.ToString();
                }
            }
        }

        /// <summary>
        /// Returns the live list; changes made through it bypass the index and height bookkeeping.
        /// </summary>
        public PlatformCollection GetObjects()
        {
            return mbrObjectList;
        }

        #region Event Handlers
        /// <summary>
        /// At offset 0 with backout enabled, this fires BackOut and stops. With backout disabled at
        /// offset 0, it still fires Scrolled with the unchanged offset.
        /// </summary>
        private class mbrUpButton_Click : TsEvent.EventHandler
        {
            public override void EventFired(ref object SenderObject, ref object xObject, ref object yObject)
            {
                TsPanel ThisPanel = (TsPanel)ParentObject;
                if (ThisPanel.BackButton.Visible == false)
                {
                    return;
                }

                if (ThisPanel.mbrScrollOffset == 0)
                {
                    if (ThisPanel.mbrBackoutOption == enmBackoutOptions.EnableBackout)
                    {
                        ThisPanel.BackOut.Fire();
                        return;
                    }
                }
                else
                {
                    ThisPanel.mbrScrollOffset = ThisPanel.mbrScrollOffset - ThisPanel.mbrIncrement;
                }

                object o_mbrScrollOffset = ThisPanel.mbrScrollOffset;
                ThisPanel.Scrolled.Fire(ref o_mbrScrollOffset);
                ThisPanel.mbrScrollOffset = int.Parse(o_mbrScrollOffset.ToString());

                ThisPanel.RefreshTopLabel();

                // At the top, with no backout, Back has nothing left to do.
                if (ThisPanel.mbrScrollOffset == 0 && ThisPanel.mbrBackoutOption == enmBackoutOptions.DisableBackout)
                {
                    ThisPanel.BackButton.Visible = false;
                }

                if (ThisPanel.mbrDownButton != null)
                {
                    // More stays visible while the content below the offset is taller than the
                    // panel. For example, with inner height 250 and height 200: at offset 0, 250 >
                    // 200 shows it; at offset 100, 150 is not greater than 200, so it hides.
                    ThisPanel.mbrDownButton.Visible = (ThisPanel.mbrInnerHeight - ThisPanel.mbrScrollOffset) > ThisPanel.mbrHeight;
                }

                ThisPanel.mbrParentForm.Refresh();
            }
        }

        /// <summary>
        /// Moves the offset down one increment, lets Scrolled listeners adjust it, and refreshes
        /// the label and both buttons.
        /// </summary>
        private class mbrDownButton_Click : TsEvent.EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                TsPanel ThisPanel = (TsPanel)ParentObject;
                if (ThisPanel.mbrDownButton.Visible == false)
                {
                    return;
                }
                ThisPanel.mbrScrollOffset += ThisPanel.mbrIncrement;
                object o_mbrScrollOffset = ThisPanel.mbrScrollOffset;
                ThisPanel.Scrolled.Fire(ref o_mbrScrollOffset);
                ThisPanel.mbrScrollOffset = int.Parse(o_mbrScrollOffset.ToString());
                ThisPanel.RefreshTopLabel();
                // After scrolling down there is content above, so Back is shown even when backout
                // is disabled.
                ThisPanel.BackButton.Visible = true;

                if (ThisPanel.mbrDownButton != null)
                {
                    ThisPanel.mbrDownButton.Visible = (ThisPanel.mbrInnerHeight - ThisPanel.mbrScrollOffset) > ThisPanel.mbrHeight;
                }

                ThisPanel.mbrParentForm.Refresh();
            }
        }
        #endregion
    }
}
