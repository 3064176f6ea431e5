// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public enum WallKind { Unknown, Basic, Curtain, Stacked }
    public enum MaterialFunctionAssignment { None, Structure, Substrate, Insulation, Finish1, Finish2, Membrane, StructuralDeck }
    public enum DisplayUnit { IMPERIAL, METRIC }
    public enum ConnectorType { Invalid, End, Curve, Physical, Logical, Reference, NodeReference, MasterSurface, AnyEnd, BlankConnector }
    public enum ConnectorProfileType { Invalid, Round, Rectangular, Oval }
}
