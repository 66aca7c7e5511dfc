using System;
using System.Collections.Generic;

namespace TsPlatform
{
    public class TsEvent
    {
        private List<EventHandler> mbrHandlers = new List<EventHandler>();
        private TelveTix.TsObject mbrParentRecord;

        public delegate void EventFiredWithParameter(ref object Param1);

        public abstract class EventHandler
        {
            public enum enmEventType { Standard, FiresNotifications }

            public object ParentObject;

            public virtual void EventFired() { }
            public virtual void EventFired(ref object Param1) { }
            public virtual void EventFired(ref object Param1, ref object Param2) { }
            public virtual void EventFired(ref object Param1, ref object Param2, ref object Param3) { }
            public virtual void EventFired(int X, int Y) { }
        }

        private class ActionHandler : EventHandler
        {
            private Action mbrAction;
            public ActionHandler(Action action) { mbrAction = action; }
            public override void EventFired() { mbrAction(); }
            public override void EventFired(ref object Param1) { mbrAction(); }
            public override void EventFired(ref object Param1, ref object Param2) { mbrAction(); }
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3) { mbrAction(); }
        }

        private class ParameterHandler : EventHandler
        {
            private EventFiredWithParameter mbrAction;
            public ParameterHandler(EventFiredWithParameter action) { mbrAction = action; }
            public override void EventFired() { object Param1 = null; mbrAction(ref Param1); }
            public override void EventFired(ref object Param1) { mbrAction(ref Param1); }
            public override void EventFired(ref object Param1, ref object Param2) { mbrAction(ref Param1); }
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3) { mbrAction(ref Param1); }
        }

        // The owners state how many parameters they fire the event with; the Fire overload used decides it
        public TsEvent(int NumberOfParameters = 0)
        {
        }

        public TsEvent(bool FiresNotifications)
        {
        }

        public void setParentRecord(TelveTix.TsObject ParentRecord)
        {
            mbrParentRecord = ParentRecord;
        }

        public TelveTix.TsObject AddEventHandler(EventHandler Handler)
        {
            lock (mbrHandlers) mbrHandlers.Add(Handler);
            return mbrParentRecord;
        }

        public TelveTix.TsObject AddEventHandler(EventHandler Handler, object Parent)
        {
            Handler.ParentObject = Parent;
            return AddEventHandler(Handler);
        }

        public TelveTix.TsObject AddEventHandler(Action Handler)
        {
            return AddEventHandler(new ActionHandler(Handler));
        }

        public TelveTix.TsObject AddEventHandler(EventFiredWithParameter Handler)
        {
            return AddEventHandler(new ParameterHandler(Handler));
        }

        public void RemoveEventHandler(EventHandler Handler)
        {
            lock (mbrHandlers) mbrHandlers.Remove(Handler);
        }

        public void ClearEventHandlers()
        {
            lock (mbrHandlers) mbrHandlers.Clear();
        }

        // A copy, so handlers may add or remove handlers while the event fires
        private EventHandler[] Handlers()
        {
            lock (mbrHandlers) return mbrHandlers.ToArray();
        }

        public void Fire()
        {
            foreach (EventHandler handler in Handlers()) handler.EventFired();
        }

        public void Fire(ref object Param1)
        {
            foreach (EventHandler handler in Handlers()) handler.EventFired(ref Param1);
        }

        public void Fire(ref object Param1, ref object Param2)
        {
            foreach (EventHandler handler in Handlers()) handler.EventFired(ref Param1, ref Param2);
        }

        public void Fire(ref object Param1, ref object Param2, ref object Param3)
        {
            foreach (EventHandler handler in Handlers()) handler.EventFired(ref Param1, ref Param2, ref Param3);
        }

        public void Fire(int X, int Y)
        {
            foreach (EventHandler handler in Handlers()) handler.EventFired(X, Y);
        }
    }
}
