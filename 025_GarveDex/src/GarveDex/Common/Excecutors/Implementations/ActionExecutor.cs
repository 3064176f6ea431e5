using System;
using System.Collections.Concurrent;
using Autodesk.Revit.UI;
using GarveDex.Common.Excecutors.Interfaces;

namespace GarveDex.Common.Excecutors.Implementations
{
    /// <summary>
    /// Runs actions in Revit's API context: a modeless window queues them here, and Revit runs the queue through an
    /// external event when it is idle.
    /// </summary>
    public class ActionExecutor : IExecutor<Action>, IExternalEventHandler
    {
        private readonly ConcurrentQueue<Action> _actions = new ConcurrentQueue<Action>();
        private readonly ExternalEvent _externalEvent;

        /// <param name="uiApp">The application whose idle time runs the actions.</param>
        public ActionExecutor(UIApplication uiApp)
        {
            _externalEvent = ExternalEvent.Create(this);
        }

        public void Execute(Action work)
        {
            if (work == null)
            {
                return;
            }
            _actions.Enqueue(work);
            _externalEvent.Raise();
        }

        public void Execute(UIApplication app)
        {
            while (_actions.TryDequeue(out Action action))
            {
                action();
            }
        }

        public string GetName() => nameof(ActionExecutor);
    }
}
