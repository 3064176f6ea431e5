using System;
using System.Collections.Concurrent;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Common.Excecutors.Interfaces;
using GarveDex.Revit.Extentions.InsertElements;

namespace GarveDex.Common.Excecutors.Implementations
{
    /// <summary>
    /// Runs actions in Revit's API context: a modeless window queues them here, and Revit runs the queue through an
    /// external event when it is idle. Each runs, as a command's work does, in the one transaction (GlobalTransaction)
    /// that it may commit and start again between its steps, committed when it ends.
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
                var document = app?.ActiveUIDocument?.Document;
                if (document != null)
                {
                    GlobalTransaction.Transaction = new Transaction(document, GetName());
                    GlobalTransaction.StartTransaction();
                }
                try
                {
                    action();
                }
                finally
                {
                    GlobalTransaction.CommitOnlyTransaction();
                }
            }
        }

        public string GetName() => nameof(ActionExecutor);
    }
}
