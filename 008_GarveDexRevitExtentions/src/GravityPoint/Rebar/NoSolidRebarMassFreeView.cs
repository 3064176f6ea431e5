/*
 * Picks a 3D view for rebar solid calculation: the active view if it is 3D, otherwise one returned
 * by CollectorUtils.GetView3D, otherwise a temporary view. An existing view has its detail level
 * saved and raised to Fine, and any failure to change it is ignored.
 */
using GarveDex.ElementUtils;
using GarveDex.Geometry;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace GarveDex.Revit.Extentions.GravityPoint.Rebar;

public class NoSolidRebarMassFreeView : NoSolidRebarMassBase
{
    public NoSolidRebarMassFreeView(Document doc) : base(doc, true)
    {

    }

    protected override View3D GetView()
    {
        View3D view = null;
        var activeView =  new Autodesk.Revit.UI.UIDocument(_doc).ActiveView as View3D;
        if( activeView != null)
        {
            view = activeView;
        }
        else
        {
            view = CollectorUtils.GetView3D(_doc, true) as View3D;
            
        }
        if (view == null)
        {
            // CreateTemporaryView here returns null, so when no 3D view is found the calculation
            // view stays null and rebar solids come back empty.
            _tempCreatedView = CreateTemporaryView();
            view = _tempCreatedView;
        }
        else
        {
            _existingViewDetailLevel = view.DetailLevel;
            try
            {
                view.DetailLevel = ViewDetailLevel.Fine;
                
            }
            catch
            {
            }
        }

        _viewForCalculation = view;

        return view;
    }

    protected override View3D? CreateTemporaryView()
    {
        return null;
    }
}
