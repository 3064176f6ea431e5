// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A placed family type (beam, column, stud, detail). The host gives it its type (SetTypeId), host element,
    /// structural type and orientation; it keeps the copings (cuts by other beams) added to and removed from it.
    /// </summary>
    public partial class FamilyInstance : Instance
    {
        private readonly List<ElementId> _copings = new List<ElementId>();

        public FamilySymbol Symbol
        {
            get => Document?.GetElement(GetTypeId()) as FamilySymbol;
            set => ChangeTypeId(value.Id);
        }

        /// <summary>Stand-in: settable so the host can give the instance its host element.</summary>
        public Element Host { get; set; }

        /// <summary>Stand-in: settable so the host can give the instance its structural type.</summary>
        public StructuralType StructuralType { get; set; } = StructuralType.NonStructural;

        /// <summary>Stand-in: settable so the host can give the instance its orientation.</summary>
        public XYZ FacingOrientation { get; set; }
        public XYZ HandOrientation { get; set; }

        /// <summary>Cuts this instance with another one (a coping); false when it already cuts it.</summary>
        public bool AddCoping(FamilyInstance cutter)
        {
            if (cutter == null || cutter.Id == Id || _copings.Contains(cutter.Id)) return false;
            _copings.Add(cutter.Id);
            Changed(() => _copings.Remove(cutter.Id));
            return true;
        }

        public bool RemoveCoping(FamilyInstance cutter)
        {
            if (cutter == null || !_copings.Remove(cutter.Id)) return false;
            Changed(() => _copings.Add(cutter.Id));
            return true;
        }

        /// <summary>The ids of the instances that cope this one (those still in the document).</summary>
        public ICollection<ElementId> GetCopingIds() => _copings.Where(id => Document?.GetElement(id) != null).ToList();

        internal override bool DependsOn(ElementId id) => base.DependsOn(id) || Host?.Id == id;
    }
}
