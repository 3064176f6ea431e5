using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.MepUtils;

public static class ConnectorUtils
{
    /// <summary>
    /// The connectors of an MEP curve, a fabrication part or an MEP family instance; none for other elements.
    /// </summary>
    public static List<Connector> GetConnectors(Element element)
    {
        var connectorManager = element switch
        {
            MEPCurve mepCurve => mepCurve.ConnectorManager,
            FabricationPart fabricationPart => fabricationPart.ConnectorManager,
            FamilyInstance familyInstance => familyInstance.MEPModel?.ConnectorManager,
            _ => null
        };
        return connectorManager?.Connectors.Cast<Connector>().ToList() ?? new List<Connector>();
    }

    public static List<Connector> GetConnectors(this ConnectorSet connectors)
    {
        return connectors.Cast<Connector>().ToList();
    }
}
