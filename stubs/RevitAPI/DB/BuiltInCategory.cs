// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// The built-in categories that the project names. Where the project's code compares category ids with numbers
    /// (walls, framing, columns, MEP curves, ...), the value is that number; the others are numbered here.
    /// </summary>
    public enum BuiltInCategory
    {
        INVALID = -1,
        OST_AreaRein = -3000001,
        OST_Assemblies = -3000002,
        OST_BracePlacement = -3000003,
        OST_CableTray = -2008130,
        OST_CableTrayFitting = -2008126,
        OST_Cameras = -3000004,
        OST_Casework = -3000005,
        OST_Ceilings = -3000006,
        OST_Columns = -3000007,
        OST_Conduit = -2008132,
        OST_ConduitFitting = -2008128,
        OST_Cornices = -2000181,
        OST_CurtainWallPanels = -3000008,
        OST_Dimensions = -3000009,
        OST_Lines = -2000051,
        OST_Doors = -2000023,
        OST_DuctAccessory = -3000010,
        OST_DuctCurves = -2008000,
        OST_DuctFitting = -2008010,
        OST_DuctTerminal = -3000011,
        OST_ElectricalFixtures = -3000012,
        OST_FabricReinforcement = -3000013,
        OST_FabricationContainment = -3000014,
        OST_FabricationDuctwork = -3000015,
        OST_FabricationPipework = -3000016,
        OST_Floors = -2000032,
        OST_GenericModel = -2000151,
        OST_MechanicalEquipment = -3000017,
        OST_Parts = -3000018,
        OST_PathRein = -3000019,
        OST_PipeAccessory = -3000020,
        OST_PipeCurves = -2008044,
        OST_PipeFitting = -2008049,
        OST_PlumbingFixtures = -3000021,
        OST_ProjectInformation = -3000022,
        OST_Rebar = -2009000,
        OST_Roofs = -3000023,
        OST_Rooms = -2000160,
        OST_SpecialityEquipment = -3000024,
        OST_Stairs = -3000025,
        OST_StructConnections = -3000026,
        OST_StructuralColumns = -2001330,
        OST_StructuralFoundation = -2001300,
        OST_StructuralFraming = -2001320,
        OST_Walls = -2000011,
        OST_Windows = -2000014,
    }
}
