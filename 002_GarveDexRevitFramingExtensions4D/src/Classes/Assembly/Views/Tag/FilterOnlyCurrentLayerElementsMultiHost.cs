/*
 * Builds one single-host layer filter per host and passes an element when any host's filter passes
 * it.
 */
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Views.Tag;

public class FilterOnlyCurrentLayerElementsMultiHost
{
    private readonly List<FilterOnlyCurrentLayerElements> _filters;

    public FilterOnlyCurrentLayerElementsMultiHost(List<WallAndFrames> hostsAndFrames, View view,
        bool reverse = false)
    {
        _filters = new List<FilterOnlyCurrentLayerElements>();
        // A null host list leaves no filters, so Passes returns false for every element.
        if (hostsAndFrames != null)
        {
            foreach (var host in hostsAndFrames)
            {
                _filters.Add(new FilterOnlyCurrentLayerElements(host, view, reverse));
            }
        }
    }

    public bool Passes(Element element)
    {
        try
        {
            return _filters.Any(x => x.Passes(element));
        }
        catch
        {
            // ignored
        }

        // An exception lets the element through, as in the single-host filter.
        return true;
    }
}
