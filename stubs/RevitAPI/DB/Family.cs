// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class Family : Element
    {
        /// <summary>Stand-in: settable so the host can give the family its placement type.</summary>
        public FamilyPlacementType FamilyPlacementType { get; set; }
    }
}
