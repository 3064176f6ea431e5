using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace GarveDex.ElementUtils
{
    public static class RebarUtils
    {
        /// <summary>
        /// The element the rebar is hosted by; none where its host is not in the document.
        /// </summary>
        public static Element GetHost(Rebar rebar)
        {
            return rebar?.Document?.GetElement(rebar.GetHostId());
        }

        public static XYZ GetRebarNormal(Rebar rebar) => rebar.Normal;

        public static ElementId GetRebarShapeId(Rebar rebar) => rebar.GetShapeId();

        public static Curve GetRebarDistributionPath(Rebar rebar) => rebar.DistributionPath;

        public static Curve GetRebarDistributionPath(RebarInSystem rebar) => rebar.DistributionPath;

        public static Curve GetRebarDistributionPath(RebarContainerItem item) => item.DistributionPath;

        /// <summary>
        /// A rebar of one bar (its layout rule is single).
        /// </summary>
        public static bool IsSingleBar(Element element) => element is Rebar rebar && rebar.LayoutRule == RebarLayoutRule.Single;

        /// <summary>
        /// A rebar laid out as a set of bars.
        /// </summary>
        public static bool IsRebarSet(Element element) => element is Rebar rebar && rebar.LayoutRule != RebarLayoutRule.Single;

        /// <summary>
        /// The shape of the bars of a rebar or of a rebar in a reinforcement system; none for other elements.
        /// </summary>
        public static RebarShape GetShape(Element element)
        {
            if (element is Rebar rebar)
                return element.Document?.GetElement(rebar.GetShapeId()) as RebarShape;
            if (element is RebarInSystem rebarInSystem)
                return element.Document?.GetElement(rebarInSystem.RebarShapeId) as RebarShape;
            return null;
        }
    }
}
