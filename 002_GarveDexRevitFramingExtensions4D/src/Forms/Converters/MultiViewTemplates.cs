/*
 * A WPF multi-value converter filters a list of Revit elements to the kind that suits an assembly
 * view type bound as the second value. Schedule types keep schedules, split further by template
 * versus instance and by whether the schedule has a category. Drafting keeps legends, and Sheet
 * keeps sheets, optionally matched to a configuration string. Every other type drops schedules,
 * sheets and legends. Entries with a null element pass every element-based test, and unexpected
 * input or an exception returns the first bound value unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Schedule;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using Autodesk.Revit.DB;
using GarveDex.Utilities.Extensions;

namespace GarveDex.Revit.FramingExtensions4D.Forms.Converters
{
    public class MultiViewTemplates : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (values.Length > 1)
                {
                    // Copy of the bound list; removals never alter values[0].
                    var listItems = ((List<ElementAndIdAndName>) values[0]).ToList();

                    if (values[1] is RevitAssemblyViewType)
                    {
                        var viewTypeintern = (RevitAssemblyViewType)values[1];

                        // IsSchedule decides which view types take the schedule path.
                        if (viewTypeintern.IsSchedule())
                        {

                            listItems.RemoveAll(x => x.Elem != null && !(x.Elem is ViewSchedule));


                            // Instances are the default. The template choice in values[3] is used
                            // only when UseScheduleViewTemplatesForOtherTools is set and a fourth
                            // value of the right type is bound.
                            var templateType = ScheduleViewTemplateType.ScheduleInstance;
                            if (ScheduleTemplateSetterFactory.UseScheduleViewTemplatesForOtherTools)
                            {
                                if (values.Length > 3)
                                {
                                    if (values[3] is ScheduleViewTemplateType)
                                    {
                                        templateType = (ScheduleViewTemplateType)values[3];
                                    }
                                }
                            }

                            // ScheduleInstance removes view templates; any other template type
                            // removes non-templates, so only templates remain.
                            if (templateType == ScheduleViewTemplateType.ScheduleInstance)
                            {
                                listItems.RemoveAll(x => x.Elem != null && x.Elem is View && ((View)x.Elem).IsTemplate == true);
                            }
                            else
                            {
                                listItems.RemoveAll(x => x.Elem != null && x.Elem is View && ((View)x.Elem).IsTemplate != true);
                            }

                            // FullPanelAndDetailSchedule keeps categorized schedules, and every
                            // other schedule type keeps uncategorized ones. The ViewSchedule cast
                            // cannot fail here, because non-schedule elements were already removed
                            // above.
                            if (viewTypeintern == RevitAssemblyViewType.FullPanelAndDetailSchedule)
                            {
                                listItems.RemoveAll(x => x.Elem != null && ((ViewSchedule)x.Elem).Definition.CategoryId == ElementId.InvalidElementId);
                            }
                            else
                            {
                                listItems.RemoveAll(x => x.Elem != null && ((ViewSchedule)x.Elem).Definition.CategoryId != ElementId.InvalidElementId);
                            }

                           

                            return listItems.ToArray();
                        }
                        else if (viewTypeintern == RevitAssemblyViewType.Drafting)
                        {
                            // Drafting is served by legends: any element that is not a View with
                            // ViewType.Legend is removed.
                            listItems.RemoveAll(x => x.Elem != null && !(x.Elem is View && ((View)x.Elem).ViewType == ViewType.Legend));
                            return listItems.ToArray();
                        } else if (viewTypeintern == RevitAssemblyViewType.Sheet)
                        {
                            listItems.RemoveAll(x => x.Elem != null && !(x.Elem is ViewSheet));

                            // Reading values[2] needs at least three bound values, and the
                            // comparison below is case-sensitive. Entries with an invalid id or no
                            // additional data are kept.
                            if (values[2] is string)
                            {
                                listItems.RemoveAll(x => x.ElementID != ElementId.InvalidElementId && x.AditionalData != null && x.AditionalData != values[2].ToString());
                            }

                            return listItems.ToArray();
                        } else
                        {
                            // For the remaining view types, the three kinds handled above are
                            // removed and all other views are left.
                            listItems.RemoveAll(x => x.Elem != null && (x.Elem is ViewSchedule || x.Elem is ViewSheet || x.Elem is View && (((View) x.Elem).ViewType == ViewType.Legend)));
                            return listItems.ToArray();
                        }

                       
                    }
                }
            }
            catch
            {
              
            }

            // Reached with fewer than two values, when values[1] is not a view type, or after an
            // exception.
            var se = values?.FirstOrDefault();
            {
                return se ;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Not implemented");
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }

}
