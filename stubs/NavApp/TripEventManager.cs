// Stands in for the NavApp's com.zenmefen.navapp.TripEventManager: keeps the trip events added along the active route and answers their listeners.
using System.Collections.Generic;
using System.Linq;
using Com.Zenmefen.Navapp;
using Java.Interop;
using static ZenmeFen.NavApp.Jvm;

namespace ZenmeFen.NavApp
{
    [JavaSide("com/zenmefen/navapp/TripEventManager")]
    public class TripEventManager
    {
        readonly NavAppClient client;
        readonly List<TripEvent> events = new List<TripEvent>();
        readonly List<ITripEventListener> listeners;

        internal TripEventManager(NavAppClient client)
        {
            this.client = client;
            listeners = client.Listeners<ITripEventListener>();
        }

        public void addEvent(int offset, int length, object attributes, ITripEventModifyListener listener) => Set(new TripEvent(), offset, length, attributes, listener);

        public void modifyEvent(TripEvent tripEvent, int offset, int length, object attributes, ITripEventModifyListener listener)
        {
            if (Known(tripEvent, listener)) Set(tripEvent, offset, length, attributes, listener);
        }

        public void removeEvent(TripEvent tripEvent, ITripEventModifyListener listener)
        {
            if (!Known(tripEvent, listener)) return;
            events.Remove(tripEvent);
            var removed = Peer<ITripEvent>(tripEvent);
            listener?.OnElementRemoved(removed);
            foreach (var l in listeners.ToArray()) l.OnEventRemoved(removed);
        }

        public void removeAllEvents(ITripEventModifyListener listener)
        {
            events.Clear();
            listener?.OnAllElementsRemoved();
            foreach (var l in listeners.ToArray()) l.OnAllEventsRemoved();
        }

        public void getAllEvents(ITripEventListListener listener) => listener.OnTripEvent(events.Select(Peer<ITripEvent>).ToList());
        public void registerTripEventListener(ITripEventListener listener) => listeners.Add(listener);
        public void unregisterTripEventListener(ITripEventListener listener) => listeners.Remove(listener);

        /// <summary>Places the event on the active route (offset and length in metres must lie within it).</summary>
        void Set(TripEvent tripEvent, int offset, int length, object attributes, ITripEventModifyListener listener)
        {
            Trip trip = client.Trips.Active;
            var error = trip == null ? ModifyResult.NO_ACTIVE_ROUTE : offset < 0 || length < 0 || offset + length > trip.Length ? ModifyResult.OUT_OF_RANGE : null;
            if (error != null) { listener?.OnModifyError(Peer<TripEventModifyResult>(error)); return; }
            (tripEvent.Offset, tripEvent.Length, tripEvent.Attributes) = (offset, length, attributes);
            if (events.Contains(tripEvent)) { listener?.OnElementModified(Peer<ITripEvent>(tripEvent)); return; }
            events.Add(tripEvent);
            listener?.OnElementAdded(Peer<ITripEvent>(tripEvent));
        }

        bool Known(TripEvent tripEvent, ITripEventModifyListener listener)
        {
            if (tripEvent != null && events.Contains(tripEvent)) return true;
            listener?.OnModifyError(Peer<TripEventModifyResult>(ModifyResult.UNKNOWN_EVENT));
            return false;
        }
    }
}
