/*
 * Hanger inserter for a run of hosts. It inherits all placement logic from FabricationPartInserter
 * and overrides only the host lookup.
 */
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using GarveDex.Revit.InsertExtensions.Model.Base;
using GarveDex.Revit.InsertExtensions.Model.DTOs;
using GarveDex.Revit.InsertExtensions.Model.Interfaces;
using FabricationPart = Autodesk.Revit.DB.FabricationPart;
using Line = Autodesk.Revit.DB.Line;

namespace GarveDex.Revit.InsertExtensions.Insertion.Inserters;

public class FabricationPartSystemDetailInserter : FabricationPartInserter
{
    private ElementHostSystem _elementHostSystem;

    public FabricationPartSystemDetailInserter(ElementHostSystem elementHostSystem,
        IDetailsLayouter detailsLayouter,
        SDRule rule) :
        base(elementHostSystem, detailsLayouter, rule)
    {
        _elementHostSystem = elementHostSystem;
    }

    /// <summary>
    /// InsertPointDetail calls this for each insertion location, so hangers attach to the host the
    /// system returns for that point instead of the constructor's host.
    /// </summary>
    protected override ElementHost GetElementHost(XYZ insertionPoint)
    {
        return _elementHostSystem.GetElementHost(insertionPoint);
    }
}
