/*
 * Describes a wall layer as a curve with a width. It can intersect another curve, project a point
 * onto the layer, and return the compound structure layer info it stands for.
 */
using Autodesk.Revit.DB;
using CompoundStructureLayerInfo = GarveDex.CompoundStructureExtensions.Classes.CompoundStructureLayerInfo;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis
{
    public interface IConnectingLayerInfo
    {
        Curve LayerCurve { get; }
        double Width { get; }

        XYZ GetIntersection(Curve curve);

        XYZ Project(XYZ point);

        CompoundStructureLayerInfo GetLayer();
    }
}
