/*
 * Creates one Revit assembly view for an assembly from a single view configuration item, then
 * applies that item's settings to it through SetViewByConfig. Three view types found by predicate
 * checks (detail sections A and B and the plan detail) are handled first. Every other type goes
 * through a switch that picks a creation call, mostly CreateDetailSection with a fixed
 * orientation. Errors go to the assembly error log instead of being thrown.
 */
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms.AssemblyErrorReport;
using GarveDex.Revit.FramingExtensions4D.Resources.ML;
using GarveDex.WorkshopDrawings.Assembly.Log;
using GarveDex.ElementUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Views;

public static class AssemblyViewCreator
{
    #region Methods

    /// <summary>
    /// Returns null for a view type not handled below. After an exception it returns whatever view
    /// had been created before it, possibly without its configuration applied.
    /// </summary>
    public static Autodesk.Revit.DB.View CreateAssemblyView(Document doc, ElementId assId,
        AssemblyViewConfigItem config, AssemblyViewConfig assemblyConfig, AssemblyData assemblyData)
    {
        View view = null;
        try
        {
            // Cleared when one of the three predicate branches creates the view, so the switch
            // below runs only when none of them matched.
            var restOfConfiguration = true;
            if (config.AssemblieViewType.IsDetailSectionA())
            {
                restOfConfiguration = false;
                view = AssemblyViewUtils.CreateDetailSection(doc, assId, AssemblyDetailViewOrientation.DetailSectionA);
                config.SetViewByConfig(view, assemblyConfig, assemblyData);
            }
            else if (config.AssemblieViewType.IsDetailSectionB())
            {
                restOfConfiguration = false;
                view = AssemblyViewUtils.CreateDetailSection(doc, assId, AssemblyDetailViewOrientation.DetailSectionB);
                config.SetViewByConfig(view, assemblyConfig, assemblyData);
            }
            else if (config.AssemblieViewType.IsPlanDetail())
            {
                restOfConfiguration = false;
                view = AssemblyViewUtils.CreateDetailSection(doc, assId, AssemblyDetailViewOrientation.HorizontalDetail);
                config.SetViewByConfig(view, assemblyConfig, assemblyData);
            }

            if (restOfConfiguration)
            {
                switch (config.AssemblieViewType)
                {
                   
                    case RevitAssemblyViewType.CreateMaterialTakeoff:
                        view = AssemblyViewUtils.CreateMaterialTakeoff(doc, assId);
                        config.SetViewByConfig(view, assemblyConfig, assemblyData);
                        break;
                    case RevitAssemblyViewType.CreatePartList:
                        view = AssemblyViewUtils.CreatePartList(doc, assId);
                        config.SetViewByConfig(view, assemblyConfig, assemblyData);
                        break;
                    // A sheet is created only when IsCreateViewOrCreateFreeView allows an assembly
                    // view; otherwise view stays null.
                    case RevitAssemblyViewType.CreateSheet:
                        var item = config as AssemblyViewSheetConfigItem;
                        // Stays null unless the item is a sheet configuration item, in which case
                        // its title block id is looked up in the document.
                        ElementId tid = null;
                        if (config.IsCreateViewOrCreateFreeView(WorkshopViewType.AssemblyView))
                        {
                            if (item != null)
                            {
                                tid = item.GetTitleBlockId(doc);
                            }

                            var vs = AssemblyViewUtils.CreateSheet(doc, assId, tid);
                            config.SetViewByConfig(vs, assemblyConfig, assemblyData);
                            // Sheet numbering runs after SetViewByConfig, using the assembly
                            // instance fetched by its id.
                            AssemblyViewSheetConfigItem.SetSheetNumberStatic(vs,
                                CollectorUtils.GetElement(doc, assId) as AssemblyInstance, item);
                            view = vs;
                            // A title block that is named but whose lookup gave InvalidElementId
                            // is logged as a sheet warning, and the sheet is still returned.
                            if (item != null && !string.IsNullOrWhiteSpace(item.TitleBlockName) && tid == ElementId.InvalidElementId)
                            {
                                AssemblyErrorLoger.Log(ReportItemType.SheetIssue, view,
                                    string.Format(
                                        SmartAssembliesML.GetString(SmartAssemblies.warnTitleBlockNotFoundInCurentProject),
                                        item.TitleBlockFullName));
                            }
                        }

                        break;
                    case RevitAssemblyViewType.Create3DOrthographic:
                        view = AssemblyViewUtils.Create3DOrthographic(doc, assId);
                        config.SetViewByConfig(view, assemblyConfig, assemblyData);
                        break;


                    // Each of these cases maps its view type to the fixed orientation shown; for
                    // example, CutA0 gives ElevationLeft, and ElevationLeft gives ElevationTop.
                    case RevitAssemblyViewType.CutB90:
                        view = AssemblyViewUtils.CreateDetailSection(doc, assId, AssemblyDetailViewOrientation.ElevationBack);
                        config.SetViewByConfig(view, assemblyConfig, assemblyData);
                        break;
                    case RevitAssemblyViewType.TopOfPlate:
                        view = AssemblyViewUtils.CreateDetailSection(doc, assId, AssemblyDetailViewOrientation.ElevationBottom);
                        config.SetViewByConfig(view, assemblyConfig, assemblyData);
                        break;
                    case RevitAssemblyViewType.CutA90:
                        view = AssemblyViewUtils.CreateDetailSection(doc, assId, AssemblyDetailViewOrientation.ElevationFront);
                        config.SetViewByConfig(view, assemblyConfig, assemblyData);
                        break;
                    case RevitAssemblyViewType.CutA0:
                        view = AssemblyViewUtils.CreateDetailSection(doc, assId, AssemblyDetailViewOrientation.ElevationLeft);
                        config.SetViewByConfig(view, assemblyConfig, assemblyData);
                        break;
                    case RevitAssemblyViewType.ElevationBack:
                        view = AssemblyViewUtils.CreateDetailSection(doc, assId, AssemblyDetailViewOrientation.ElevationRight);
                        config.SetViewByConfig(view, assemblyConfig, assemblyData);
                        break;
                    case RevitAssemblyViewType.ElevationLeft:
                        view = AssemblyViewUtils.CreateDetailSection(doc, assId, AssemblyDetailViewOrientation.ElevationTop);
                        config.SetViewByConfig(view, assemblyConfig, assemblyData);
                        break;


                    // Schedules are built by FrameAssemblyUtilities from the item rather than by
                    // AssemblyViewUtils.
                    case RevitAssemblyViewType.SchelduleWall:
                        view = FrameAssemblyUtilities.CreateSingleSchedule(doc, assId, config);
                        config.SetViewByConfig(view, assemblyConfig, assemblyData);
                        break;
                }
            }
        }
        catch (System.Exception ex)
        {
            // view is still null here when creation itself failed.
            AssemblyErrorLoger.Log(ReportItemType.SheetIssue, view, ex.Message);
        }

        return view;
    }

    #endregion
}
