// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>A view placed on a sheet; its box center is its location on the sheet.</summary>
    public partial class Viewport : Element
    {
        private ViewportRotation _rotation;

        public ElementId SheetId { get; private set; }
        public ElementId ViewId { get; private set; }

        public static Viewport Create(Document document, ElementId viewSheetId, ElementId viewId, XYZ point) =>
            document.New(new Viewport { SheetId = viewSheetId, ViewId = viewId, OwnerViewId = viewSheetId, Location = new LocationPoint(point) });

        public XYZ GetBoxCenter() => ((LocationPoint)Location).Point;

        public void SetBoxCenter(XYZ newCenterPoint) => ((LocationPoint)Location).Point = newCenterPoint;

        public ViewportRotation Rotation
        {
            get => _rotation;
            set { var old = _rotation; _rotation = value; Changed(() => _rotation = old); }
        }

        internal override bool DependsOn(ElementId id) => base.DependsOn(id) || SheetId == id || ViewId == id;
    }
}
