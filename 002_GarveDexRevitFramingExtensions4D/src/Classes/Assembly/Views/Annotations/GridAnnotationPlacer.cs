using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Views.Annotations
{
    /// <summary>
    /// Places the project's grids in the views of a host that ask for them: a grid that crosses the host's line
    /// is drawn as a line across the view, up its crop box, where it crosses.
    /// </summary>
    public class GridAnnotationPlacer
    {
        public void PlaceGridAnnotations(FramingHost frameHost, List<View> views, AssemblyViewConfig assemblyConfig)
        {
            var hostLine = (frameHost?.DirectFrameHost?.Location as LocationCurve)?.Curve as Line;
            if (hostLine == null)
            {
                return;
            }

            var doc = frameHost.Document;
            var crossings = new FilteredElementCollector(doc).OfClass(typeof(Grid)).Cast<Grid>()
                .Select(x => GetCrossing(x.Curve as Line, hostLine)).Where(x => x != null).ToList();
            foreach (var view in views)
            {
                var item = assemblyConfig.GetViewParameters(view);
                var cropBox = view.CropBox;
                if (item == null || !item.IsGridsInsertable() || cropBox == null)
                {
                    continue;
                }

                foreach (var crossing in crossings)
                {
                    var low = cropBox.Transform.OfPoint(cropBox.Min).DotProduct(view.UpDirection);
                    var high = cropBox.Transform.OfPoint(cropBox.Max).DotProduct(view.UpDirection);
                    var atZero = crossing - view.UpDirection * crossing.DotProduct(view.UpDirection);
                    doc.Create.NewDetailCurve(view, Line.CreateBound(atZero + view.UpDirection * low, atZero + view.UpDirection * high));
                }
            }
        }

        /// <summary>
        /// Where the grid crosses the host's line in plan (at the host line's height); null where it does not.
        /// </summary>
        private static XYZ GetCrossing(Line grid, Line host)
        {
            if (grid == null)
            {
                return null;
            }

            XYZ p = grid.GetEndPoint(0), d = grid.GetEndPoint(1) - p, q = host.GetEndPoint(0), e = host.GetEndPoint(1) - q;
            var denominator = d.X * e.Y - d.Y * e.X;
            if (System.Math.Abs(denominator) < 1e-9)
            {
                return null;
            }

            var s = ((q.X - p.X) * d.Y - (q.Y - p.Y) * d.X) / denominator;
            var t = ((q.X - p.X) * e.Y - (q.Y - p.Y) * e.X) / denominator;
            return s < 0 || s > 1 || t < 0 || t > 1 ? null : q + e * s;
        }
    }
}
