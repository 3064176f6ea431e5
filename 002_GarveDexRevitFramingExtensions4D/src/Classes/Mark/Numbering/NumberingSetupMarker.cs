/*
 * Numbers the project's framing by gathering every frame member, the hosts those members name and
 * the parts made from those hosts, then running the chosen sort and mark configurations on each
 * category's share of them. The setup's four sort groups map in turn to structural framing,
 * structural connections, the tool's host category and parts. Configurations come from the Sort
 * Mark folder the setup links to and run one after another over the same elements.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.ElementExtentions;
using GarveDex.Utilities.Extensions;
using GarveDex.Revit.Extentions.Common.Controls.SortMark.Controllers;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
    /// <summary>
    /// Runs a numbering setup over every frame of the project: the members, the framed hosts and their parts of each
    /// category that the setup names are numbered by each sort and mark configuration chosen for it.
    /// </summary>
    public static class NumberingSetupMarker
    {
        /// <summary>
        /// Numbers by the saved numbering setup; Cancelled where it numbers nothing.
        /// </summary>
        public static Result MarkAllFrames(UIApplication uiApp, NumberingSetupConfiguration setup)
        {
            var docH = new DocumentContainer(uiApp, false, true);
            var doc = docH.Doc;
            var members = AllProjectFrames.GetAllFrameElements(doc);
            // A member whose host can't be found in the document is dropped, and the set keeps a
            // host once however many members share it.
            var hostIds = new HashSet<ElementId>(members.Select(m => doc.GetElement(StudInfo.GetStudInfoFromElement(m).HostUid)).Where(h => h != null).Select(h => h.Id));
            var parts = new FilteredElementCollector(doc).OfClass(typeof(Part)).Cast<Part>()
                .Where(p => p.GetSourceElementIds().Any(s => hostIds.Contains(s.HostElementId)));
            // Each category pass below takes its own elements from this one combined list.
            var frameElements = members.Concat(hostIds.Select(doc.GetElement)).Concat(parts).ToList();
            var numbered = false;
            foreach (var (group, bic) in new[]
            {
                (setup.SortStrFamings, BuiltInCategory.OST_StructuralFraming),
                (setup.SortStrConnections, BuiltInCategory.OST_StructConnections),
                (setup.SortFrameHosts, GLOBAL_STATE.GetBuiltinCategoryOfTool()),
                (setup.SortParts, BuiltInCategory.OST_Parts)
            })
            {
                // Built-in categories' ids carry their enum value, so the id compared as a number
                // picks the elements of this category.
                var elements = frameElements.Where(e => e.Category != null && e.Category.Id.IntOrLong() == (long)bic).ToList();
                // Only ticked rows count, and the empty configuration row is never one of them.
                var chosen = group.Items.Where(x => x.IsSelected && x.Item?.Id != SMConfigRepository.EmptyConfigurationGuid).Select(x => x.Item.Id).ToList();
                if (elements.Count == 0 || chosen.Count == 0)
                    continue;
                // The repository is read once per category that has both elements and chosen
                // configurations.
                var configurations = new SMConfigRepository(setup.LinkToSortMark.GetPath(), Category.GetCategory(doc, bic), null, false, true, SmConfigType.Mat, false).Configurations;
                // A chosen id with no matching saved configuration is skipped.
                foreach (var config in chosen.Select(id => configurations.FirstOrDefault(c => c.Item.ConfigurationGUID == id)?.Item).Where(c => c != null))
                {
                    config.SetData(docH);
                    config.SetSortByLines(true);
                    config.FixAndRemoveNonAvailableParams(SMParameterAnalizer.CollectParameters(config, elements, null, null, null));
                    // Without a sort mark parameter on these elements there is nowhere to write
                    // the numbers.
                    if (!config.PredefinedParameters.ParameterSortMark.Exists)
                        continue;
                    var filter = FilterSortMarkElements.ConstructCompositionFilter(config.ElementsFilter, config.ExcludeVoidElements);
                    SMNumbering.SortMarkElements(docH, elements.Where(filter.Belongs).ToList(), config, out var sorted);
                    // One configuration that sorts at least one element is enough to report
                    // success.
                    numbered |= sorted.Count > 0;
                }
            }
            // For example, a project with no frame members skips all four passes and returns
            // Cancelled.
            return numbered ? Result.Succeeded : Result.Cancelled;
        }
    }
}
