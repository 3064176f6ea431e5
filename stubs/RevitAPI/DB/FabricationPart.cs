// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A fabrication part (duct, pipe, hanger) of a fabrication service; the host gives its service and connectors.</summary>
    public partial class FabricationPart : Element
    {
        public int ServiceId { get; set; }
        public ConnectorManager ConnectorManager { get; } = new ConnectorManager();

        /// <summary>A hanger of the button's first part type on the host part, at the distance from the connector along the direction it faces.</summary>
        public static FabricationPart CreateHanger(Document doc, FabricationServiceButton button, ElementId hostId, Connector connector, double distance, bool attachToStructure)
        {
            var hanger = new FabricationPart
            {
                ServiceId = button.ServiceId,
                Location = new LocationPoint(connector.Origin - connector.CoordinateSystem.BasisZ * distance)
            };
            hanger.SetTypeId(button.PartTypeIds.FirstOrDefault() ?? ElementId.InvalidElementId);
            return doc.New(hanger);
        }
    }
}
