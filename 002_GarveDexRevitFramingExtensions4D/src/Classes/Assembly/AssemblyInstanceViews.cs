/*
 * Sorts a list of Revit views into separate lists of sections, elevations and plan details, then
 * exposes them again as one sequence. The constructor stores the views and classifies them at once
 * with Init, using the type that AssemblyViewConfigItem.GetViewType reports for each view.
 * GetAllDimensionableViews reads the lists that Init filled.
 */
using System.Collections.Generic;
using System.Linq;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly;

public class AssemblyInstanceViews
{
    public List<View> AllViews = [];
    public List<ViewSection> ViewSectionA = [];
    public List<ViewSection> ViewSectionB = [];
    public List<ViewSection> ViewSectionLeft = [];
    public List<ViewSection> ViewSectionRight = [];
    public List<ViewSection> ElevationFront = [];
    public List<ViewSection> ElevationBack = [];
    public List<ViewSection> ElevationTop = [];
    public List<ViewSection> ElevationBottom = [];
    public List<ViewSection> ElevationPlan = [];

    /// <summary>
    /// Init runs here, so the lists are filled as soon as the object exists. Call Init again after
    /// replacing AllViews.
    /// </summary>
    public AssemblyInstanceViews(List<View> allViews)
    {
        AllViews = allViews;
        Init();
    }
    public void Init()
    {
        // Each spread materializes its Cast inside the try, so a matched view that is not a
        // ViewSection throws here. The empty catch then skips the remaining assignments, and those
        // later lists keep the contents they had before this call.
        try
        {
            ViewSectionA = [.. AllViews.FindAll(x => AssemblyViewConfigItem.GetViewType(x).IsDetailSectionA()).Cast<ViewSection>()];

            ViewSectionB = [.. AllViews.FindAll(x => AssemblyViewConfigItem.GetViewType(x).IsDetailSectionB()).Cast<ViewSection>()];

            ViewSectionLeft = [.. AllViews.FindAll(x => AssemblyViewConfigItem.GetViewType(x) == RevitAssemblyViewType.ViewSection_Left).Cast<ViewSection>()];

            ViewSectionRight = [.. AllViews.FindAll(x => AssemblyViewConfigItem.GetViewType(x) == RevitAssemblyViewType.ViewSection_Right).Cast<ViewSection>()];

            ElevationFront = [.. AllViews.FindAll(x => AssemblyViewConfigItem.GetViewType(x) == RevitAssemblyViewType.Elevation_Front).Cast<ViewSection>()];

            ElevationBack = [.. AllViews.FindAll(x => AssemblyViewConfigItem.GetViewType(x) == RevitAssemblyViewType.Elevation_Back).Cast<ViewSection>()];

            ElevationTop = [.. AllViews.FindAll(x => AssemblyViewConfigItem.GetViewType(x) == RevitAssemblyViewType.Elevation_Top).Cast<ViewSection>()];

            ElevationBottom = [.. AllViews.FindAll(x => AssemblyViewConfigItem.GetViewType(x) == RevitAssemblyViewType.Elevation_Bottom).Cast<ViewSection>()];
            ElevationPlan = [.. AllViews.FindAll(x => AssemblyViewConfigItem.GetViewType(x).IsPlanDetail()).Cast<ViewSection>()];
        }
        catch { }
    }

    /// <summary>
    /// Yields the lists lazily in the fixed order A, B, left, right, front, back, top, bottom,
    /// plan, so it reflects their contents at enumeration time.
    /// </summary>
    public IEnumerable<ViewSection> GetAllDimensionableViews()
    {
        IEnumerable<List<ViewSection>> viewSections = [ViewSectionA, ViewSectionB, ViewSectionLeft, ViewSectionRight,
            ElevationFront, ElevationBack, ElevationTop, ElevationBottom, ElevationPlan];

        foreach (List<ViewSection> views in viewSections)
        {
            // The fields are public and may be set to null, so a null list is skipped instead of
            // enumerated.
            if (views == null)
                continue;
            foreach (ViewSection viewSection in views)
            {

                yield return viewSection;
            }
        }
    }

}
