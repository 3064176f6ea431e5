// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class IndependentTag
    {
        /// <summary>A tag of the referenced element, drawn in the view with its head at the point.</summary>
        public static IndependentTag Create(Document document, ElementId ownerDBViewId, Reference referenceToTag, bool addLeader, TagMode tagMode, TagOrientation tagOrientation, XYZ pnt)
        {
            return document.Add(new IndependentTag { OwnerViewId = ownerDBViewId, TagHeadPosition = pnt });
        }

        /// <summary>Where the tag's head stands.</summary>
        public XYZ TagHeadPosition { get; set; }
    }
}
