// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A button of a fabrication service: the part types it places. The host gives them (stand-in members).</summary>
    public partial class FabricationServiceButton
    {
        public int ServiceId { get; set; }
        public List<ElementId> PartTypeIds { get; } = new List<ElementId>();

        public bool ContainsFabricationPartType(FabricationPartType partType) => PartTypeIds.Contains(partType.Id);
    }
}
