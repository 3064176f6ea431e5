/*
 * Frame operations on beam models, points and elements that return adjusted coordinates, a
 * transformed point or a string.
 */
using GarveDex.CncUtils.OrcaCnc.Model;
using Autodesk.Revit.DB;

namespace GarveDex.CncUtils.ScottsdaleCnc.Model
{
    public interface IScottsdaleCncFrame
    {
        BeamModel PrepareBeamModelCoordinates(BeamModel beamModel);
        XYZ ApplyTransformToXY(XYZ p);
        string GetWebChord(Element beam);
    }
}
