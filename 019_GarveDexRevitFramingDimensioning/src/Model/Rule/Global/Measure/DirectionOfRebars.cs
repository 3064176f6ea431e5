namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure
{
    public enum DirectionOfRebars
    {
        Horizontal,
        Vertical,
        Diagonal,
        
        /// <summary>
        /// Selects measures rebarwhich are perpindicular comparing to selected viewer. 
        /// </summary>
        FromViewer,
    }
}
