// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>An element that holds a material's physical properties.</summary>
    public class PropertySetElement : Element
    {
        private readonly StructuralAsset _asset;

        public PropertySetElement(StructuralAsset asset) { _asset = asset; }

        public StructuralAsset GetStructuralAsset() => _asset;
    }

    /// <summary>A material's structural properties: its density in kilograms a cubic foot.</summary>
    public class StructuralAsset
    {
        public double Density { get; set; }
    }
}
