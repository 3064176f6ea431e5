/*
 * Vertical point-detail inserter for a run of fabrication hosts. It keeps the behaviour of
 * VerticalPointDetailOnFabricationInserter and replaces only the host lookup.
 */
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using GarveDex.Revit.InsertExtensions.Model.Base;
using GarveDex.Revit.InsertExtensions.Model.Interfaces;
using Line = Autodesk.Revit.DB.Line;

namespace GarveDex.Revit.InsertExtensions.Insertion.Inserters;

public class PointDetailOnFabricationVerticalSystemInserter : VerticalPointDetailOnFabricationInserter
{
    private readonly ElementHostSystem _elementHostSystem;

    public PointDetailOnFabricationVerticalSystemInserter(ElementHostSystem elementHostSystem,
        IDetailsLayouter detailsLayouter,
        SDRule rule) : base(elementHostSystem, detailsLayouter, rule)
    {
        _elementHostSystem = elementHostSystem;
    }

    /// <summary>
    /// Each insertion point resolves to the host the system returns for it, instead of the single
    /// host given at construction.
    /// </summary>
    protected override ElementHost GetElementHost(XYZ insertionPoint)
    {
        return _elementHostSystem.GetElementHost(insertionPoint);
    }
}
