namespace GarveDex.Revit.Extentions.Serialization
{
    /// <summary>
    /// A point or vector in a form that settings store (XML, JSON): its three coordinates.
    /// </summary>
    public class XYZ
    {
        public XYZ()
        {
        }

        public XYZ(Autodesk.Revit.DB.XYZ xyz)
        {
            X = xyz.X;
            Y = xyz.Y;
            Z = xyz.Z;
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        public Autodesk.Revit.DB.XYZ GetXYZ()
        {
            return new Autodesk.Revit.DB.XYZ(X, Y, Z);
        }
    }
}
