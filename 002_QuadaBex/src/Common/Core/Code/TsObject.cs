/*
 * Base for drawable form elements. It keeps a name, position, size, visibility and the parent form
 * and panel, and carries two events. Setting Visible fires VisibleChange. A mouse-down raises
 * Click, stamps the shared LastClickTime and routes any exception from handlers to
 * TsQuadaBex.ReportError. SurfaceIsInArea and LowestPoint derive hit-testing and layout values
 * from the stored bounds, and Dispose drops all handlers of both events.
 */
using TsPlatform;
using System;

namespace TelveTix
{
    public abstract class TsObject
    {
        public bool FirstDraw { get; set; } = true;
        public bool mbrRecordFailedTranslation { get; set; } = true;
        private String mbrName;
        protected Boolean mbrVisible = true;
        protected Int32 mbrLeft;
        protected Int32 mbrTop;
        protected Int32 mbrWidth;
        protected Int32 mbrHeight;
        public TsForm mbrParentForm;
        protected TsPanel mbrParentPanel;
        private Int32 mbrCollectionIndex;
        public TsEvent Click = new TsEvent(3);
        public TsEvent VisibleChange = new TsEvent(2);
        /// <summary>
        /// Static, so one timestamp is shared by every object; each RaiseClickEvent updates it,
        /// whichever object raised it.
        /// </summary>
        public static PlatformDateTime LastClickTime = PlatformDateTime.Now();
        public TsObject(String name)
        {
            mbrName = name;
            // Only buttons and picture boxes register themselves with their Click event through
            // setParentRecord; other subclasses leave it unset.
            if (this is TsButton || this is TsPictureBox)
            {
                Click.setParentRecord(this);
            }
        }
        public string Name
        {
            get { return mbrName; }
            set { mbrName = value; }
        }
        public bool Visible
        {
            get { return mbrVisible; }
            set
            {
                mbrVisible = value;
                object SenderObject = this;
                object NewValue = value;
                // Fires on every assignment, even when the new value equals the old one, passing
                // this object and the new value.
                VisibleChange.Fire(ref SenderObject, ref NewValue);
            }
        }
        public int Top
        {
            get { return mbrTop; }
            set { mbrTop = value; }
        }
        public int Left
        {
            get { return mbrLeft; }
            set { mbrLeft = value; }
        }
        public int Width
        {
            get { return mbrWidth; }
            set { mbrWidth = value; }
        }
        public int Height
        {
            get { return mbrHeight; }
            set { mbrHeight = value; }
        }
        public int CollectionIndex
        {
            get { return mbrCollectionIndex; }
            set { mbrCollectionIndex = value; }
        }
        public TsForm ParentForm
        {
            get { return mbrParentForm; }
            set { mbrParentForm = value; }
        }
        public TsPanel ParentPanel
        {
            get { return mbrParentPanel; }
            set { mbrParentPanel = value; }
        }
        public int LowestPoint()
        {
            // Bottom edge of the object, which TsPanel uses to grow its inner height; e.g. Top 150
            // and Height 40 give 190.
            return mbrTop + mbrHeight;
        }
        public virtual void HandleMouseDown()
        {
            try
            {
                // Exceptions thrown by Click handlers are caught and reported here, so they don't
                // propagate out of the mouse-down path.
                RaiseClickEvent(this);
            }
            catch (Exception ex)
            {
                TsQuadaBex.ReportError(ex);
            }
        }
        public virtual void Dispose()
        {
            Click.ClearEventHandlers();
            VisibleChange.ClearEventHandlers();
        }
        protected void RaiseClickEvent(TsObject Sender)
        {
            LastClickTime = PlatformDateTime.Now();
            object SenderObject = Sender;
            object TempZero = 0;
            // Handlers receive the sender and zero for both remaining values.
            Click.Fire(ref SenderObject, ref TempZero, ref TempZero);
        }
#region Data Handling
        public abstract string DebugData();
        public abstract string DescriptiveData();
#endregion
        public bool SurfaceIsInArea(int X, int Y)
        {
            // Int32.MinValue in either coordinate counts as a hit regardless of bounds.
            if (X == Int32.MinValue || Y == Int32.MinValue)
            {
                return true;
            }
            // Edges are inclusive: with Left 10 and Width 100, X from 10 to 110 matches.
            return (X >= mbrLeft && X <= (mbrLeft + mbrWidth) && Y >= mbrTop && Y <= (mbrTop + mbrHeight));
        }
    }
}
