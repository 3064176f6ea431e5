using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    public enum GeometryCutJoinType
    {
        None,
        CutGeometry
    }

    /// <summary>
    /// The detail a rule places: its family type, the category it is, whether it is turned over (reverse beam)
    /// and whether it cuts the host.
    /// </summary>
    public class DetailSettings
    {
        public ElementId FamilySymbolId { get; set; } = ElementId.InvalidElementId;

        public SelectCategory SelectCategory { get; set; }

        public bool ReverseBeam { get; set; }

        public GeometryCutJoinType GeometryCutJoinType { get; set; }
    }
}
