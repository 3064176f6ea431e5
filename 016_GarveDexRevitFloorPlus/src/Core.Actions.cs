using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.Extentions.InsertElements;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Cut;

namespace GarveDex.Revit.FloorPlus
{
    public partial class Core
    {
        /// <summary>
        /// Runs the framing engine's entry point of the action, with the floor tool's settings in force, in the one
        /// transaction that the engine commits between its steps (none for an action that runs outside transactions).
        /// </summary>
        partial void RunAction(ref Result result)
        {
            var uiDoc = UiApp.ActiveUIDocument;
            FloorToolIdentity.SetStaticFields(uiDoc.Document);
            if (IsStartTransaction)
            {
                GlobalTransaction.Transaction = new Transaction(uiDoc.Document, TransactionName);
                GlobalTransaction.StartTransaction();
            }
            try
            {
                switch (Action)
                {
                    case nameof(cCutWithBeamEnds): result = new CutWithBeamEnds(uiDoc).CutBeamEnds(); break;
                    case nameof(cSelectSameFramesInLevel): result = MultiHostSelectionService.SelectSameFramesByLevel(uiDoc); break;
                    case nameof(cSelectFrameHostsInLevel): result = MultiHostSelectionService.SelectFramedHostInFramesByLevel(uiDoc); break;
                }
            }
            finally
            {
                GlobalTransaction.CommitOnlyTransaction();
                FloorToolIdentity.UnSetStaticFields();
            }
        }
    }
}
