/*
 * Reorders lists of framed walls, Revit elements, framing hosts and multi-host assembly records,
 * by level elevation and then element id, or by the host's mark. When ordering succeeds, a new
 * sorted list comes back from ToList. When any key lookup throws, such as a missing level, the
 * exception is swallowed and the input list is returned in its original order.
 */
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly.Persistance;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Utilities;
using GarveDex.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection;

public static class SortUtilities
{
    public static List<WallAndFrames> SortByLevelAndId(List<WallAndFrames> selectedFrameHosts)
    {
        try
        {
            // A list that fails this check is returned as given, so a one-item list never has its
            // level looked up.
            if (!selectedFrameHosts.IsNullOrEmptyIList() && selectedFrameHosts.Count > 1)
            {
                // Hosts with equal elevation fall back to element id, so two walls on the same
                // level with ids 12 and 7 come out as 7 then 12.
                selectedFrameHosts = selectedFrameHosts.OrderBy(x => LevelUtils.Level(x.FrameHost.DirectFrameHost).Elevation).ThenBy(y => y.FrameHost.DirectFrameHost.Id.IntOrLong()).ToList();
            }
        }
        catch (Exception ex)
        {
          
        }
        return selectedFrameHosts;
    }
    public static List<WallAndFrames> SortByFrameHostMark(List<WallAndFrames> selectedFrameHosts)
    {
        try
        {
            if (!selectedFrameHosts.IsNullOrEmptyIList() && selectedFrameHosts.Count > 1)
            {
                selectedFrameHosts = selectedFrameHosts.OrderBy(x => ParameterUtilsAc.GetMark(x.FrameHost.DirectFrameHost)).ToList();
            }
        }
        catch (Exception ex)
        {
            
        }
        return selectedFrameHosts;
    }
    public static List<T> SortByLevelAndId<T>(List<T> elements) where T : Autodesk.Revit.DB.Element
    {
        try
        {
            // There is no null or count check here: a null list makes OrderBy throw, which is
            // caught, so null comes back.
            elements = elements.OrderBy(x => x.GetLevel().Elevation).ThenBy(y => y.Id.IntOrLong()).ToList();
        }
        catch (Exception ex)
        {
           
        }
        return elements;
    }
    public static List<FramingHost> SortByLevelAndId(List<FramingHost> elements)
    {
        try
        {
            elements = elements.OrderBy(x => x.DirectFrameHost.GetLevel().Elevation).ThenBy(y => y.DirectFrameHost.Id.IntOrLong()).ToList();
        }
        catch (Exception ex)
        {
            
        }
        return elements;
    }
    public static List<MultiHostAssemblyInstanceInfo> SortByLevelAndId(List<MultiHostAssemblyInstanceInfo> assemblies)
    {
        try
        {
            // The null-conditional gives an assembly without a level a null key, which nullable
            // ordering puts before every real elevation instead of throwing.
            assemblies = assemblies.OrderBy(x => x.Assembly.Level()?.Elevation).ThenBy(y => y.Assembly.Id.IntOrLong()).ToList();
        }
        catch (Exception ex)
        {
         
        }
        return assemblies;
    }
}
