namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure
{
    public enum RebarPlanePossitionFromViewPerspective
    {
        /// <summary>
        /// The horizontal - measures rebar in horizontal plane.
        /// </summary>
        Horizontal,
        
        /// <summary>
        /// The vertical - measures rebar in vertical plane.
        /// </summary>
        Vertical,

        FrontBack,

        Diagonal,
    }
}
