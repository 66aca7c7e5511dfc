using System;
using TsPlatform;

namespace TelveTix
{
    /// <summary>
    /// A button which looks like 2 buttons but is one object, useful when space
    /// is short and there are a limited number of action buttons required
    /// </summary>
    public class TsSplitButton : TsObject
    {
        #region Local data
        /// <summary>
        /// Each half is a separate TsButton. Their Click events are re-raised as this object's
        /// LeftButtonClick and RightButtonClick.
        /// </summary>
        private TsButton mbrLeftButton;
        private TsButton mbrRightButton;
        /// <summary>
        /// The tag is opaque: it is stored and returned unchanged and is never read here.
        /// </summary>
        private object mbrTag;  //just a store for anything attached to this button...
        #endregion

        #region events
        /// <summary>
        /// Signals that the left half of the button has been clicked
        /// </summary>
        public TsEvent LeftButtonClick = new TsEvent(3);
        /// <summary>
        /// Signals that the right half of the button has been clicked
        /// </summary>
        public TsEvent RightButtonClick = new TsEvent(3);
        #endregion

        #region Constructors
        public TsSplitButton(string Name, string leftButtonLegend, string rightButtonLegend, TsDrawingEnums.enmButtonColor leftButtonColor, TsDrawingEnums.enmButtonColor rightButtonColor, object tag = null)
            : base(Name)
        {
            // Both halves get the same fixed size and differ only in the second coordinate, 10
            // versus 40.
            mbrLeftButton = new TsButton("mbrLeftButton", 10, 10, 10, 10, leftButtonColor, leftButtonLegend, TsDrawingEnums.enmSymbol.None, true);
            // this is passed as the parent, so the handler can cast ParentObject back to
            // TsSplitButton.
            mbrLeftButton.Click.AddEventHandler(new OnLeftButtonClick(), this);
            mbrRightButton = new TsButton("mbrRightButton", 10, 40, 10, 10, rightButtonColor, rightButtonLegend, TsDrawingEnums.enmSymbol.None, true);
            mbrRightButton.Click.AddEventHandler(new OnRightButtonClick(), this);
            mbrTag = tag;
        }
        #endregion

        #region Public members
        /// <summary>
        /// Returns the underlying left button object
        /// </summary>
        /// <returns></returns>
        public TsButton GetLeftButton()
        {
            return mbrLeftButton;
        }

        /// <summary>
        /// Returns the underlying right button object
        /// </summary>
        /// <returns></returns>
        public TsButton GetRightButton()
        {
            return mbrRightButton;
        }

        /// <summary>
        /// Update the right button color (usefull for flashing to indicate how state and
        /// change function)
        /// </summary>
        /// <param name="color">color to be applied</param>
        public void SetRightButtonColor(TsDrawingEnums.enmButtonColor color)
        {
            // Only the right half's colour can be changed after construction.
            mbrRightButton.ButtonColor = color;
        }

        public object GetTag()
        {
            return mbrTag;
        }

        public override string DebugData()
        {
            return "Not implemented";
        }

        public override string DescriptiveData()
        {
            return "Not implemented";
        }
        #endregion


        #region Events
        //click button down handler
        private class OnLeftButtonClick : TsEvent.EventHandler
        {
            /// <summary>
            /// The split button is passed as the first parameter in place of the inner button.
            /// Subscribers therefore see the TsSplitButton, while Param2 and Param3 pass through
            /// unchanged.
            /// </summary>
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                ((TsSplitButton)ParentObject).LeftButtonClick.Fire(ref ParentObject, ref Param2, ref Param3);
            }
        }

        /// <summary>
        /// This mirrors OnLeftButtonClick for the right half.
        /// </summary>
        private class OnRightButtonClick : TsEvent.EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                ((TsSplitButton)ParentObject).RightButtonClick.Fire(ref ParentObject, ref Param2, ref Param3);
            }
        }
        #endregion
    }
}
