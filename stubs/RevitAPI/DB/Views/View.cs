// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A view: an element of its document with a name, type, scale, detail level, crop box and orientation
    /// (its frame: RightDirection, UpDirection and ViewDirection at Origin, ViewDirection pointing to the viewer).
    /// It keeps the elements and categories hidden in it and the graphic overrides set on it. Scale, detail level
    /// and the crop flags are its built-in parameters too, as in Revit. Drawing the view is Revit's work.
    /// </summary>
    public class View : Element
    {
        private BoundingBoxXYZ _cropBox;
        private ElementId _viewTemplateId = ElementId.InvalidElementId;
        private ViewDiscipline _discipline;
        private DisplayStyle _displayStyle;
        private readonly HashSet<ElementId> _hiddenElementIds = new HashSet<ElementId>();
        private readonly HashSet<ElementId> _temporaryHiddenIds = new HashSet<ElementId>();
        private readonly Dictionary<ElementId, OverrideGraphicSettings> _overrides = new Dictionary<ElementId, OverrideGraphicSettings>();

        public View()
        {
            AddParameter(new Parameter(BuiltInParameter.VIEW_SCALE, StorageType.Integer, 100));
            AddParameter(new Parameter(BuiltInParameter.VIEW_DETAIL_LEVEL, StorageType.Integer, (int)ViewDetailLevel.Coarse));
            AddParameter(new Parameter(BuiltInParameter.VIEWER_CROP_REGION, StorageType.Integer, 0));
            AddParameter(new Parameter(BuiltInParameter.VIEWER_CROP_REGION_VISIBLE, StorageType.Integer, 0));
        }

        public ViewType ViewType { get; internal set; }

        /// <summary>Two views of one type can't share a name (sheets can).</summary>
        public override string Name
        {
            get => base.Name;
            set
            {
                if (!(this is ViewSheet) && Document != null && Document.Elements.OfType<View>().Any(v => v != this && v.ViewType == ViewType && v.Name == value))
                    throw new ArgumentException("The name is already in use.");
                base.Name = value;
            }
        }

        /// <summary>The assembly whose view this is (AssemblyViewUtils), else invalid.</summary>
        public ElementId AssociatedAssemblyInstanceId { get; internal set; } = ElementId.InvalidElementId;

        /// <summary>Stand-in: settable so the host can give the document view templates.</summary>
        public bool IsTemplate { get; set; }

        /// <summary>The view's frame: origin, and right, up and view directions as its X, Y and Z bases.</summary>
        internal Transform Frame { get; set; } = Transform.Identity;

        public XYZ Origin => Frame.Origin;
        public XYZ RightDirection => Frame.BasisX;
        public XYZ UpDirection => Frame.BasisY;
        public XYZ ViewDirection => Frame.BasisZ;

        public int Scale
        {
            get => get_Parameter(BuiltInParameter.VIEW_SCALE).AsInteger();
            set => get_Parameter(BuiltInParameter.VIEW_SCALE).Set(value);
        }

        public ViewDetailLevel DetailLevel
        {
            get => (ViewDetailLevel)get_Parameter(BuiltInParameter.VIEW_DETAIL_LEVEL).AsInteger();
            set => get_Parameter(BuiltInParameter.VIEW_DETAIL_LEVEL).Set((int)value);
        }

        public bool CropBoxActive
        {
            get => get_Parameter(BuiltInParameter.VIEWER_CROP_REGION).AsInteger() != 0;
            set => get_Parameter(BuiltInParameter.VIEWER_CROP_REGION).Set(value ? 1 : 0);
        }

        public bool CropBoxVisible
        {
            get => get_Parameter(BuiltInParameter.VIEWER_CROP_REGION_VISIBLE).AsInteger() != 0;
            set => get_Parameter(BuiltInParameter.VIEWER_CROP_REGION_VISIBLE).Set(value ? 1 : 0);
        }

        /// <summary>The crop box in the view's own coordinates; its Transform is the view's frame. Null for a view without one.</summary>
        public BoundingBoxXYZ CropBox
        {
            get => _cropBox == null ? null : new BoundingBoxXYZ { Min = _cropBox.Min, Max = _cropBox.Max, Transform = new Transform(Frame) };
            set
            {
                var old = _cropBox;
                _cropBox = value == null ? null : new BoundingBoxXYZ { Min = value.Min, Max = value.Max };
                Changed(() => _cropBox = old);
            }
        }

        private (bool Horizontal, double First, double Second)? _cropSplit;

        /// <summary>How the crop region is split in two (ViewCropRegionShapeManager), or null.</summary>
        internal (bool Horizontal, double First, double Second)? CropSplit
        {
            get => _cropSplit;
            set { var old = _cropSplit; _cropSplit = value; Changed(() => _cropSplit = old); }
        }

        public ViewCropRegionShapeManager GetCropRegionShapeManager() => new ViewCropRegionShapeManager(this);

        public ElementId ViewTemplateId
        {
            get => _viewTemplateId;
            set { var old = _viewTemplateId; _viewTemplateId = value ?? ElementId.InvalidElementId; Changed(() => _viewTemplateId = old); }
        }

        public ViewDiscipline Discipline
        {
            get => _discipline;
            set { var old = _discipline; _discipline = value; Changed(() => _discipline = old); }
        }

        public DisplayStyle DisplayStyle
        {
            get => _displayStyle;
            set { var old = _displayStyle; _displayStyle = value; Changed(() => _displayStyle = old); }
        }

        /// <summary>Sheets and schedules are not drawn in a style or a discipline.</summary>
        public bool CanModifyDisplayStyle() => ViewType != ViewType.DrawingSheet && ViewType != ViewType.Schedule;

        public bool CanModifyViewDiscipline() => CanModifyDisplayStyle();

        public bool CanCategoryBeHidden(ElementId categoryId) => true;

        public void HideElements(ICollection<ElementId> elementIds) => Hide(_hiddenElementIds, elementIds);

        public void HideElementsTemporary(ICollection<ElementId> elementIds) => Hide(_temporaryHiddenIds, elementIds);

        public void HideCategoryTemporary(ElementId categoryId) => Hide(_temporaryHiddenIds, new[] { categoryId });

        /// <summary>Whether elements or categories are hidden temporarily in the view.</summary>
        public bool IsInTemporaryViewMode(TemporaryViewMode mode) => _temporaryHiddenIds.Count > 0;

        /// <summary>Whether the element, or its category, is hidden in the view (for good or for now).</summary>
        internal bool Hides(Element element) =>
            new[] { element.Id, element.Category?.Id }.Any(id => id != null && (_hiddenElementIds.Contains(id) || _temporaryHiddenIds.Contains(id)));

        public void SetElementOverrides(ElementId elementId, OverrideGraphicSettings overrideGraphicSettings)
        {
            _overrides.TryGetValue(elementId, out var old);
            _overrides[elementId] = overrideGraphicSettings;
            Changed(() => { if (old == null) _overrides.Remove(elementId); else _overrides[elementId] = old; });
        }

        private void Hide(HashSet<ElementId> set, IEnumerable<ElementId> ids)
        {
            var added = ids.Where(set.Add).ToList();
            Changed(() => set.ExceptWith(added));
        }

        /// <summary>Gives a view made by a Create method its type, frame, crop box and a name not yet taken, and adds it to the document.</summary>
        internal static T Create<T>(Document document, T view, ViewType viewType, ElementId typeId, Transform frame, BoundingBoxXYZ cropBox, string name) where T : View
        {
            view.ViewType = viewType;
            view.SetTypeId(typeId);
            view.Frame = new Transform(frame);
            view._cropBox = cropBox;
            var names = new HashSet<string>(document.Elements.OfType<View>().Select(v => v.Name));
            int number = 1;
            while (names.Contains(name + " " + number)) number++;
            view.Name = name + " " + number;
            return document.New(view);
        }

        /// <summary>The box of the points in the frame's coordinates, or null without points.</summary>
        internal static BoundingBoxXYZ BoxInFrame(Transform frame, IEnumerable<XYZ> points)
        {
            var local = points.Select(frame.Inverse.OfPoint).ToList();
            if (local.Count == 0) return null;
            return new BoundingBoxXYZ
            {
                Min = new XYZ(local.Min(p => p.X), local.Min(p => p.Y), local.Min(p => p.Z)),
                Max = new XYZ(local.Max(p => p.X), local.Max(p => p.Y), local.Max(p => p.Z))
            };
        }

        /// <summary>Ends the temporary hiding: what was hidden for the while shows again.</summary>
        public void DisableTemporaryViewMode(TemporaryViewMode mode) => _temporaryHiddenIds.Clear();

        public void UnhideElements(ICollection<ElementId> elementIds)
        {
            var removed = elementIds.Where(_hiddenElementIds.Remove).ToList();
            Changed(() => _hiddenElementIds.UnionWith(removed));
        }

        /// <summary>The view's type and name, as the project browser shows them ("DetailSection: Detail Section A 1").</summary>
        public string Title => ViewType + ": " + Name;

        /// <summary>Moves the view's frame (and so its crop box) as its viewer is rotated or moved.</summary>
        internal void Move(Transform transform)
        {
            var old = Frame;
            Frame = transform.Multiply(Frame);
            Changed(() => Frame = old);
        }
    }
}
