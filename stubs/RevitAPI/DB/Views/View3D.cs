// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>A 3D view: its orientation (eye, up and forward directions), section box and lock.</summary>
    public partial class View3D : View
    {
        private BoundingBoxXYZ _sectionBox;
        private bool _isSectionBoxActive;
        private bool _isLocked;

        public View3D() { ViewType = ViewType.ThreeD; }

        /// <summary>Stand-in: set for a perspective (camera) view; the host's views are isometric.</summary>
        public bool IsPerspective { get; set; }

        /// <summary>An isometric view of the model, looking down along (-1, 1, -1).</summary>
        public static View3D CreateIsometric(Document document, ElementId viewFamilyTypeId)
        {
            var view = Create(document, new View3D(), ViewType.ThreeD, viewFamilyTypeId, Transform.Identity, null, "3D View");
            view.Orient(new ViewOrientation3D(XYZ.Zero, new XYZ(1, -1, 2), new XYZ(-1, 1, -1)));
            return view;
        }

        public ViewOrientation3D GetOrientation() => new ViewOrientation3D(Origin, UpDirection, ViewDirection.Negate());

        public void SetOrientation(ViewOrientation3D newViewOrientation3D)
        {
            var old = GetOrientation();
            Orient(newViewOrientation3D);
            Changed(() => Orient(old));
        }

        public bool IsLocked => _isLocked;

        public bool CanBeLocked() => !IsTemplate;

        public void SaveOrientationAndLock() => Lock(true);

        public void Unlock() => Lock(false);

        public bool IsSectionBoxActive
        {
            get => _isSectionBoxActive;
            set { var old = _isSectionBoxActive; _isSectionBoxActive = value; Changed(() => _isSectionBoxActive = old); }
        }

        public void SetSectionBox(BoundingBoxXYZ boundingBoxXYZ)
        {
            var old = _sectionBox;
            _sectionBox = new BoundingBoxXYZ { Min = boundingBoxXYZ.Min, Max = boundingBoxXYZ.Max, Transform = boundingBoxXYZ.Transform };
            Changed(() => _sectionBox = old);
        }

        private void Lock(bool locked)
        {
            var old = _isLocked;
            _isLocked = locked;
            Changed(() => _isLocked = old);
        }

        /// <summary>The frame of the orientation: the view direction points back to the eye, right is up x view direction.</summary>
        private void Orient(ViewOrientation3D orientation)
        {
            var viewDirection = orientation.ForwardDirection.Negate().Normalize();
            var up = orientation.UpDirection.Subtract(viewDirection.Multiply(orientation.UpDirection.DotProduct(viewDirection))).Normalize();
            Frame = new Transform(Transform.Identity) { Origin = orientation.EyePosition, BasisX = up.CrossProduct(viewDirection), BasisY = up, BasisZ = viewDirection };
        }
    }
}
