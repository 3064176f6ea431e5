// Stand-in for the XAML behaviors library (Interaction.Triggers, EventTrigger, TriggerAction),
// written from this project's XAML and code; not the library's code.
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    public static class Interaction
    {
        private static readonly DependencyProperty TriggersProperty = DependencyProperty.RegisterAttached(
            "ShadowTriggers", typeof(TriggerCollection), typeof(Interaction), new PropertyMetadata(null));

        /// <summary>The triggers of an element; XAML adds to this collection, each trigger is attached to the element.</summary>
        public static TriggerCollection GetTriggers(DependencyObject obj)
        {
            var triggers = (TriggerCollection)obj.GetValue(TriggersProperty);
            if (triggers == null)
            {
                triggers = new TriggerCollection(obj);
                obj.SetValue(TriggersProperty, triggers);
            }
            return triggers;
        }
    }

    public class TriggerCollection : Collection<TriggerBase>
    {
        private readonly DependencyObject _owner;

        internal TriggerCollection(DependencyObject owner) => _owner = owner;

        protected override void InsertItem(int index, TriggerBase item)
        {
            base.InsertItem(index, item);
            item.Attach(_owner);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Detach();
            base.RemoveItem(index);
        }
    }

    public abstract class TriggerAction
    {
        public abstract void Invoke(object parameter);
    }

    public abstract class TriggerBase
    {
        public DependencyObject AssociatedObject { get; private set; }

        public Collection<TriggerAction> Actions { get; } = new Collection<TriggerAction>();

        /// <summary>
        /// Any element is accepted here, unlike the library, which throws InvalidOperationException
        /// when a trigger attached to one element is attached to another; the actions here are not
        /// attached to the element either.
        /// </summary>
        public void Attach(DependencyObject obj)
        {
            AssociatedObject = obj;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached() { }

        protected virtual void OnDetaching() { }

        protected void InvokeActions(object parameter)
        {
            foreach (TriggerAction action in Actions) action.Invoke(parameter);
        }
    }

    /// <summary>Runs its actions when the associated element raises the event named <see cref="EventName"/>.</summary>
    public class EventTrigger : TriggerBase
    {
        private EventInfo _event;
        private Delegate _handler;

        public string EventName { get; set; }

        protected override void OnAttached()
        {
            // The event is always looked up on the associated element; the library's trigger can
            // listen on a SourceObject or SourceName instead, which this stub lacks.
            _event = AssociatedObject.GetType().GetEvent(EventName ?? "Loaded");
            if (_event == null)
                throw new ArgumentException($"{AssociatedObject.GetType().Name} has no event {EventName}");
            _handler = Delegate.CreateDelegate(_event.EventHandlerType, this,
                typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance));
            _event.AddEventHandler(AssociatedObject, _handler);
        }

        protected override void OnDetaching()
        {
            _event?.RemoveEventHandler(AssociatedObject, _handler);
        }

        private void OnEvent(object sender, EventArgs e) => InvokeActions(e);
    }
}

namespace Microsoft.Xaml.Behaviors.Media
{
    /// <summary>Plays the sound at <see cref="Source"/> when invoked.</summary>
    public class PlaySoundAction : TriggerAction
    {
        public Uri Source { get; set; }

        public override void Invoke(object parameter)
        {
            if (Source == null) return;
            var player = new System.Windows.Media.MediaPlayer();
            player.Open(Source);
            player.Play();
        }
    }
}
