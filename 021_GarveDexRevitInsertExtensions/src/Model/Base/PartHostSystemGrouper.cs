/*
 * Groups part hosts into ElementHostSystem objects by the element they belong to and by layer.
 * Parts that are not excluded are bucketed by their parent element, and that element's layers with
 * bound parts are read through a FramingHost. One system is created for each layer that contains
 * parts from the bucket.
 */
using Autodesk.Revit.DB;
using GarveDex.ElementUtils;
using GarveDex.ElementUtils.PartUtilities;
using GarveDex.Geometry;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.InsertExtensions.Model.Hosts;
using GarveDex.Revit.UnitUtilities;
using GarveDex.Utilities.Extensions;
using GarveDex.Revit.Extentions.ComparerExtensions;
using GarveDex.Utilities;

#region Usings

using System.Collections.Generic;
using System.Linq;

#endregion

#region Namespace

namespace GarveDex.Revit.InsertExtensions.Model.Base;

#endregion

public class PartHostSystemGrouper : IElementHostSystemGrouper
{
    private Document _currentProjectDocument;

    public PartHostSystemGrouper(Document currentProjectDocument)
    {
        _currentProjectDocument = currentProjectDocument;
    }

    public List<ElementHostSystem> GroupElementsIntoHostSystems(IEnumerable<ElementHost> elementHosts,
        double maximalDistance)
    {
        return GroupParts(elementHosts.Where(x => x is PartHost), maximalDistance);
    }
    
    private List<ElementHostSystem> GroupParts(IEnumerable<ElementHost> elementHosts, double maximalDistance)
    {
        var partBaseHostSystems = new List<ElementHostSystem>();
        // Parts whose parent element cannot be resolved are dropped; the rest are grouped by the
        // parent's id.
        foreach (var part in elementHosts.Where(x => !PartUtilities.IsPartExcluded(x.Element.Instance as Part))
                     .Select(part => new { part, partsMostParentElement = PartUtilities.GetPartsHost(part.Element.Instance as Part) })
                     .Where(a => a.partsMostParentElement is not null)
                     .GroupBy(a => a.partsMostParentElement.Id, a => a.part))
        {
            // The parent element is fetched from the document of the first part in its bucket.
            foreach (var frameHostsLayersWithPart in AssemblyPartsByConfigUtilities
                         .GetLayersWithPartsBinding(new FramingHost(CollectorUtils.GetElement(
                             part.FirstOrDefault().Element.Instance.Document, part.Key))))
            {
                // Parts are matched by element id against the layer's bound parts. A part bound to
                // no layer ends up in no system, and a part bound to several layers ends up in
                // each of them.
                var frameHostsOfOneLayer = part.Where(x => frameHostsLayersWithPart.Item2.Any(y => y.Id == x.Element.Instance.Id));
                if (frameHostsOfOneLayer.Any())
                {
                    var elementHostSystem = new ElementHostSystem(frameHostsOfOneLayer, _currentProjectDocument);
                    partBaseHostSystems.Add(elementHostSystem);
                }
            }
        }

        return partBaseHostSystems;
    }
}
