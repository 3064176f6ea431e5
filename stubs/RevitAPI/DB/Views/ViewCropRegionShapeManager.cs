// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// The crop region of a view: the rectangle of its crop box in the view plane, or two rectangles once split
    /// (the left and right, or top and bottom, parts keeping the fractions of the width or height given).
    /// </summary>
    public partial class ViewCropRegionShapeManager
    {
        private readonly View _view;

        internal ViewCropRegionShapeManager(View view) { _view = view; }

        public bool CanBeSplit => _view.CropBox != null && _view.CropSplit == null;

        public IList<CurveLoop> GetCropShape()
        {
            var box = _view.CropBox;
            if (box == null) return new List<CurveLoop>();
            var split = _view.CropSplit;
            if (split == null) return new List<CurveLoop> { Rectangle(box.Min.X, box.Min.Y, box.Max.X, box.Max.Y) };
            if (split.Value.Horizontal)
            {
                double width = box.Max.X - box.Min.X;
                return new List<CurveLoop>
                {
                    Rectangle(box.Min.X, box.Min.Y, box.Min.X + width * split.Value.First, box.Max.Y),
                    Rectangle(box.Max.X - width * split.Value.Second, box.Min.Y, box.Max.X, box.Max.Y)
                };
            }
            double height = box.Max.Y - box.Min.Y;
            return new List<CurveLoop>
            {
                Rectangle(box.Min.X, box.Max.Y - height * split.Value.First, box.Max.X, box.Max.Y),
                Rectangle(box.Min.X, box.Min.Y, box.Max.X, box.Min.Y + height * split.Value.Second)
            };
        }

        /// <summary>The stand-in's crop shapes are the crop box's rectangles already.</summary>
        public void RemoveCropRegionShape() { }

        public void RemoveSplit() => _view.CropSplit = null;

        public void SplitRegionHorizontally(int regionToSplit, double leftPart, double rightPart) => _view.CropSplit = (true, leftPart, rightPart);

        public void SplitRegionVertically(int regionToSplit, double topPart, double bottomPart) => _view.CropSplit = (false, topPart, bottomPart);

        /// <summary>A loop of four lines in the view plane, in model coordinates.</summary>
        private CurveLoop Rectangle(double minX, double minY, double maxX, double maxY)
        {
            var corners = new[] { new XYZ(minX, minY, 0), new XYZ(maxX, minY, 0), new XYZ(maxX, maxY, 0), new XYZ(minX, maxY, 0) }
                .Select(_view.Frame.OfPoint).ToList();
            var loop = new CurveLoop();
            for (int i = 0; i < 4; i++) loop.Append(Line.CreateBound(corners[i], corners[(i + 1) % 4]));
            return loop;
        }
    }
}
