// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public partial class WallSweep : Element
    {
        /// <summary>Stand-in: the walls the sweep runs along, given by the host.</summary>
        public List<ElementId> HostIds { get; } = new List<ElementId>();

        public IList<ElementId> GetHostIds() => new List<ElementId>(HostIds);
    }
}
