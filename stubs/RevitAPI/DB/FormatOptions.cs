// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>How values of a spec are shown: their unit.</summary>
    public partial class FormatOptions
    {
        private readonly ForgeTypeId _unitTypeId;

        public FormatOptions(ForgeTypeId unitTypeId) { _unitTypeId = unitTypeId; }

        public ForgeTypeId GetUnitTypeId() => _unitTypeId;
    }
}
