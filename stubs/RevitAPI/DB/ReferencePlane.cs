// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public class ReferencePlane : Element
    {
        /// <summary>The plane the reference plane stands in (Creation.Document.NewReferencePlane).</summary>
        internal Plane Plane { get; set; }

        public Reference GetReference() => new Reference(this, Plane);
    }
}
