using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FramingDimensioning.Plugin.Starts;
using GarveDex.Revit.Licensing;

namespace GarveDex.Revit.FloorPlus
{
    /// <summary>
    /// Runs the action of a FloorPlus command (its class name, as a rule) behind the licence check.
    /// </summary>
    public partial class Core
    {
        private readonly ICommandStart _commandStart;

        public Core()
        {
        }

        /// <summary>
        /// A Core that runs <paramref name="commandStart"/> as its action.
        /// </summary>
        public Core(UIApplication uiApp, ICommandStart commandStart, string transactionName)
        {
            UiApp = uiApp;
            _commandStart = commandStart;
            TransactionName = transactionName;
        }

        public UIApplication UiApp { get; set; }

        public string Action { get; set; }

        /// <summary>
        /// Name of the transaction group the action runs in.
        /// </summary>
        public string TransactionName { get; set; }

        /// <summary>
        /// False for an action that must run outside a transaction (one that opens a view).
        /// </summary>
        public bool IsStartTransaction { get; set; } = true;

        /// <summary>
        /// The CLT tool's callback, where the action is started from that tool.
        /// </summary>
        public System.Action CalledFromCLT { get; set; }

        public Result Result { get; private set; } = Result.Failed;

        /// <summary>
        /// Checks the licence, then runs the action; a refused licence leaves the Result Failed.
        /// </summary>
        public void Start()
        {
            if (!LicenseCheck.Check(CurrentComponentId.Id, CurrentComponent.Component.DisplayName))
            {
                Result = Result.Failed;
                return;
            }
            StartProtected();
        }

        /// <summary>
        /// Runs the action without the licence check, in a transaction group that is kept where the
        /// action succeeds and rolled back where it does not.
        /// </summary>
        public void StartProtected()
        {
            var result = Result.Failed;
            var group = IsStartTransaction ? new TransactionGroup(UiApp.ActiveUIDocument.Document, TransactionName) : null;
            group?.Start();
            try
            {
                if (_commandStart != null)
                {
                    result = _commandStart.Start(UiApp);
                }
                else
                {
                    RunAction(ref result);
                }
            }
            finally
            {
                if (group != null)
                {
                    if (result == Result.Succeeded)
                    {
                        group.Assimilate();
                    }
                    else
                    {
                        group.RollBack();
                    }
                }
            }
            Result = result;
        }

        /// <summary>
        /// The actions, in Core.Actions.cs: they run the framing engine (002), which stays out of the build
        /// until it compiles; until then no action runs and the Result stays Failed.
        /// </summary>
        partial void RunAction(ref Result result);

        public static string GetTooltip(string key)
        {
            return Localization.GetString(key + "Tooltip");
        }
    }
}
