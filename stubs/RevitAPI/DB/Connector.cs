// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>A connection point of an MEP element: where it is, which way it faces (CoordinateSystem.BasisZ) and its profile. The host makes it (public constructor: a stand-in member).</summary>
    public partial class Connector
    {
        public Connector(int id, Transform coordinateSystem, ConnectorProfileType shape)
        {
            Id = id;
            CoordinateSystem = coordinateSystem;
            Shape = shape;
        }

        public int Id { get; }
        public Transform CoordinateSystem { get; }
        public XYZ Origin => CoordinateSystem.Origin;
        public ConnectorProfileType Shape { get; }
        public ConnectorType ConnectorType { get; set; } = ConnectorType.End;
        public double Width { get; set; }
        public double Height { get; set; }
        public double Radius { get; set; }

        /// <summary>Stand-in: whether it is the element's primary connector.</summary>
        public bool IsPrimary { get; set; }

        public MEPConnectorInfo GetMEPConnectorInfo() => new MEPConnectorInfo(IsPrimary);
    }

    public partial class MEPConnectorInfo
    {
        internal MEPConnectorInfo(bool isPrimary) { IsPrimary = isPrimary; }
        public bool IsPrimary { get; }
    }
}
