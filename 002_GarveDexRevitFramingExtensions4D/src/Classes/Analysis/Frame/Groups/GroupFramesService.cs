using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups
{
    /// <summary>
    /// The frames of the hosts in a model group: a frame's elements stand outside the group, so the group's other
    /// instances get or lose them here. The same host of another instance is the member at the same place among its
    /// members.
    /// </summary>
    public static class GroupFramesService
    {
        /// <summary>
        /// The frames of the framed hosts of the group picked (or of the group of a picked member) are copied to the
        /// same hosts of the other instances of its type, where they are like them (CopyFramesToSimilar's rule).
        /// </summary>
        public static Result PromptToCopyToOtherInstances(UIDocument uiDoc, string progressCaption)
        {
            var group = PromptToSelectGroup(uiDoc);
            if (group == null)
                return Result.Cancelled;
            var members = group.GetMemberIds();
            var others = OtherInstances(group).Select(x => x.GetMemberIds()).Where(x => x.Count == members.Count).ToList();
            for (var i = 0; i < members.Count; i++)
            {
                if (uiDoc.Document.GetElement(members[i]) is HostObject host && UniqueFrameFilter.IsCommandAllowedToProceed(new FramingHost(host)))
                    CopyFramesToSimilar.CopyToSimilar(WallAndFrames.Get(host), uiDoc, progressCaption, CopyFrameOptions.GetDefaultOptions(uiDoc, true),
                        others.Select(x => x[i]).ToList());
            }

            return Result.Succeeded;
        }

        /// <summary>The frames of the hosts of the group picked (or of the group of a picked member) are deleted in all the instances of its type.</summary>
        public static Result PromptToDeleteInAllInstances(UIDocument uiDoc)
        {
            var group = PromptToSelectGroup(uiDoc);
            if (group == null)
                return Result.Cancelled;
            foreach (var host in OtherInstances(group).Prepend(group).SelectMany(x => x.GetMemberIds()).Select(uiDoc.Document.GetElement).OfType<HostObject>())
                MultiHostFramingService.DeleteFrames(new FramingHost(host));
            return Result.Succeeded;
        }

        private static Group PromptToSelectGroup(UIDocument uiDoc)
        {
            var doc = uiDoc.Document;
            Group GroupOf(Element e) => e as Group ?? doc.GetElement(e.GroupId ?? ElementId.InvalidElementId) as Group;
            ISelectionFilter filter = new GarveDex.ElementUtils.SelectionFilter.ElementCategoryFilter(new BuiltInCategory[0], true, e => GroupOf(e) != null);
            var element = SelectionUtils.GetSelectedElementsOrPrompt(uiDoc, filter, string.Empty).FirstOrDefault();
            return element == null ? null : GroupOf(element);
        }

        private static IEnumerable<Group> OtherInstances(Group group) =>
            new FilteredElementCollector(group.Document).OfClass(typeof(Group)).OfType<Group>()
                .Where(x => x.Id != group.Id && x.GetTypeId() == group.GetTypeId());
    }
}
