// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>A box given by Min and Max in the coordinates of its Transform.</summary>
    public partial class BoundingBoxXYZ
    {
        public XYZ Min { get; set; }
        public XYZ Max { get; set; }
        public Transform Transform { get; set; } = Transform.Identity;
        public bool Enabled { get; set; } = true;

        private readonly bool[] _minEnabled = { true, true, true };
        private readonly bool[] _maxEnabled = { true, true, true };

        /// <summary>Whether the box bounds the given dimension (0 x, 1 y, 2 z) at its minimum.</summary>
        public void set_MinEnabled(int dimension, bool value) => _minEnabled[dimension] = value;

        public void set_MaxEnabled(int dimension, bool value) => _maxEnabled[dimension] = value;
    }
}
