/*
 * Uses the active view as the calculation view when it is a 3D view, and records that view's
 * current detail level so cleanup finds nothing to restore.
 */
using GarveDex.ElementUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace GarveDex.Revit.Extentions.GravityPoint.Rebar;

public class DefaultSpecCasesSolidCalculator: NoSolidRebarMassBase
{
    public DefaultSpecCasesSolidCalculator(Document doc) : base(doc, true)
    {

    }

    protected override View3D? GetView()
    {
        _viewForCalculation = new Autodesk.Revit.UI.UIDocument(_doc).ActiveView as View3D;
        _existingViewDetailLevel = _viewForCalculation?.DetailLevel ?? _existingViewDetailLevel;
        return _viewForCalculation;
    }

    
}
