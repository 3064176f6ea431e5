/*
 * Declares the view configuration a workshop manager exposes. It covers settings lookup for a
 * given view, loading dimensioning, tagging and view templates from a document, and a front/back
 * reversal flag for a framing host.
 */
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop
{
    public interface IViewConfig
    {
        IViewConfigItem GetIViewParameters(Autodesk.Revit.DB.View v);

        /// <summary>
        /// allTemplatesTag defaults to null, so callers may pass only the dimensioning templates.
        /// </summary>
        void SetAllDimensioningAndTaggingTemplates(List<GuidAndName> allTemplates , Document doc , List<GuidAndName> allTemplatesTag = null);

        void SetAllViewTemplates(Document doc);

        bool GetReverseFrontBackViews(FramingHost frameHost);
    }
}
