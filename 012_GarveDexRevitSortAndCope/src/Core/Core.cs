#region Imports
using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using GarveDex.ElementUtils;
using GarveDex.Revit.Licensing;
using GarveDex.Revit.SortAndCope.ExternalCommands;
#endregion

namespace GarveDex.Revit.SortAndCope.Core
{
    /// <summary>
    /// Runs the operation a command names in action, behind the licence check.
    /// </summary>
    /// 
    /// <class>Core</class>
    /// 
    /// <remarks>Each command sets uiApp, action and actionParam, calls Start and returns Result.</remarks>
    public class Core
    {
        public UIApplication uiApp;
        public string action;
        public string actionParam;
        public Result Result = Result.Failed;

        /// <summary>
        /// Title of the messages the operations show.
        /// </summary>
        public static string FormProgressTitle => CurrentComponent.Component.DisplayName;

        /// <summary>
        /// Checks the licence, then runs the action. A refused licence leaves Result at Failed.
        /// </summary>
        public void Start()
        {
            if (!LicenseCheck.Check(CurrentComponentId.Id, FormProgressTitle))
                return;

            Result = Run();
        }

        private Result Run()
        {
            switch (action)
            {
                case "Cope": return ExternalCommandCope.CopeSelected(uiApp);
                case "ChangeCopingDistance": return new ExternalCommandChangeCopingDistance().ChangeCopingDistance(new Dictionary<string, object>(), uiApp);
                case "CopingAlong": return ExternalCommandCopingAlong.CopingAlong(uiApp);
                case "CopingAlong1": return ExternalCommandCopingAlong2.CopingAlong2(false, uiApp);
                case "CopingAlong2": return ExternalCommandCopingAlong2.CopingAlong2(true, uiApp);
                case "CopingBetween": return ExternalCommandCopingBetween.CopingBetween(uiApp);
                case "CopingSelected": return ExternalCommandCopingSelected.CopingSelected(uiApp);
                case "CopingTruss": return new ExternalCommandCopingTruss(uiApp).CopingAlong();
                case "RemoveCopings": return ExternalCommandRemoveCopings.RemoveCopings(uiApp);
                case "CopingColumns": return ExternalCommandCopingColumns.CopingColumns(uiApp);
                case "Coping2Columns": return ExternalCommandCopingColumns.Coping2Columns(uiApp);
                case "CopingColumns2Beams": return ExternalCommandCopingColumns.CopingColumns2Beams(uiApp);
                default: return Result.Failed;
            }
        }

        public static bool isBeam(FamilyInstance instance)
        {
            return instance.isBeam();
        }

        public static double Tangent(double angle)
        {
            return Math.Tan(angle);
        }

        /// <summary>
        /// Extension that brings the joist's end to the far side of the main beam:
        /// halfWidth of the main beam at a right angle, more when the two meet askew.
        /// </summary>
        public static double CalculateDelta(Line mainLine, Line joistLine, double halfWidth, FamilyInstance joist)
        {
            var angle = mainLine.Direction.AngleTo(joistLine.Direction);
            if (Math.Abs(angle - Math.PI / 2) <= 0.001)
                return halfWidth;

            if (angle > Math.PI / 2)
                angle = Math.PI - angle;

            return halfWidth / Math.Sin(angle) + joist.GetBeamBTransformed() / 2 / Tangent(angle);
        }
    }
}
