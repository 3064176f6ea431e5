using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Measure
{
    /// <summary>
    /// The length of a face of a rebar: a rebar's geometry in a view may carry no references of its own, so where a
    /// point has none the rebar itself is measured there.
    /// </summary>
    public class RebarFaceMeasure : FaceMeasure
    {
        private readonly Element _rebar;

        public RebarFaceMeasure(Element rebar, View view, Face face, Transform transform, XYZ orderDirection, XYZ viewDirection)
            : base(face, transform, orderDirection, viewDirection, true, view)
        {
            _rebar = rebar;
        }

        protected override Reference GetReference(XYZ point) => base.GetReference(point) ?? new Reference(_rebar);
    }
}
