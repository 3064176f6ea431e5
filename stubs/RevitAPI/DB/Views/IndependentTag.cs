// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>A tag of an element in a view; its head is its location point.</summary>
    public partial class IndependentTag : Element
    {
        private ElementId _taggedElementId;

        public static IndependentTag Create(Document document, ElementId ownerDBViewId, Reference referenceToTag, bool addLeader,
            TagMode tagMode, TagOrientation tagOrientation, XYZ pnt) =>
            document.New(new IndependentTag { _taggedElementId = referenceToTag.ElementId, OwnerViewId = ownerDBViewId, Location = new LocationPoint(pnt) });

        public XYZ TagHeadPosition
        {
            get => ((LocationPoint)Location).Point;
            set => ((LocationPoint)Location).Point = value;
        }

        internal override bool DependsOn(ElementId id) => base.DependsOn(id) || OwnerViewId == id || _taggedElementId == id;
    }
}
