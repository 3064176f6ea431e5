/*
 * Lines up the nogging rows of two frames. The user picks a nogging in a reference frame and then
 * one in another frame, and the second row's array offset is shifted by the remainder of the
 * distance between the two beams over the row spacing; the second frame is then rebuilt. Allign
 * finds each beam's nogging manager and tries the first array of the settings, then the second,
 * while Align measures the gap across the rows and changes the offset.
 */
using GarveDex.Geometry;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using ElementCategoryFilter = GarveDex.ElementUtils.SelectionFilter.ElementCategoryFilter;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Align
{
    public class VerticalSidingAllignerBetweenTwoFrames
    {
        private readonly Element _verticalSidingInAllignToFrame, _verticalSidingInToAllignFrame;
        private readonly TotalFrame _allignToFrame,_allignFrame;

        public VerticalSidingAllignerBetweenTwoFrames(Element verticalSidingInAllignToFrame, TotalFrame allignToFrame,
            Element verticalSidingInToAllignFrame, TotalFrame allignFrame)
        {
            _verticalSidingInAllignToFrame = verticalSidingInAllignToFrame;
            _allignToFrame = allignToFrame;
            _verticalSidingInToAllignFrame = verticalSidingInToAllignFrame;
            _allignFrame = allignFrame;
        }

        public bool Allign()
        {
            var nogManager = _allignToFrame.GetNoggingManagerByBeam(_verticalSidingInAllignToFrame);
            var toAllignNogManager = _allignFrame.GetNoggingManagerByBeam(_verticalSidingInToAllignFrame);
            if (nogManager != null && toAllignNogManager != null)
            {
                // The || stops at the first array whose direction is set, so Array2 is only
                // touched when Array1 has direction None; true means one offset was changed.
                if (Align(toAllignNogManager.Settings.Settings.Array1) || Align(toAllignNogManager.Settings.Settings.Array2))
                {
                    
                    return true;
                }
                
            }
            
            return false;
        }
        private bool Align(ArrayNoggings array)
        {
            
            // Only the start point (end 0) of each beam's location curve is compared.
            XYZ p1 = _verticalSidingInAllignToFrame.GetLocationCurveCurve().GetEndPoint(0);
            XYZ p2 = _verticalSidingInToAllignFrame.GetLocationCurveCurve().GetEndPoint(0);
            // the rows lie across the noggings: along left to right for upright ones (sidings), bottom to top for those that lie along the frame
            var fv = _allignFrame.CommonWallFrameInfo.FrameV;
            // A curve that is not a Line gives a dot product of 0 and so takes LeftToRight; a line
            // within 60 degrees of LeftToRight (|dot| > 0.5) takes BottomToTop.
            var across = System.Math.Abs(_verticalSidingInToAllignFrame.GetLocationCurveCurve() is Line line ? line.Direction.DotProduct(fv.LeftToRight) : 0) > 0.5
                ? fv.BottomToTop : fv.LeftToRight;

            double distance = p1.GetDistance(p2, across);
            XYZ direction = XYZ.Zero;
            // An array with direction None is left alone and returns false, which lets Allign fall
            // through to the other array.
            if (array.ArrayDirection != ArrayFromTopBottom.None)
            {
                // Rows from the bottom step against the across vector and rows from the top step
                // along it; any other direction leaves direction at zero.
                var toLeft = ArrayFromTopBottomUtils.IsFromBottom(array.ArrayDirection);
                
                if (toLeft)
                {
                    direction = across.Negate();
                }
                else
                {
                    var toRight = ArrayFromTopBottomUtils.IsFromTop(array.ArrayDirection);
                    if (toRight)
                    {
                        direction = across;
                    }
                }
                
                var vectorPointing = VectorUtils.GetVector(p2, p1).IsVectorPointingToSide(direction);
                // Example: a distance of 1000 and a spacing of 400 give a remainder of 200; the
                // offset then rises by 200, or falls by 200 when the vector from GetVector(p2, p1)
                // points to the direction side.
                double difference = distance % array.Spacing;
                
                if (vectorPointing)
                {
                    difference = -difference;
                }
                array.Offset += difference;

                return true;
            }

            return false;
        }

        /// <summary>
        /// A nogging (or vertical siding) picked in one frame is the reference; the nogging row of another frame
        /// picked next moves its array offset to line up with it, and that frame is updated.
        /// </summary>
        public static Result PromptToAllign(UIDocument uiDoc)
        {
            // Each pick must pass the stud filter and have a nogging manager in its own frame, and
            // the second pick must belong to a different frame than the first.
            var studFilter = new StudSelectionFilter(true);
            TotalFrame FrameOf(Element e) => ExtractFrameRelatedDataFromElement.GetFrameFromStud(e);
            bool IsNogging(Element e) => studFilter.AllowElement(e) && FrameOf(e)?.GetNoggingManagerByBeam(e) != null;
            var message = FramingLocalizationUtils.GetString("messageSelectNogging");
            var reference = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element,
                new ElementCategoryFilter(new BuiltInCategory[0], true, IsNogging), message);
            var referenceFrame = reference == null ? null : FrameOf(reference);
            // A cancelled first pick, or one with no frame, skips the second prompt and ends as
            // Cancelled.
            var toAllign = referenceFrame == null ? null : SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element,
                new ElementCategoryFilter(new BuiltInCategory[0], true, e => IsNogging(e) && !referenceFrame.IsFrameOf(e)), message);
            if (toAllign == null)
                return Result.Cancelled;
            var host = ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(toAllign);
            var frame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(toAllign, host);
            // The frame is rebuilt only after an offset was changed; if neither array has a
            // direction, nothing is updated.
            if (!new VerticalSidingAllignerBetweenTwoFrames(reference, referenceFrame, toAllign, frame).Allign())
                return Result.Cancelled;
            FramingUpdater.GetUpdaterForFrame(host, frame).UpdateFrame(frame);
            return Result.Succeeded;
        }
    }
}
