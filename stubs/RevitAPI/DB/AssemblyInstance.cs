// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A named group of member elements; its members know it by their AssemblyInstanceId.</summary>
    public partial class AssemblyInstance : Element
    {
        private string _typeName = "";

        /// <summary>The assembly type's name (the name of the assembly in the browser).</summary>
        public string AssemblyTypeName
        {
            get => _typeName;
            set { var old = _typeName; _typeName = value ?? ""; Changed(() => _typeName = old); }
        }

        public ICollection<ElementId> GetMemberIds() =>
            Document.Elements.Where(e => e.AssemblyInstanceId == Id).Select(e => e.Id).ToList();

        /// <summary>Whether an assembly of these elements can be named by the category: it must be the category of one of them.</summary>
        public static bool IsValidNamingCategory(Document document, ElementId namingCategory, ICollection<ElementId> assemblyMemberIds) =>
            assemblyMemberIds.Select(document.GetElement).Any(e => e?.Category?.Id == namingCategory);

        /// <summary>Makes the elements members of a new assembly, named after the naming category ("Structural Framing" 1, 2, ...).</summary>
        public static AssemblyInstance Create(Document document, ICollection<ElementId> assemblyMemberIds, ElementId namingCategoryId)
        {
            var members = assemblyMemberIds.Select(document.GetElement).ToList();
            if (members.Count == 0 || members.Any(e => e == null || e.AssemblyInstanceId != ElementId.InvalidElementId))
                throw new ArgumentException("The elements can't be put in a new assembly.");
            var category = Category.GetCategory(document, namingCategoryId);
            int number = document.Elements.OfType<AssemblyInstance>().Count() + 1;
            var assembly = document.New(new AssemblyInstance
            {
                Category = document.Settings.Categories[BuiltInCategory.OST_Assemblies],
                _typeName = (category?.Name ?? "Assembly") + " " + number
            });
            foreach (var member in members) member.SetAssemblyInstanceId(assembly.Id);
            return assembly;
        }

        private Transform _transform;

        /// <summary>Its frame as set (SetTransform); else at the middle of the bottom of its members' box, with the model's axes.</summary>
        public Transform GetTransform()
        {
            if (_transform != null) return new Transform(_transform);
            var boxes = GetMemberIds().Select(Document.GetElement).Select(e => e.get_BoundingBox(null)).Where(b => b != null).ToList();
            var transform = Transform.Identity;
            if (boxes.Count > 0)
                transform.Origin = new XYZ((boxes.Min(b => b.Min.X) + boxes.Max(b => b.Max.X)) / 2, (boxes.Min(b => b.Min.Y) + boxes.Max(b => b.Max.Y)) / 2, boxes.Min(b => b.Min.Z));
            return transform;
        }

        public void SetTransform(Transform transform) { var old = _transform; _transform = new Transform(transform); Changed(() => _transform = old); }

        /// <summary>Makes the elements members of this assembly.</summary>
        public void AddMemberIds(ICollection<ElementId> memberIds)
        {
            foreach (var member in memberIds.Select(Document.GetElement).Where(e => e != null)) member.SetAssemblyInstanceId(Id);
        }

        /// <summary>Dissolves the assembly: its members are kept, in no assembly, and the assembly is deleted.</summary>
        public ICollection<ElementId> Disassemble()
        {
            var members = GetMemberIds();
            foreach (var member in members.Select(Document.GetElement)) member.SetAssemblyInstanceId(ElementId.InvalidElementId);
            Document.Delete(Id);
            return members;
        }

        /// <summary>An assembly goes by its type's name.</summary>
        public override string Name
        {
            get => AssemblyTypeName;
            set => AssemblyTypeName = value;
        }
    }
}
