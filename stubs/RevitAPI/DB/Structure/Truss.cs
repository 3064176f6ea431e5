// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Structure
{
    /// <summary>A truss: its type and its members (beams) with their kind; the host gives the members (AddMember, a stand-in member).</summary>
    public partial class Truss : Element
    {
        private readonly Dictionary<ElementId, TrussMemberType> _members = new Dictionary<ElementId, TrussMemberType>();

        public TrussType TrussType => Document?.GetElement(GetTypeId()) as TrussType;

        public ICollection<ElementId> Members => _members.Keys.Where(id => Document?.GetElement(id) != null).ToList();

        /// <summary>Stand-in: makes the family instance a member of the truss.</summary>
        public void AddMember(ElementId memberId, TrussMemberType memberType) => _members[memberId] = memberType;

        public TrussMemberInfo GetTrussMemberInfo(ElementId elemId) =>
            _members.TryGetValue(elemId, out var type) ? new TrussMemberInfo { memberTypeKey = type } : null;

        /// <summary>A new truss of the type along the curve. Its members come from the type's layout, which only Revit computes: the stand-in's has none.</summary>
        public static Truss Create(Document document, ElementId trussTypeId, ElementId sketchPlaneId, Curve trussCurve)
        {
            var truss = new Truss { Location = new LocationCurve(trussCurve) };
            truss.SetTypeId(trussTypeId);
            return document.New(truss);
        }
    }
}
