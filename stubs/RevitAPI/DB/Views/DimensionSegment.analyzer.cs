// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class DimensionSegment
    {
        /// <summary>Stand-in: settable; the middle of the segment on the dimension line.</summary>
        public XYZ Origin { get; set; }

        /// <summary>Stand-in: settable; the shown value.</summary>
        public string ValueString { get; set; }

        /// <summary>Where the value's text stands; at the origin until moved.</summary>
        public XYZ TextPosition
        {
            get => _textPosition ?? Origin;
            set => _textPosition = value;
        }
        private XYZ _textPosition;

        public bool IsTextPositionAdjustable() => true;
    }
}
