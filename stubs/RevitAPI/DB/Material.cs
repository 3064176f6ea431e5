// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class Material : Element
    {
        /// <summary>The property set element that holds the material's structural asset (its density).</summary>
        public ElementId StructuralAssetId { get; set; } = ElementId.InvalidElementId;
    }
}
