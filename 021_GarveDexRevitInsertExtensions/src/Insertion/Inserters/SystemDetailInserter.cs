/*
 * Default inserter for a run of hosts. It hands the first host's CurrentProjectDocument to the
 * base class and resolves each insertion point to a host through the system.
 */
using Autodesk.Revit.DB;
using GarveDex.Revit.InsertExtensions.Model.Base;
using GarveDex.Revit.InsertExtensions.Model.Interfaces;
using Line = Autodesk.Revit.DB.Line;

namespace GarveDex.Revit.InsertExtensions.Insertion.Inserters;

public class SystemDetailInserter : DetailInserterBase
{
    private ElementHostSystem _elementHostSystem;

    /// <summary>
    /// First() throws when the system has no hosts, so an empty system cannot build this inserter.
    /// </summary>
    public SystemDetailInserter(ElementHostSystem elementHostSystem, IDetailsLayouter detailsLayouter) : base(
        elementHostSystem,
        elementHostSystem.ElementHosts.First().CurrentProjectDocument, detailsLayouter)
    {
        _elementHostSystem = elementHostSystem;
    }

    protected override ElementHost GetElementHost(XYZ insertionPoint)
    {
        return _elementHostSystem.GetElementHost(insertionPoint);
    }
}
