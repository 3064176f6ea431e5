using System.Linq;
using GarveDex.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace GarveDex.CncUtils.ScottsdaleCnc.Model
{
    /// <summary>
    /// A truss's points in the coordinates of its CNC file: X along the truss, Y up, from the bottom-left corner of
    /// its members.
    /// </summary>
    public class ScottsdaleTrussCncFrame : ScottsdaleCncFrame
    {
        private readonly Truss _truss;

        public ScottsdaleTrussCncFrame(Document doc, Truss truss)
            : base(GetVectors(truss), truss.Members.Select(id => doc.GetElement(id).get_BoundingBox(null)))
        {
            _truss = truss;
        }

        private static FrameVectorBase GetVectors(Truss truss)
        {
            var curve = ((LocationCurve)truss.Location).Curve;
            var along = curve.GetEndPoint(1) - curve.GetEndPoint(0);
            var leftToRight = new XYZ(along.X, along.Y, 0).Normalize();
            return FrameVectorBase.Create(leftToRight.CrossProduct(XYZ.BasisZ), leftToRight, XYZ.BasisZ);
        }

        /// <summary>
        /// "Web" for a web of the truss, "Chord" for its top or bottom chord, empty for an element that is no member.
        /// </summary>
        public override string GetWebChord(Element beam)
        {
            var info = _truss.GetTrussMemberInfo(beam.Id);
            if (info == null)
            {
                return string.Empty;
            }

            return info.memberTypeKey == TrussMemberType.TopChord || info.memberTypeKey == TrussMemberType.BottomChord ? "Chord" : "Web";
        }
    }
}
