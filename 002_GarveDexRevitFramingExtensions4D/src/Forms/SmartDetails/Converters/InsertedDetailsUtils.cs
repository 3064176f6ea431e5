/*
 * Collects the elements that smart-detail configurations have inserted onto host elements. For
 * each element it reads the persisted host record and gathers details from every inserted
 * configuration that has recorded inserted elements. The list overload applies the single-element
 * lookup to each element and flattens the results.
 */
using GarveDex.CollectionExtensions;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using Document = Autodesk.Revit.DB.Document;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.Converters
{
    public static class InsertedDetailsUtils
    {
        public static List<Element> GetInsertedElements(Element element)
        {
            var hostInfo = Maybe<SmartDetailHost>.Some(IHInfo.GetPersisteDetailHost(element));
            List<Element> insertedElements = new List<Element>();
            hostInfo.Do(info =>
            {
                // When HostInfo is null, nothing is added and the method returns an empty list.
                info.HostInfo?.GetAllInsertedConfigurations().ForEach(insertedConfig =>
                {
                    // Configurations with no recorded inserted elements are skipped, so
                    // GetInsertedDetails only resolves configurations that have some.
                    if (insertedConfig.InsertedElementsToHost.Any())
                    {
                        insertedElements.AddRange(insertedConfig.GetInsertedDetails(element.Document));
                    }
                });
            });
            return insertedElements;
        }

        public static List<Element> GetInsertedElements(List<Element> elements)
        {
            List<Element> insertedElements = new List<Element>();
            // A null list yields an empty result instead of throwing. Elements returned for
            // several hosts are kept as they come, without removing duplicates.
            if (elements != null)
            {
                insertedElements = elements.SelectMany(element => GetInsertedElements(element)).ToList();
            }
            return insertedElements;
        }
    }
}
