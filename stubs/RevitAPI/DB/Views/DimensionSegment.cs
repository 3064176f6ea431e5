// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Globalization;

namespace Autodesk.Revit.DB
{
    /// <summary>The segment of a dimension between two neighbouring references; its text stands at its middle until moved.</summary>
    public partial class DimensionSegment
    {
        private readonly Dimension _dimension;
        private readonly int _index;
        private XYZ _textPosition;

        internal DimensionSegment(Dimension dimension, int index)
        {
            _dimension = dimension;
            _index = index;
        }

        public double? Value => _dimension.Span(_index, _index + 1);

        /// <summary>The value as a number in feet (Revit formats it with the document's units).</summary>
        public string ValueString => Value?.ToString("0.####", CultureInfo.InvariantCulture) ?? "";

        public XYZ Origin => _dimension.Middle(_index, _index + 1);

        public XYZ TextPosition
        {
            get => _textPosition ?? Origin;
            set => _textPosition = value;
        }

        public bool IsTextPositionAdjustable() => true;
    }
}
