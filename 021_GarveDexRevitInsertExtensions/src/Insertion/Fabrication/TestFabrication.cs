/*
 * Reads a document's fabrication configuration to list the hanger buttons, and picks the connector
 * nearest to a point.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.MepUtils;

namespace GarveDex.Revit.InsertExtensions.Insertion.Fabrication;

/// <summary>
/// The fabrication services of a document, as hangers are placed from them.
/// </summary>
public static class TestFabrication
{
    /// <summary>
    /// The buttons of the loaded services that place hangers.
    /// </summary>
    public static List<FabricationServiceButton> GetHangerButtons(Document doc)
    {
        var buttons = new List<FabricationServiceButton>();
        var configuration = FabricationConfiguration.GetFabricationConfiguration(doc);
        // A document with no fabrication configuration yields an empty list, not null.
        if (configuration == null)
            return buttons;

        // Every palette of every loaded service is scanned, so buttons come in service order, then
        // palette, then button.
        foreach (var service in configuration.GetAllLoadedServices())
            for (var palette = 0; palette < service.PaletteCount; palette++)
                for (var index = 0; index < service.GetButtonCount(palette); index++)
                {
                    var button = service.GetButton(palette, index);
                    if (button.IsAHanger)
                        buttons.Add(button);
                }

        return buttons;
    }

    public static Connector GetConnectorClosestToPoint(ConnectorManager connectorManager, XYZ point)
    {
        // On equal distances the first connector found wins, since OrderBy is stable; a null
        // manager or no connectors gives null.
        return connectorManager?.Connectors.GetConnectors().OrderBy(x => x.Origin.DistanceTo(point)).FirstOrDefault();
    }
}
