using Autodesk.Revit.UI;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FloorPlus.Commands.Assembly;
using GarveDex.Revit.FloorPlus.Commands.IdenticalHosts;
using GarveDex.Revit.FloorPlus.Commands.Modify;
using GarveDex.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;

namespace GarveDex.Revit.FloorPlus
{
    public partial class Core
    {
        /// <summary>
        /// Runs the framing engine's entry point of the action, with the floor tool's settings in force.
        /// </summary>
        partial void RunAction(ref Result result)
        {
            var uiDoc = UiApp.ActiveUIDocument;
            FloorToolIdentity.SetStaticFields(uiDoc.Document);
            try
            {
                switch (Action)
                {
                    case nameof(cFramingConfiguration): result = MultiHostMiscServices.OpenFramingConfigurationWindow(uiDoc.Document); break;
                    case nameof(cModifyFrame): result = MultiHostMiscServices.ModifyFrame(uiDoc); break;
                    case nameof(cModifyMultipleFrames): result = MultiHostMiscServices.ModifyMultipleFrames(uiDoc); break;
                    case nameof(cModifyStructuralConnections): result = MultiHostMiscServices.ModifyMultipleConnections(uiDoc); break;
                    case nameof(cChangeFramingParametersDEBUG): result = MultiHostMiscServices.PromptToChangeFramingParameters(uiDoc); break;
                    case nameof(cChageWallJoinTParametersDEBUG): result = MultiHostMiscServices.PromptToChangeWallJoin(uiDoc); break;
                    case nameof(cSaveFramingAsConfiguration): result = MultiHostMiscServices.SaveConfigFromFrame(uiDoc); break;
                    case nameof(cSaveOpeningConfiguration): result = MultiHostMiscServices.SaveOpeningConfigFromFrame(uiDoc); break;
                    case nameof(cSelectFrameHostsInLevel): result = MultiHostSelectionService.SelectFramedHostInFramesByLevel(uiDoc); break;
                    case nameof(cSelectSameFramesInLevel): result = MultiHostSelectionService.SelectSameFramesByLevel(uiDoc); break;
                    case nameof(cOpenSheet): result = OpenAssemblySheetView.PromptToOpenAssemblySheetView(uiDoc, true); break;
                    case nameof(cCopyFrame): result = CopyToFrameService.CopyAndAddToFrame(uiDoc); break;
                    case nameof(cFrameSimilarAllLayers): result = SimilarHostFramer.PromptToFrameIdentical(uiDoc, TransactionName, true); break;
                }
            }
            finally
            {
                FloorToolIdentity.UnSetStaticFields();
            }
        }
    }
}
