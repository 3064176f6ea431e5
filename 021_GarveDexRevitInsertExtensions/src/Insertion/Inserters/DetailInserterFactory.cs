/*
 * Picks the inserter for one element host from the host's runtime type, the rule's selected
 * category and whether the host reports itself vertical.
 */
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using GarveDex.Revit.InsertExtensions.Model.Base;
using GarveDex.Revit.InsertExtensions.Model.Hosts;
using GarveDex.Revit.InsertExtensions.Model.Interfaces;

namespace GarveDex.Revit.InsertExtensions.Insertion.Inserters;

public static class DetailInserterFactory
{
    public static IDetailInserter Create(ElementHost elementHost, IDetailsLayouter detailLayouter,
        SDRule rule)
    {
        switch (elementHost)
        {
            case FabricationMepHost fabricationMepHost:
            {
                // A fabrication host whose rule selects the fabrication part category gets the
                // hanger inserter. Other fabrication hosts get a point-detail inserter, vertical
                // or not.
                if (rule.DetailSettings.SelectCategory == SelectCategory.FabricationPart)
                {
                    return new FabricationPartInserter(elementHost, detailLayouter, rule);
                }
                return fabricationMepHost.IsVertical()
                    ? new VerticalPointDetailOnFabricationInserter(elementHost, detailLayouter, rule)
                    : new PointDetailOnFabricationInserter(elementHost, detailLayouter, rule);
            }
            // The when guard sends a MepHost that is not vertical on to the default case.
            case MepHost mepHost when mepHost.IsVertical():
                return new VerticalMepInserter(mepHost, detailLayouter, rule);
            // The default inserter is built without the rule.
            default:
                return new DetailInserter(elementHost, detailLayouter);
        }
    }
}
