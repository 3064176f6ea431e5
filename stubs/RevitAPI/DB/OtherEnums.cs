// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public enum WallKind { Basic, Curtain }
    public enum MaterialFunctionAssignment { None, Structure }
    public enum DisplayUnit { IMPERIAL, METRIC }
    public enum ConnectorType { Invalid, End }
    public enum ConnectorProfileType { Invalid, Round, Rectangular, Oval }
}
