// Stand-in for the Revit API (RevitAPIUI.dll), written from this project's calls; not Autodesk's code.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.UI
{
    public interface IExternalEventHandler
    {
        void Execute(UIApplication app);
        string GetName();
    }

    public enum ExternalEventRequest { Accepted, Pending, Denied, TimedOut }

    /// <summary>A request a modeless window makes; Revit runs its handler when it is idle, the host after the command.</summary>
    public class ExternalEvent : IDisposable
    {
        static readonly List<ExternalEvent> Raised = new List<ExternalEvent>();
        readonly IExternalEventHandler _handler;

        ExternalEvent(IExternalEventHandler handler) { _handler = handler; }

        public static ExternalEvent Create(IExternalEventHandler handler) => new ExternalEvent(handler);

        public ExternalEventRequest Raise()
        {
            if (Raised.Contains(this))
                return ExternalEventRequest.Pending;
            Raised.Add(this);
            return ExternalEventRequest.Accepted;
        }

        /// <summary>Stand-in: what Revit does when idle, runs the handlers of the events raised, in order.</summary>
        public static void ExecuteRaised(UIApplication application)
        {
            var raised = Raised.ToArray();
            Raised.Clear();
            foreach (var e in raised)
                e._handler.Execute(application);
        }

        public void Dispose() { Raised.Remove(this); }
    }
}
