using System.Collections.Generic;
using GarveDex.Revit.InsertExtensions.Model.Base;

namespace GarveDex.Revit.InsertExtensions.Model.Hosts;

/// <summary>
/// Groups hosts that run on in one line (pipes of a run, parts of a layer) into host systems.
/// </summary>
public interface IElementHostSystemGrouper
{
    List<ElementHostSystem> GroupElementsIntoHostSystems(IEnumerable<ElementHost> elementHosts, double maximalDistance);
}
