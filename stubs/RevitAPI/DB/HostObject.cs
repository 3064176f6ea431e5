// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class HostObject : Element
    {
        /// <summary>The openings and family instances hosted by this element (the flags choose which kinds Revit would add; the stand-in has no shadows or embedded walls).</summary>
        public IList<ElementId> FindInserts(bool addRectOpenings, bool includeShadows, bool includeEmbeddedWalls, bool includeSharedEmbeddedInserts) =>
            Document.Elements.Where(e => (e is FamilyInstance fi && fi.Host?.Id == Id) || (addRectOpenings && e is Opening o && o.Host?.Id == Id))
                .Select(e => e.Id).ToList();
    }
}
