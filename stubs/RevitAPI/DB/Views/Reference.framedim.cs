// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class Reference
    {
        /// <summary>True where both stand for the same element (through the same link) and the same geometry.</summary>
        public bool EqualTo(Reference other) =>
            other != null && ElementId == other.ElementId && LinkedElementId == other.LinkedElementId && ReferenceEquals(GeometryObject, other.GeometryObject);
    }
}
