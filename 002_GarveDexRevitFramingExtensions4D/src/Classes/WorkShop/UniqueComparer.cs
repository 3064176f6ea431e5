/*
 * Decides whether two Revit views, a view and a view configuration item, or two configuration
 * items stand for the same assembly view. A match needs the same view type, the same template name
 * or template id, and the same view number. When the static IsFramingTool flag is set, the layer
 * type must match too, and GetEqualView hands the search to FramingAssemblyUtils instead. That
 * flag is global state that every comparison reads. Most comparisons catch any exception and
 * report false rather than failing the caller.
 */
using System;
using System.Collections.Generic;
using Ac.Mui;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop
{
    public static class UniqueComparer
    {

        /// <summary>
        /// Static and mutable, so it is shared by every caller and must be set before comparing.
        /// When true, most matches also require equal LayerType, and both GetEqualView overloads
        /// delegate to FramingAssemblyUtils.
        /// </summary>
        public static bool IsFramingTool = false;


        /// <summary>
        /// Returns the first view in sheetViews that matches the view from the template sheet, or
        /// null when none does, since List.Find returns default on no match.
        /// </summary>
        public static T GetEqualView<T>(List<T> sheetViews, T viewOnTemplateSheet) where T : View
        {
            if (IsFramingTool)
            {
                return FramingAssemblyUtils.FindFramingViewEqualToView(sheetViews, viewOnTemplateSheet);
            }
            else
            {
                // Both arguments are Views, so this resolves to IsEqual(View, View), which
                // compares persisted view info, view numbers and view templates.
                return sheetViews.Find(x => IsEqual(viewOnTemplateSheet, x));
            }
        }

        public static View GetEqualView(List<View> sheetViews, IViewConfigItem configItem)
        {
            if (IsFramingTool)
            {
                return FramingAssemblyUtils.FindFramingViewEqualToConfig(sheetViews, configItem);
            }
            else
            {
                // Resolves to IsEqual(IViewConfigItem, View), which derives the view type from the
                // view itself.
                return sheetViews.Find(x => IsEqual(configItem, x));
            }
        }

        public static Func<IViewConfigItem, IViewConfigItem, Document, bool>
            GetComparer()
        {
            // The method group binds to the private config-to-config IsEqual overload, the only
            // one taking two items and a Document.
            return GetComparerWithNoDuplicateSheetNames(IsEqual);
        }

        public static Func<IViewConfigItem, IViewConfigItem, Document, bool>
            GetComparerWithNoDuplicateSheetNames(Func<IViewConfigItem, IViewConfigItem, Document, bool> defaultComparer)
        {
            // Widens the given comparer so two sheet items also match when the first has a blank
            // sheet number prefix and postfix. For example, sheet items with different templates
            // match if x has neither prefix nor postfix. Only x is checked, so swapping the
            // arguments can change the result.
            return (x, y, z) => defaultComparer(x, y, z)
                                || (x.AssemblieViewType == y.AssemblieViewType
                                    && x.AssemblieViewType == RevitAssemblyViewType.Sheet
                                    && IsSheetNumberPrefixAndPostfixEmpty(x));
        }

        /// <summary>
        /// Whitespace-only values count as empty. Items that are not sheet config items always give
        /// false.
        /// </summary>
        public static bool IsSheetNumberPrefixAndPostfixEmpty(IViewConfigItem x)
        {
            if (x is AssemblyViewSheetConfigItem assemblyViewSheetConfigItem)
            {
                var postfixEmpty = string.IsNullOrWhiteSpace(assemblyViewSheetConfigItem.SheetNumberPostfix);
                var prefixEmpty = string.IsNullOrWhiteSpace(assemblyViewSheetConfigItem.SheetNumberPrefix);
                return postfixEmpty && prefixEmpty;
            }

            return false;
        }

        public static bool IsNoTemplateAndSheetNumberPrefixAndPostfixEmpty(AssemblyViewConfigItem x)
        {
            // True only when the item's view template id equals InvalidElementId (no template) and
            // its sheet prefix and postfix are both blank.
            return x?.ViewTemplate?.ViewTemplateId == ElementId.InvalidElementId && IsSheetNumberPrefixAndPostfixEmpty(x);
        }

        /// <summary>
        /// Has no try/catch. The two null checks come first, so the template and number helpers
        /// below never receive a null info from this method.
        /// </summary>
        internal static bool IsEqualFraming(AssemblyViewInfo infoFirst, AssemblyViewInfo infoSecond, View v0, View v1)
        {
            return infoFirst != null
                   && infoSecond != null
                   && infoFirst.AssemblieViewType == infoSecond.AssemblieViewType
                   && infoFirst.LayerType == infoSecond.LayerType
                   && IsExtendedDatasTemplatesEqual(infoFirst, infoSecond, v0, v1)
                   && IsViewNumbersEqual(infoFirst, infoSecond);
        }

        /// <summary>
        /// The view type comes from the view. Any exception, whether from GetViewType or from the
        /// comparison, yields false.
        /// </summary>
        public static bool IsEqual(IViewConfigItem x, View v)
        {
            try
            {

                RevitAssemblyViewType viewType = AssemblyViewConfigItem.GetViewType(v);
                return IsEqual(x, v, viewType);
            }
            catch
            {
            }
            return false;

        }

        /// <summary>
        /// Core matching of a config item against a real view; Title views never match. Schedules
        /// compare the template name stored in persisted info. Other views need equal template
        /// names: sheets then match on name or on sheet number, and other views match on view
        /// number. A sheet whose own template name is blank can still match a config that names
        /// one, through IsViewSheetsEqual.
        /// </summary>
        private static bool IsEqual(IViewConfigItem x, View v, RevitAssemblyViewType viewType)
        {
            try
            {
                if (viewType != RevitAssemblyViewType.Title && x.AssemblieViewType == viewType)
                {
                    // tn1 is the name of the view's own template, or for sheets the stored
                    // template sheet; tn2 is the name the config item resolves to. Both use the
                    // "number - name" form for sheets, so they compare directly.
                    string tn1 = GetTemplateName(v);
                    string tn2 = GetTemplateName(x, v.Document);
                    if (AssemblyViewTypeUtiltes.IsSchedule(x.AssemblieViewType))
                    {
                        // Schedules are matched on the template name recorded in persisted info,
                        // not on the view's current template. Without persisted info the method
                        // falls through to false.
                        var info = AssemblyViewInfo.GetPersisted(v);
                        if (info != null)
                        {
                            var name = info.GetViewTemplateName(v.Document, GetAllViewTemplates(v.Document));
                            if (tn2 == name && IsViewNumbersEqual(info, x))
                            {
                                if (IsFramingTool)
                                {
                                    return x.LayerType == info.LayerType;
                                }
                                return true;
                            }

                            return false;

                        }
                    }
                    else if (tn2 == tn1)
                    {
                        // Sheets whose names are equal and non-empty match with no further checks.
                        // When both names are blank, the sheet number or name decides.
                        if (v is ViewSheet)
                        {
                            if (string.IsNullOrWhiteSpace(tn2))
                            {
                                if (IsViewSheetsEqual(x, v))
                                {
                                    return true;
                                }
                            }
                            else
                            {
                                return true;
                            }
                        }
                        else
                        {
                            // The view number is read from persisted assembly info and, failing
                            // that, from smart-view info. With neither, configItemAssembly stays
                            // null and IsViewNumbersEqual gives false.
                            var info = AssemblyViewInfo.GetPersisted(v);
                            IViewConfigItem configItemAssembly = null;

                            if (info != null)
                            {
                                configItemAssembly = info.AssemblyViewConfigItem;
                            }
                            else
                            {
                                var smarViewInfo = SmartViewInfo<SmartViewConfigItem>.GetPersisted(v);
                                if (smarViewInfo != null)
                                {
                                    configItemAssembly = smarViewInfo.SmartViewConfigItem;
                                }
                            }

                            if (IsViewNumbersEqual(configItemAssembly, x))
                            {
                                if (IsFramingTool)
                                {
                                    // The layer type is stored only in assembly info, so in the
                                    // framing tool a view known only through smart-view info never
                                    // matches.
                                    if (info != null)
                                    {
                                        return x.LayerType == info.LayerType;
                                    }

                                    return false;
                                }

                                return true;
                            }
                        }
                    }

                    else if (v is ViewSheet && string.IsNullOrWhiteSpace(tn1) && !string.IsNullOrWhiteSpace(tn2))
                    {
                        // The sheet itself has no template name while the config expects one, so
                        // the match falls back to the sheet number prefix and postfix, or to the
                        // view name.
                        if (IsViewSheetsEqual(x, v))
                        {
                            return true;
                        }
                    }
                }
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// Supplies the document's template list, which the persisted info uses to turn its stored
        /// template into a name.
        /// </summary>
        private static List<ElementAndIdAndName> GetAllViewTemplates(Document document)
        {
            return AssemblyViewConfig.InitAllViewTemplates(document);
        }

        /// <summary>
        /// For sheet config items, the sheet number must start with the prefix and end with the
        /// postfix. For example, prefix "A" and postfix "-01" match "A101-01". Empty strings match
        /// any sheet number. For other items, or when an exception is thrown (such as a null
        /// prefix), the view name is compared with the item's ViewName instead.
        /// </summary>
        private static bool IsViewSheetsEqual(IViewConfigItem x, View v)
        {
            try
            {
                if (x is AssemblyViewSheetConfigItem)
                {
                    var sheetItem = x as AssemblyViewSheetConfigItem;
                    
                    var endsWithPostfix = (v as ViewSheet).SheetNumber.EndsWith(sheetItem.SheetNumberPostfix);
                    var startsWithPrefix = (v as ViewSheet).SheetNumber.StartsWith(sheetItem.SheetNumberPrefix);
                    return endsWithPostfix&&startsWithPrefix;
                }
            }
            catch
            {
            }

            return v.GetViewName() == x.ViewName;
        }

        /// <summary>
        /// Config-to-config comparison used by GetComparer. Both the schedule branch and the
        /// general branch need equal template names and view numbers, plus equal layer type when
        /// IsFramingTool is set. Title items never match.
        /// </summary>
        private static bool IsEqual(IViewConfigItem x, IViewConfigItem y, Document doc)
        {
            try
            {
                if (x.AssemblieViewType != RevitAssemblyViewType.Title && x.AssemblieViewType == y.AssemblieViewType)
                {
                    string tn1 = GetTemplateName(x, doc);
                    string tn2;

                    if (AssemblyViewTypeUtiltes.IsSchedule(x.AssemblieViewType))
                    {
                        tn2 = GetTemplateName(y, doc);

                        if (tn1 == tn2 && IsViewNumbersEqual(x, y))
                        {
                            if (IsFramingTool)
                            {
                                return x.LayerType == y.LayerType;
                            }

                            return true;
                        }

                        return false;

                    }


                    tn2 = GetTemplateName(y, doc);


                    if (tn1 == tn2 && IsViewNumbersEqual(x, y))
                    {
                        if (IsFramingTool)
                        {
                            return x.LayerType == y.LayerType;
                        }

                        return true;
                    }
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Two views match when their persisted infos give the same view type, carry equal view
        /// numbers, and their templates agree. If either view lacks persisted info,
        /// IsViewNumbersEqual dereferences null, and the catch turns that into false. Layer type is
        /// not checked here.
        /// </summary>
        public static bool IsEqual(View v0, View v1)
        {
            try
            {
                var infoFirst = AssemblyViewInfo.GetPersisted(v0);
                var infoSecond = AssemblyViewInfo.GetPersisted(v1);
                var viewType0 = AssemblyViewConfigItem.GetViewType(infoFirst);
                var viewType1 = AssemblyViewConfigItem.GetViewType(infoSecond);
                if (viewType0 == viewType1
                    && IsViewNumbersEqual(infoFirst, infoSecond)
                    && IsViewTemplatesOfViewsEqual(v0, v1))
                {
                    return true;
                }
            }
            catch
            {
            }


            return false;
        }

        /// <summary>
        /// Within one document, template ids are compared directly. Across documents, ids are not
        /// comparable, so two views with no template match, and otherwise both templates must be
        /// found and carry the same name.
        /// </summary>
        public static bool IsViewTemplatesOfViewsEqual(View v0, View v1)
        {
            try
            {
                if (v0.Document.IsDocumentsEqual(v1.Document))
                {
                    return v0.ViewTemplateId == v1.ViewTemplateId;
                }

                if (v0.ViewTemplateId == ElementId.InvalidElementId && v1.ViewTemplateId == ElementId.InvalidElementId)
                {
                    return true;
                }

                Element tmplObject0 = CollectorUtils.GetElement(v0.Document, v0.ViewTemplateId);
                Element tmplObject1 = CollectorUtils.GetElement(v1.Document, v1.ViewTemplateId);
                if (tmplObject0 != null && tmplObject1 != null && tmplObject0.Name == tmplObject1.Name)
                {
                    return true;
                }


            }
            catch
            {
            }


            return false;
        }

        /// <summary>
        /// A stricter view-to-view match: both views need persisted info with the same view type.
        /// Their current templates and their stored template ids must agree, the view numbers must
        /// match, and in framing mode so must the layers.
        /// </summary>
        public static bool IsEqualExtendedData(View v0, View v1)
        {
            try
            {
                var infoFirst = AssemblyViewInfo.GetPersisted(v0);
                var infoSecond = AssemblyViewInfo.GetPersisted(v1);
                if (infoFirst != null && infoSecond != null 
                                      && infoFirst.AssemblieViewType == infoSecond.AssemblieViewType
                                      && IsViewTemplatesOfViewsEqual(v0, v1))
                {
                    if (IsExtendedDatasTemplatesEqual(infoFirst, infoSecond, v0, v1)
                        && IsViewNumbersEqual(infoFirst, infoSecond))
                    {
                        if (IsFramingTool)
                        {
                            return infoFirst.LayerType == infoSecond.LayerType;
                        }

                        return true;
                    }
                }
            }
            catch
            {
            }


            return false;
        }

        /// <summary>
        /// Compares the template ids stored in persisted info. Only when the views are in different
        /// documents and both ids differ from -1 are the templates looked up and compared by name.
        /// Every other case, including a null view, compares the raw ids.
        /// </summary>
        private static bool IsExtendedDatasTemplatesEqual(AssemblyViewInfo info0, AssemblyViewInfo info1, View v0, View v1)
        {
            
                if (v0 != null && v1 != null && !v0.Document.IsDocumentsEqual(v1.Document))
                {
                    if (info0.ViewTemplateId != -1 && info1.ViewTemplateId != -1)
                    {
                        Element tmplObject0 = CollectorUtils.GetElement(v0.Document, info0.ViewTemplateId);
                        Element tmplObject1 = CollectorUtils.GetElement(v1.Document, info1.ViewTemplateId);
                        return tmplObject0 != null && tmplObject1 != null && tmplObject0.Name == tmplObject1.Name;
                    }
                }
            
            return info0.ViewTemplateId == info1.ViewTemplateId;

        }


        /// <summary>
        /// Sheet items take their template from SheetTemplateDecorator rather than from
        /// ViewTemplate, but still only when ViewTemplate is non-null. Sheet templates are named
        /// "number - name", e.g. "A101 - Plan". The result is an empty string when there is no
        /// template or on any exception.
        /// </summary>
        private static string GetTemplateName(IViewConfigItem x, Document doc)
        {
            try
            {
                if (x.ViewTemplate != null)
                {
                    var template = x.ViewTemplate.GetViewTemplate(doc);
                    if (x.AssemblieViewType == RevitAssemblyViewType.Sheet)
                    {
                        template = SheetTemplateDecorator.GetSheetTemplate(x, doc);
                    }

                    if (template != null)
                    {
                        if (template is ViewSheet)
                        {
                            return (template as ViewSheet).SheetNumber + " - " + template.Name;
                        }

                        return template.Name;
                    }
                }
            }
            catch
            {
            }

            return "";
        }

        /// <summary>
        /// Prefers the view's own template. A sheet without one falls back to the template sheet id
        /// stored in its persisted info. The same "number - name" form keeps the result comparable
        /// with the config-side name.
        /// </summary>
        private static string GetTemplateName(View v)
        {
            try
            {
                if (v.ViewTemplateId != ElementId.InvalidElementId)
                {
                    Element tmplObject = CollectorUtils.GetElement(v.Document, v.ViewTemplateId);

                    if (tmplObject is ViewSheet)
                    {
                        return (tmplObject as ViewSheet).SheetNumber + " - " + tmplObject.Name;
                    }

                    return tmplObject.Name;
                }
                if (v is ViewSheet)
                {
                    var templSheet = CollectorUtils.GetElement(v.Document, AssemblyViewInfo.GetPersisted(v).ViewTemplateId) as ViewSheet;
                    if (templSheet != null)
                    {
                        return templSheet.SheetNumber + " - " + templSheet.Name;
                    }
                }
            }
            catch
            {
            }

            return "";
        }

        /// <summary>
        /// Dereferences both infos without a null check, so callers either check first or rely on
        /// their catch.
        /// </summary>
        private static bool IsViewNumbersEqual(AssemblyViewInfo infoFirst, AssemblyViewInfo infoSecond)
        {
            return infoFirst.AssemblyViewConfigItem != null
                   && infoSecond.AssemblyViewConfigItem != null
                   && IsViewNumbersEqual(infoFirst.AssemblyViewConfigItem, infoSecond.AssemblyViewConfigItem);
        }

        /// <summary>
        /// Null-tolerant variant: a null info, or an info without a config item, gives false.
        /// </summary>
        private static bool IsViewNumbersEqual(AssemblyViewInfo infoFirst, IViewConfigItem configItemSecond)
        {
            return infoFirst?.AssemblyViewConfigItem != null
                   && configItemSecond != null
                   && IsViewNumbersEqual(infoFirst.AssemblyViewConfigItem, configItemSecond);
        }

        /// <summary>
        /// Either item being null gives false; otherwise only ViewNumber is compared.
        /// </summary>
        private static bool IsViewNumbersEqual(IViewConfigItem configItemFirst, IViewConfigItem configItemSecond)
        {
            return configItemFirst != null
                   && configItemSecond != null
                   && configItemFirst.ViewNumber == configItemSecond.ViewNumber;
        }

    }
}
