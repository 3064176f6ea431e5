using GarveDex.Geometry;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using Autodesk.Revit.DB;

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
                if (Align(toAllignNogManager.Settings.Settings.Array1) || Align(toAllignNogManager.Settings.Settings.Array2))
                {
                    
                    return true;
                }
                
            }
            
            return false;
        }
        private bool Align(ArrayNoggings array)
        {
            
            XYZ p1 = _verticalSidingInAllignToFrame.GetLocationCurveCurve().GetEndPoint(0);
            XYZ p2 = _verticalSidingInToAllignFrame.GetLocationCurveCurve().GetEndPoint(0);

            double distance = p1.GetDistance(p2,_allignFrame.CommonWallFrameInfo.FrameV.LeftToRight);
            XYZ direction = XYZ.Zero;
            if (array.ArrayDirection != ArrayFromTopBottom.None)
            {
                var toLeft = ArrayFromTopBottomUtils.IsFromBottom(array.ArrayDirection);
                
                if (toLeft)
                {
                    direction = _allignFrame.CommonWallFrameInfo.FrameV.LeftToRight.Negate();
                }
                else
                {
                    var toRight = ArrayFromTopBottomUtils.IsFromTop(array.ArrayDirection);
                    if (toRight)
                    {
                        direction = _allignFrame.CommonWallFrameInfo.FrameV.LeftToRight;
                    }
                }
                
                var vectorPointing = VectorUtils.GetVector(p2, p1).IsVectorPointingToSide(direction);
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
    }
}
