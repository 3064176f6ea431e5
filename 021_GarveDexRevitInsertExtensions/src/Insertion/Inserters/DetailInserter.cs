using Autodesk.Revit.DB;
using GarveDex.Revit.InsertExtensions.Model.Base;
using GarveDex.Revit.InsertExtensions.Model.Interfaces;

namespace GarveDex.Revit.InsertExtensions.Insertion.Inserters;

/// <summary>
/// Places the details of a rule on the faces of one host.
/// </summary>
public class DetailInserter : DetailInserterBase
{
    protected ElementHost _elementHost;

    public DetailInserter(ElementHost elementHost, IDetailsLayouter detailLayouter)
        : base(elementHost, elementHost?.CurrentProjectDocument, detailLayouter)
    {
        _elementHost = elementHost;
    }

    protected override ElementHost GetElementHost(XYZ insertionPoint)
    {
        return _elementHost;
    }
}
