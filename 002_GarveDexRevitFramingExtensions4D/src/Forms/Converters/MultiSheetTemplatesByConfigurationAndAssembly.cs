/*
 * A WPF multi-value converter builds the sheet list for an assembly view configuration, and it
 * acts only when the second bound value is the Sheet view type. It keeps ViewSheet elements, then
 * optionally those whose additional data equals the configuration string in values[2]. Then, using
 * the configuration items in values[3], it may restrict the list to sheets from the same assembly
 * as the main sheet's template. Each filter keeps entries it cannot judge: no element, an invalid
 * id, or missing data. Errors in the assembly step are absorbed and keep the earlier filtering;
 * other errors return the first bound value unchanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;


// ReSharper disable once CheckNamespace
namespace GarveDex.Revit.FramingExtensions4D.Forms.Converters
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Data;
    using System.Windows.Markup;
    using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
    using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;
    using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews;
    using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM;
    using Autodesk.Revit.DB;



    public class MultiSheetTemplatesByConfigurationAndAssembly : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (values.Length > 1)
                {
                    // The list is copied with ToList, so removals leave the bound list untouched.
                    var listItems = ((List<ElementAndIdAndName>) values[0]).ToList();

                    if (values[1] is RevitAssemblyViewType) {
                       
                        var viewTypeintern = (RevitAssemblyViewType)values[1];

                        if (viewTypeintern == RevitAssemblyViewType.Sheet)
                        {
                            // Entries whose element is null pass; any other non-sheet view is
                            // dropped.
                            listItems.RemoveAll(x => x.Elem != null && !(x.Elem is ViewSheet));

                            // values[2] is read only on the Sheet path, so at least three values
                            // must be bound there; with fewer, the index throws and the outer
                            // catch returns the unfiltered first value.
                            if (values[2] is string)
                            {
                                listItems.RemoveAll(x => x.ElementID != ElementId.InvalidElementId && x.AditionalData != null && x.AditionalData != values[2].ToString());
                            }


                            #region views from same assembly in same configuration

                            // A null fourth value skips the assembly restriction entirely.
                            if (values[3] != null)
                            {
                                try
                                {
                                    // The as-cast yields null for any other collection type, which
                                    // also skips the step.
                                    var parameterItems = values[3] as ObservableCollection<AssemblyViewConfigItem>;


                                    if (parameterItems != null)
                                    {

                                        // These are the sheet config items for which
                                        // IsCreateViewOrCreateFreeView(AssemblyView) holds, paired
                                        // below with the sheet items that carry a valid view
                                        // template.
                                        var assemblyDesc4D = parameterItems.Where(x => x is AssemblyViewSheetConfigItem && x.IsCreateViewOrCreateFreeView(WorkshopViewType.AssemblyView));
                                        var assemblyDesc4DWithTemplates = parameterItems.Where(x => x is AssemblyViewSheetConfigItem && x.ViewTemplate != null && x.ViewTemplate.ViewTemplateId != ElementId.InvalidElementId);

                                        // The restriction runs unless exactly one sheet item
                                        // qualifies for creation, and only when at least one has a
                                        // valid template. For example, counts of 2 and 1 or 0 and
                                        // 2 run it, while 1 and 3 or 0 and 0 skip it.
                                        if (assemblyDesc4D.Count() != 1 && assemblyDesc4DWithTemplates.Count() !=0)
                                        {
                                            try
                                            {
                                             
                                                // First throws when no item matches, as does a null
                                                // ViewTemplate. The inner catch then leaves the list
                                                // as filtered so far.
                                                var mainSheetItem = parameterItems.First(x => x.AssemblieViewType == RevitAssemblyViewType.Sheet && x.IsCreateViewOrCreateFreeView(WorkshopViewType.AssemblyView) && x.ViewTemplate.ViewTemplateId !=  ElementId.InvalidElementId );
                                                if (mainSheetItem != null)
                                                {
                                                    // The main item's template is resolved in its own
                                                    // document and looked up in the list by element id,
                                                    // and that entry's AssemblyName becomes the key. If
                                                    // no entry matches, the lookup throws and the error
                                                    // is caught.
                                                    string assemblyName = listItems.First(x => x.Elem != null && x.Elem.Id == mainSheetItem.ViewTemplate.GetViewTemplate(mainSheetItem.ViewTemplate._doc ).Id).AssemblyName;
                                                
                                                    // Keeps entries with an invalid id or no assembly
                                                    // name, plus those whose assembly name equals the
                                                    // key.
                                                    listItems.RemoveAll(x => x.ElementID != ElementId.InvalidElementId && x.AssemblyName != null && x.AssemblyName != assemblyName);
                                                }
                                              

                                          
                                            }
                                            catch
                                            {
                                            }
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }

                           

                            #endregion


                            // Returned even when the assembly step failed, because the inner
                            // catches absorb those errors.
                            return listItems.ToArray();
                        } 

                    }
                }
            }
            catch
            {
            }

            // Reached for non-Sheet view types, when values[1] is not a view type, with fewer than
            // two values, or after an outer exception.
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
