// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class View
    {
        public void UnhideElements(ICollection<ElementId> elementIds)
        {
            var removed = elementIds.Where(_hiddenElementIds.Remove).ToList();
            Changed(() => _hiddenElementIds.UnionWith(removed));
        }
    }
}
