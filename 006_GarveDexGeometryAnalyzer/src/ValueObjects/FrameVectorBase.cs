using Autodesk.Revit.DB;

namespace GarveDex.GeometryAnalyzer.ValueObjects;

/// <summary>
/// The three directions in which an element or a view is seen: left to right, bottom to top, and the normal
/// towards the viewer (LeftToRight x BottomToTop = Normal).
/// </summary>
public class FrameVectorBase
{
    public FrameVectorBase()
    {
    }

    /// <summary>
    /// A wall is seen from its exterior side, upright; a floor, roof or ceiling from above, with the project's X
    /// and Y.
    /// </summary>
    public FrameVectorBase(HostObject host)
    {
        if (host is Wall wall)
        {
            Normal = wall.Orientation;
            BottomToTop = XYZ.BasisZ;
            LeftToRight = BottomToTop.CrossProduct(Normal);
        }
        else
        {
            LeftToRight = XYZ.BasisX;
            BottomToTop = XYZ.BasisY;
            Normal = XYZ.BasisZ;
        }
    }

    public XYZ LeftToRight { get; set; }

    public XYZ BottomToTop { get; set; }

    public XYZ Normal { get; set; }

    public static FrameVectorBase Create(XYZ normal, XYZ leftToRight) =>
        Create(normal, leftToRight, normal.CrossProduct(leftToRight).Normalize());

    public static FrameVectorBase Create(XYZ normal, XYZ leftToRight, XYZ bottomToTop) =>
        new FrameVectorBase { Normal = normal, LeftToRight = leftToRight, BottomToTop = bottomToTop };

    public static FrameVectorBase Create(View view) => Create(view.ViewDirection, view.RightDirection, view.UpDirection);

    /// <summary>
    /// The basis of the transform; flipped, the element is seen from its back (left to right and normal
    /// reversed).
    /// </summary>
    public static FrameVectorBase FromTransform(Transform transform, bool flipFrontView)
    {
        var result = Create(transform.BasisZ, transform.BasisX, transform.BasisY);
        return flipFrontView ? result.Flipped() : result;
    }

    public Transform ToTransform()
    {
        var transform = Transform.Identity;
        transform.BasisX = LeftToRight;
        transform.BasisY = BottomToTop;
        transform.BasisZ = Normal;
        return transform;
    }

    public Transform ToFlipedFrontViewTransform() => Flipped().ToTransform();

    private FrameVectorBase Flipped() => Create(Normal.Negate(), LeftToRight.Negate(), BottomToTop);
}
