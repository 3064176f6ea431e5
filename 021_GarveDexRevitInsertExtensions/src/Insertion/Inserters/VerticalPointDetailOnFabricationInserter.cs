using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using GarveDex.Revit.InsertExtensions.Model.Base;
using GarveDex.Revit.InsertExtensions.Model.Interfaces;

namespace GarveDex.Revit.InsertExtensions.Insertion.Inserters;

/// <summary>
/// Places details on a vertical fabrication run: each turned towards the element it connects (the base's
/// vertical MEP placement), on the run's solid.
/// </summary>
public class VerticalPointDetailOnFabricationInserter : PointDetailOnFabricationInserter
{
    public VerticalPointDetailOnFabricationInserter(ElementHost elementHost, IDetailsLayouter detailLayouter, SDRule rule)
        : base(elementHost, detailLayouter, rule)
    {
    }
}
