// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Views of an assembly, in the assembly's coordinates (AssemblyInstance.GetTransform): each view's crop box is
    /// the box around the assembly's members seen in the view's frame.
    /// </summary>
    public static class AssemblyViewUtils
    {
        public static ViewSection CreateDetailSection(Document document, ElementId assemblyInstanceId, AssemblyDetailViewOrientation viewOrientation)
        {
            var frame = Frame((AssemblyInstance)document.GetElement(assemblyInstanceId), viewOrientation);
            var view = View.Create(document, new ViewSection(), ViewType.DetailSection, ElementId.InvalidElementId, frame, MembersBox(document, assemblyInstanceId, frame), viewOrientation.ToString());
            view.AssociatedAssemblyInstanceId = assemblyInstanceId;
            view.CropBoxActive = true;
            return view;
        }

        /// <summary>An orthographic 3D view of the assembly, its section box around the members.</summary>
        public static View3D Create3DOrthographic(Document document, ElementId assemblyInstanceId)
        {
            var view = View3D.CreateIsometric(document, ElementId.InvalidElementId);
            view.AssociatedAssemblyInstanceId = assemblyInstanceId;
            var box = MembersBox(document, assemblyInstanceId, Transform.Identity);
            if (box != null) view.SetSectionBox(box);
            view.IsSectionBoxActive = box != null;
            return view;
        }

        public static ViewSchedule CreatePartList(Document document, ElementId assemblyInstanceId) => Schedule(document, assemblyInstanceId, "Part List");

        public static ViewSchedule CreateMaterialTakeoff(Document document, ElementId assemblyInstanceId) => Schedule(document, assemblyInstanceId, "Material Takeoff");

        public static ViewSheet CreateSheet(Document document, ElementId assemblyInstanceId, ElementId titleBlockId)
        {
            var sheet = ViewSheet.Create(document);
            sheet.AssociatedAssemblyInstanceId = assemblyInstanceId;
            return sheet;
        }

        /// <summary>A schedule of the assembly's members: of their category when they share one.</summary>
        private static ViewSchedule Schedule(Document document, ElementId assemblyInstanceId, string name)
        {
            var view = View.Create(document, new ViewSchedule(), ViewType.Schedule, ElementId.InvalidElementId, Transform.Identity, null, name);
            view.AssociatedAssemblyInstanceId = assemblyInstanceId;
            var categoryIds = ((AssemblyInstance)document.GetElement(assemblyInstanceId)).GetMemberIds().Select(id => document.GetElement(id).Category?.Id).Distinct().ToList();
            if (categoryIds.Count == 1 && categoryIds[0] != null) view.Definition.CategoryId = categoryIds[0];
            return view;
        }

        /// <summary>The frame of a view of the assembly: right, up and view directions in its coordinates (right x up = view direction).</summary>
        private static Transform Frame(AssemblyInstance assembly, AssemblyDetailViewOrientation orientation)
        {
            var t = assembly.GetTransform();
            XYZ right, up;
            switch (orientation)
            {
                case AssemblyDetailViewOrientation.ElevationTop:
                case AssemblyDetailViewOrientation.HorizontalDetail: right = t.BasisX; up = t.BasisY; break;
                case AssemblyDetailViewOrientation.ElevationBottom: right = t.BasisX.Negate(); up = t.BasisY; break;
                case AssemblyDetailViewOrientation.ElevationBack: right = t.BasisX.Negate(); up = t.BasisZ; break;
                case AssemblyDetailViewOrientation.ElevationLeft: right = t.BasisY.Negate(); up = t.BasisZ; break;
                case AssemblyDetailViewOrientation.ElevationRight:
                case AssemblyDetailViewOrientation.DetailSectionA: right = t.BasisY; up = t.BasisZ; break;
                default: right = t.BasisX; up = t.BasisZ; break;
            }
            return new Transform(t) { BasisX = right, BasisY = up, BasisZ = right.CrossProduct(up) };
        }

        /// <summary>The box around the members' boxes in the frame's coordinates, or null when they have none.</summary>
        private static BoundingBoxXYZ MembersBox(Document document, ElementId assemblyInstanceId, Transform frame) =>
            View.BoxInFrame(frame, ((AssemblyInstance)document.GetElement(assemblyInstanceId)).GetMemberIds()
                .Select(id => document.GetElement(id).get_BoundingBox(null)).Where(b => b != null)
                .SelectMany(b => new[] { b.Min.X, b.Max.X }.SelectMany(x => new[] { b.Min.Y, b.Max.Y }.SelectMany(y => new[] { new XYZ(x, y, b.Min.Z), new XYZ(x, y, b.Max.Z) }))));

        /// <summary>A schedule of the assembly's members of the category.</summary>
        public static ViewSchedule CreateSingleCategorySchedule(Document document, ElementId assemblyInstanceId, ElementId scheduleCategoryId)
        {
            var view = Schedule(document, assemblyInstanceId, "Schedule");
            view.Definition.CategoryId = scheduleCategoryId;
            return view;
        }
    }
}
