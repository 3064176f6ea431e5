using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using Ac.Mui;
using GarveDex.ElementUtils;
using GarveDex.Geometry;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Revit.SortAndCope.Forms;
using GarveDex.Revit.SortAndCope.Properties;
using GarveDex.Revit.SortAndCope.Utilities;
using GarveDex.Revit.UnitUtilities;
using GarveDex.Utilities.Extensions;

namespace GarveDex.Revit.SortAndCope.ExternalCommands
{
    /// <tag>
    /// CopeColumns, Coping_2_Columns, ColumnsShape
    /// </tag>
    /// 
    /// <class>Command</class>
    /// 
    /// <remarks>Copings between structural columns and the beams that meet them</remarks>
    /// 
    /// <automation>No</automation>
    public class ExternalCommandCopingColumns
    {
        /// <summary>
        /// Fit other columns to structure: every column of the project is coped by the beams that meet it.
        /// </summary>
        public static Result CopingColumns(UIApplication uiApp)
        {
            var doc = uiApp.ActiveUIDocument.Document;
            return Cope(doc, GetAll(doc, BuiltInCategory.OST_StructuralColumns), GetAll(doc, BuiltInCategory.OST_StructuralFraming));
        }

        /// <summary>
        /// Add copings to columns: the selected beams are coped by the columns they meet.
        /// </summary>
        public static Result Coping2Columns(UIApplication uiApp)
        {
            var doc = uiApp.ActiveUIDocument.Document;
            return Cope(doc, GetSelected(uiApp.ActiveUIDocument, BuiltInCategory.OST_StructuralFraming), GetAll(doc, BuiltInCategory.OST_StructuralColumns));
        }

        /// <summary>
        /// Fit selected columns to beams: the selected columns are coped by the beams they meet.
        /// </summary>
        public static Result CopingColumns2Beams(UIApplication uiApp)
        {
            var doc = uiApp.ActiveUIDocument.Document;
            return Cope(doc, GetSelected(uiApp.ActiveUIDocument, BuiltInCategory.OST_StructuralColumns), GetAll(doc, BuiltInCategory.OST_StructuralFraming));
        }

        private static List<FamilyInstance> GetAll(Document doc, BuiltInCategory category)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).OfCategory(category).Cast<FamilyInstance>().ToList();
        }

        private static List<FamilyInstance> GetSelected(UIDocument uiDoc, BuiltInCategory category)
        {
            return SelectionUtils.GetSelectionElements(uiDoc).OfType<FamilyInstance>()
                .Where(x => x.Category.Id.IntOrLong() == (long)category).ToList();
        }

        /// <summary>
        /// An element's axis: its location line, or for a vertical column (a location point) the line through its
        /// point from its base (base level and offset) to its top (top level and offset).
        /// </summary>
        private static Line GetAxis(FamilyInstance element)
        {
            if (!(element.Location is LocationPoint location))
                return (element.Location as LocationCurve)?.Curve as Line;

            var baseLevel = element.Document.GetElement(element.GetParameter(BuiltInParameter.FAMILY_BASE_LEVEL_PARAM)?.AsElementId()) as Level;
            var topLevel = element.Document.GetElement(element.GetParameter(BuiltInParameter.FAMILY_TOP_LEVEL_PARAM)?.AsElementId()) as Level;
            if (baseLevel == null || topLevel == null)
                return null;

            var bottom = baseLevel.Elevation + element.GetParameterValueAsDoubleNotNullable(BuiltInParameter.FAMILY_BASE_LEVEL_OFFSET_PARAM);
            var top = topLevel.Elevation + element.GetParameterValueAsDoubleNotNullable(BuiltInParameter.FAMILY_TOP_LEVEL_OFFSET_PARAM);
            return Line.CreateBound(new XYZ(location.Point.X, location.Point.Y, bottom), new XYZ(location.Point.X, location.Point.Y, top));
        }

        /// <summary>
        /// Each element of coped gets a coping by every element of coping whose axis meets its own.
        /// </summary>
        private static Result Cope(Document doc, List<FamilyInstance> coped, List<FamilyInstance> coping)
        {
            if (coped.Count == 0)
            {
                UtilitiesSortCope.ShowMessage("message007", Core.Core.FormProgressTitle);
                return Result.Succeeded;
            }

            var parameters = new Dictionary<string, object>();
            parameters["CopingDistanceTo"] = Convert.ToDouble(RegistryConfig.LoadLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceTo", "0")).Document_Length_DUT_FromApi(doc);
            var form = new GetCopingDistanceForm(doc, ref parameters);
            var dialogResult = form.ShowDialog();
            parameters = form.m_params;
            form.Dispose();
            if (dialogResult != DialogResult.OK)
                return Result.Cancelled;

            var copingDistance = Convert.ToDouble(parameters["CopingDistanceTo"]).Document_Length_DUT_ToApi(doc);
            RegistryConfig.SaveLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceTo", Convert.ToString(copingDistance));

            var transaction = new Transaction(doc, Localization.GetString("commandCope2Columns"));
            transaction.Start();
            foreach (var element in coped)
            {
                var line = GetAxis(element);
                foreach (var other in coping)
                {
                    var otherLine = GetAxis(other);
                    if (line == null || otherLine == null || IntersectionUtils.GetIntersections(line, otherLine, out _) != SetComparisonResult.Overlap)
                        continue;

                    element.AddCoping(other);
                    ParameterUtilsAc.GetParameter(element, BuiltInParameter.STRUCTURAL_COPING_DISTANCE)?.Set(copingDistance);
                }
            }
            transaction.Commit();

            return Result.Succeeded;
        }
    }
}
