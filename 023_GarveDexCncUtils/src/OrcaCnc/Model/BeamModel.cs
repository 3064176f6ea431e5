using Autodesk.Revit.DB;

namespace GarveDex.CncUtils.OrcaCnc.Model
{
    /// <summary>
    /// The four corner points of a beam in the frame's coordinates.
    /// </summary>
    public class BeamModel
    {
        public BeamModel(XYZ bottomLeft, XYZ topLeft, XYZ bottomRight, XYZ topRight)
        {
            BottomLeft = bottomLeft;
            TopLeft = topLeft;
            BottomRight = bottomRight;
            TopRight = topRight;
        }

        public XYZ BottomLeft { get; set; }

        public XYZ TopLeft { get; set; }

        public XYZ BottomRight { get; set; }

        public XYZ TopRight { get; set; }
    }
}
