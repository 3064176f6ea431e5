// Stand-in for Prism's event aggregator (Prism.Events), written from this project's calls; not Prism's code.
// Events are kept per type by the aggregator; subscribers are called in the order they subscribed.
using System;
using System.Collections.Generic;

namespace Prism.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out EventBase existing))
                {
                    existing = new TEventType();
                    _events.Add(typeof(TEventType), existing);
                }
                return (TEventType)existing;
            }
        }
    }

    public abstract class EventBase
    {
        private readonly List<Delegate> _subscribers = new List<Delegate>();

        protected void Add(Delegate action)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));
            // Subscribers are held by strong reference, unlike Prism, which by default keeps only
            // a weak reference to each subscriber so that it can still be collected.
            lock (_subscribers) _subscribers.Add(action);
        }

        protected void Remove(Delegate action)
        {
            lock (_subscribers)
            {
                int index = _subscribers.FindIndex(d => d.Equals(action));
                if (index >= 0) _subscribers.RemoveAt(index);
            }
        }

        protected Delegate[] Subscribers()
        {
            lock (_subscribers) return _subscribers.ToArray();
        }
    }

    public class PubSubEvent : EventBase
    {
        /// <summary>
        /// Returns nothing here, while Prism's Subscribe returns a SubscriptionToken.
        /// </summary>
        public void Subscribe(Action action) => Add(action);

        public void Unsubscribe(Action action) => Remove(action);

        public void Publish()
        {
            foreach (Action action in Subscribers()) action();
        }
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        public void Subscribe(Action<TPayload> action) => Add(action);

        public void Unsubscribe(Action<TPayload> action) => Remove(action);

        public void Publish(TPayload payload)
        {
            foreach (Action<TPayload> action in Subscribers()) action(payload);
        }
    }
}
