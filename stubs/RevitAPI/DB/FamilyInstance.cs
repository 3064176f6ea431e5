// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A placed family type (beam, column, stud, detail). The host gives it its type (SetTypeId), host element,
    /// structural type and orientation (a column's base level is its level); it keeps the copings (cuts by other beams) added to and removed from it.
    /// </summary>
    public class FamilyInstance : Instance, IExtension
    {
        private List<ElementId> _copings = new List<ElementId>();
        private bool[] _extended = new bool[2];
        private bool _workPlaneFlipped;

        public FamilySymbol Symbol => Document?.GetElement(GetTypeId()) as FamilySymbol;

        /// <summary>Stand-in: settable so the host can give the instance its host element.</summary>
        public Element Host { get; set; }

        /// <summary>Stand-in: settable so the host can give the instance its structural type.</summary>
        public StructuralType StructuralType { get; set; } = StructuralType.NonStructural;

        /// <summary>Stand-in: settable so the host can give the instance its structural usage.</summary>
        public StructuralInstanceUsage StructuralUsage { get; set; }

        /// <summary>Stand-in: settable so the host can nest the instance in another one.</summary>
        public FamilyInstance SuperComponent { get; set; }

        /// <summary>The MEP side of the instance: its connectors (the host gives them).</summary>
        public MEPModel MEPModel { get; } = new MEPModel();

        /// <summary>The instances nested in this one: those whose SuperComponent it is.</summary>
        public ICollection<ElementId> GetSubComponentIds() =>
            Document?.Elements.OfType<FamilyInstance>().Where(i => i.SuperComponent == this).Select(i => i.Id).ToList() ?? new List<ElementId>();

        /// <summary>Stand-in: settable so the host can give a face-hosted instance its face.</summary>
        public Reference HostFace { get; set; }

        private XYZ _hand, _facing;

        /// <summary>The instance's X and Y axes: those the host gave (stand-in setters), else its location's rotation.</summary>
        public XYZ HandOrientation { get => _hand ?? base.GetTransform().BasisX; set => _hand = value; }
        public XYZ FacingOrientation { get => _facing ?? base.GetTransform().BasisY; set => _facing = value; }

        public bool CanFlipWorkPlane => Symbol?.Family?.FamilyPlacementType == FamilyPlacementType.WorkPlaneBased;

        public bool IsWorkPlaneFlipped
        {
            get => _workPlaneFlipped;
            set { var old = _workPlaneFlipped; _workPlaneFlipped = value; Changed(() => _workPlaneFlipped = old); }
        }

        /// <summary>The end extensions of a framing member (beams and braces); null for other instances.</summary>
        public IExtension ExtensionUtility => StructuralType == StructuralType.Beam || StructuralType == StructuralType.Brace ? this : null;

        void IExtension.set_Extended(int end, bool extended)
        {
            var old = _extended[end];
            _extended[end] = extended;
            Changed(() => _extended[end] = old);
        }

        /// <summary>Its location with the hand and facing orientations as X and Y axes.</summary>
        public override Transform GetTransform()
        {
            var transform = base.GetTransform();
            transform.BasisX = HandOrientation;
            transform.BasisY = FacingOrientation;
            transform.BasisZ = HandOrientation.CrossProduct(FacingOrientation);
            return transform;
        }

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

        /// <summary>Its own geometry, else its type's geometry placed by its transform.</summary>
        internal override IList<GeometryObject> GeometryObjects()
        {
            var symbolGeometry = Symbol?.get_Geometry(null);
            if (Geometry.Count > 0 || symbolGeometry == null) return Geometry;
            return new List<GeometryObject> { new GeometryInstance(Document, Symbol.Id, symbolGeometry, GetTransform()) };
        }

        /// <summary>A copy keeps the host and type; it is coped by nothing and its ends are not extended.</summary>
        internal override Element CopyWith(Transform transform)
        {
            var copy = (FamilyInstance)base.CopyWith(transform);
            copy._copings = new List<ElementId>();
            copy._extended = new bool[2];
            return copy;
        }

        internal override Parameter DerivedParameter(BuiltInParameter parameterId)
        {
            switch (parameterId)
            {
                case BuiltInParameter.HOST_ID_PARAM: return ReadOnlyParameter(parameterId, StorageType.ElementId, Host?.Id ?? ElementId.InvalidElementId);
                case BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM: return ReadOnlyParameter(parameterId, StorageType.String, Symbol?.FamilyName);
                case BuiltInParameter.FAMILY_BASE_LEVEL_PARAM when StructuralType == StructuralType.Column: return ReadOnlyParameter(parameterId, StorageType.ElementId, LevelId);
                default: return null;
            }
        }

        internal override bool DependsOn(ElementId id) => base.DependsOn(id) || Host?.Id == id || SuperComponent?.Id == id;

        /// <summary>The references of the family's planes of the type; the stand-in's families define none.</summary>
        public IList<Reference> GetReferences(FamilyInstanceReferenceType referenceType) => new List<Reference>();

        public bool CanFlipFacing => true;

        public bool FacingFlipped { get; private set; }

        /// <summary>Turns the instance's facing side over.</summary>
        public bool flipFacing()
        {
            FacingOrientation = FacingOrientation.Negate();
            FacingFlipped = !FacingFlipped;
            return true;
        }
    }
}
