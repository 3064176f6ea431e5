/*
 * Chooses the inserter for a host system by looking only at its first host, with the same branches
 * as DetailInserterFactory but returning system-aware inserters.
 */
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using GarveDex.Revit.InsertExtensions.Model.Base;
using GarveDex.Revit.InsertExtensions.Model.Hosts;
using GarveDex.Revit.InsertExtensions.Model.Interfaces;

namespace GarveDex.Revit.InsertExtensions.Insertion.Inserters;

public static class SystemDetailInserterFactory
{
    public static IDetailInserter GetSystemInserter(ElementHostSystem hostSystem,
        SDRule rule,
        IDetailsLayouter detailsLayouter)
    {
        // FirstOrDefault gives null for an empty system, which matches no type pattern and falls
        // to the default.
        switch (hostSystem.ElementHosts.FirstOrDefault())
        {
            case FabricationMepHost fabricationMepHost:
            {
                // Here the vertical check and the category check both look at the first host only,
                // even if later hosts differ.
                if (rule.DetailSettings.SelectCategory == SelectCategory.FabricationPart)
                {
                    return new FabricationPartSystemDetailInserter(hostSystem, detailsLayouter, rule);
                }
                return fabricationMepHost.IsVertical()
                    ? new PointDetailOnFabricationVerticalSystemInserter(hostSystem, detailsLayouter, rule)
                    : new PointDetailOnFabricationSystemInserter(hostSystem, detailsLayouter, rule);
            }
            // Non-fabrication systems, including vertical MEP runs, get the generic system
            // inserter without the rule.
            default:
                return new SystemDetailInserter(hostSystem, detailsLayouter);
        }
    }
}
