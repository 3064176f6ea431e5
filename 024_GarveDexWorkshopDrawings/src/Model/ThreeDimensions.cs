/*
 * Plain holder for the length, height and depth that SixBoundingPlanes.GetDimensions measures
 * between opposite planes.
 */
namespace GarveDex.WorkshopDrawings.Model
{
    public class ThreeDimensions
    {
        public double Length;
        public double Height;
        public double Depth;

        public ThreeDimensions(double length, double height, double depth)
        {
            Length = length;
            Height = height;
            Depth = depth;
        }
    }
}
