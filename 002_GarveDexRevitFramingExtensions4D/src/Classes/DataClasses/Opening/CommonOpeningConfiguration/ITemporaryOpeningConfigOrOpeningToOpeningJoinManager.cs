using Autodesk.Revit.DB.Structure;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.CommonOpeningConfiguration
{
    /// <summary>
    /// The controls of the opening configuration or the opening-to-opening join that the dialog edits for the moment;
    /// they offer the types of the material chosen.
    /// </summary>
    public interface ITemporaryOpeningConfigOrOpeningToOpeningJoinManager
    {
        void RefreshControls(StructuralMaterialType mt);
    }
}
