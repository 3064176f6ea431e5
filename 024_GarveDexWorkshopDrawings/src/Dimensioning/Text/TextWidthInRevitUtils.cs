/*
 * Estimates, in model feet, the box that each dimension segment's text occupies, so
 * DimensionTextAdjuster can find overlapping texts. GetDimensionInfo reads once per dimension the
 * type's font, width scale and text size, plus the view's scale, direction and frame. GetBox then
 * measures each segment's value string with System.Drawing on the screen, converts pixels to feet
 * and builds a four-corner box around the text position. DrawBoxes takes one dimension from the
 * selection and runs the adjuster on it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GarveDex.Common;
using GarveDex.ElementUtils;
using GarveDex.Geometry;
using GarveDex.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace GarveDex.WorkshopDrawings.Dimensioning.Text {
    public static class TextWidthInRevitUtils {
        /// <summary>
        /// Takes the first element from GetSelectedElementsOrPrompt, filtered to the dimensions
        /// category. If it is not a Dimension, the cast gives null, which MoveOutOverlaidText
        /// ignores.
        /// </summary>
        public static void DrawBoxes(Document doc) {
            Element o =
                SelectionUtils.GetSelectedElementsOrPrompt(new UIDocument(doc),
                                                           new GarveDex.ElementUtils.SelectionFilter.ElementCategoryFilter(
                                                          new[] {BuiltInCategory.OST_Dimensions}, false, null),
                                                           "dim").FirstOrDefault();
            var dim = o as Dimension;

            var t = new DimensionTextAdjuster();
            t.MoveOutOverlaidText(dim);
        }

        public static DimensionSegmentAndBox GetBox(DimensionSegment dimSegment,
                                                    DimensionTextInfo dimInfo) {
            // The measured width is in screen pixels; dividing by the horizontal DPI gives inches,
            // and dividing by 12 gives feet. Example: 96 px at 96 DPI is 1 in, or 0.0833 ft; with
            // width scale 1 and view scale 20 the model width is 1.667 ft.
            double width = GetStringWidth(dimSegment.ValueString, dimInfo.Font)/
                           GetDpiX()/
                           12;
            // The type's text size times the view scale, e.g. 0.01 ft at scale 20 gives 0.2 ft.
            double height = dimInfo.TextHeight*dimInfo.ViewScale;
            double textWidthInFeet = width*dimInfo.TextWidthScale*dimInfo.ViewScale;

            // The box bottom is lifted above the text position by a fixed fraction of the height.
            // TextHeight below includes this lift, and MoveOutTextInRun raises texts by multiples
            // of TextHeight.
            double heightOffset = height*0.297833333;
            var p1 = dimSegment.TextPosition - dimInfo.DimensionVector*textWidthInFeet/2 +
                     dimInfo.TextUpVector*heightOffset;
            var p2 = dimSegment.TextPosition + dimInfo.DimensionVector*textWidthInFeet/2 +
                     dimInfo.TextUpVector*heightOffset;
            // Corners run start-bottom, end-bottom, end-top, start-top along DimensionVector and
            // TextUpVector. PointsAndTransform later flattens them into an outline for overlap
            // tests.
            var ret = new DimensionSegmentAndBox(dimSegment, new PointsAndTransform(new List<XYZ> {
                                                                                                      p1,
                                                                                                      p2,
                                                                                                      p2 +
                                                                                                      dimInfo.
                                                                                                          TextUpVector*
                                                                                                      height,
                                                                                                      p1 +
                                                                                                      dimInfo.
                                                                                                          TextUpVector*
                                                                                                      height
                                                                                                  }, dimInfo.Fv)) {
                                                                                                                      TextHeight
                                                                                                                          =
                                                                                                                          height +
                                                                                                                          heightOffset,
                                                                                                                      TextWidth
                                                                                                                          =
                                                                                                                          textWidthInFeet
                                                                                                                  };
            return ret;
        }

        public static DimensionTextInfo GetDimensionInfo(Dimension dim) {
            // TextUpVector is the negated cross product of the dimension direction and the view
            // direction. Direction (1,0,0) with ViewDirection (0,0,1) gives (0,-1,0), negated to
            // (0,1,0).
            var dimVector = VectorUtils.GetVectorOfCurve(dim.Curve);
            var ret = new DimensionTextInfo {
                                                Font = GetFont(dim.DimensionType),
                                                TextWidthScale =
                                                    dim.DimensionType.GetParameterValueAsDoubleNotNullable(
                                                   BuiltInParameter.TEXT_WIDTH_SCALE),
                                                TextHeight =
                                                    dim.DimensionType.GetParameterValueAsDoubleNotNullable(
                                                   BuiltInParameter.TEXT_SIZE),
                                                DimensionVector = dimVector,
                                                TextUpVector =
                                                    dimVector.CrossProduct(dim.View.ViewDirection).Negate(),
                                                ViewScale = dim.View.Scale,
                                                Fv = FrameVectorBase.Create(dim.View)
                                            };
            return ret;
        }

        /// <summary>
        /// Reads the DPI of the screen graphics obtained from a null window handle. GetStringWidth
        /// measures against the same screen, so the division yields inches.
        /// </summary>
        private static float GetDpiX() {
            float dpiX;
            using (var g = Graphics.FromHwnd(System.IntPtr.Zero)) {
                dpiX = g.DpiX;
                var dpiY = g.DpiY;
            }

            return dpiX;
        }

        private static double GetStringWidth(string text, Font font) {
            double ret = 0;
            using (var g = Graphics.FromHwnd(System.IntPtr.Zero)) {
                // Width is in the graphics' page units, which are pixels by default for this
                // screen context.
                ret = g.MeasureString(text, font).Width;
            }

            return ret;
        }

        /// <summary>
        /// Builds a System.Drawing font from the type's font name, size and style flags. Each style
        /// parameter counts as on only when it equals 1, and the flags combine, so bold plus italic
        /// gives Bold | Italic.
        /// </summary>
        public static Font GetFont(Element element) {
            var typeName = element.get_Parameter(BuiltInParameter.TEXT_FONT).AsString();
            double fontSize = element.get_Parameter(BuiltInParameter.TEXT_SIZE).AsDouble();
            bool isBold = element.get_Parameter(BuiltInParameter.TEXT_STYLE_BOLD).AsInteger() == 1;
            bool isItalic = element.get_Parameter(BuiltInParameter.TEXT_STYLE_ITALIC).AsInteger() == 1;
            bool isUnderline = element.get_Parameter(BuiltInParameter.TEXT_STYLE_UNDERLINE).AsInteger() == 1;

            var fontStyle = FontStyle.Regular;

            if (isBold) {
                fontStyle = fontStyle | FontStyle.Bold;
            }

            if (isItalic) {
                fontStyle = fontStyle | FontStyle.Italic;
            }

            if (isUnderline) {
                fontStyle = fontStyle | FontStyle.Underline;
            }

            var dpi = 72;
            // TEXT_SIZE is in feet; ×12 gives inches, ×72 gives points, the unit the Font constructor takes.
            // Example: 0.01 ft gives 8.64.
            float emSize = (float) (fontSize*12*dpi);
            return new Font(typeName, emSize, fontStyle);
        }

        /// <summary>
        /// Per-dimension values computed once by GetDimensionInfo and shared by every segment box.
        /// TextHeight is the type's unscaled text size, ViewScale turns it and the measured width
        /// into model feet, and Fv gives PointsAndTransform its view frame.
        /// </summary>
        public class DimensionTextInfo {
            public Font Font;
            public double TextWidthScale;
            public double TextHeight;
            public XYZ DimensionVector;
            public XYZ TextUpVector;
            public double ViewScale;
            public FrameVectorBase Fv;
        }
    }
}
