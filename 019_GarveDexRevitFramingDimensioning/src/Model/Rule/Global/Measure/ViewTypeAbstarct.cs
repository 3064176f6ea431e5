/*
 * Three pairs of view axes numbered 1 to 3, with INVALID as 0 and therefore the default.
 */
namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure
{
    public enum ViewTypeAbstarct
    {
        INVALID = default(int),
        
        TopBottom,
        
        FrontBack,
        
        LeftRight,
    }
}
