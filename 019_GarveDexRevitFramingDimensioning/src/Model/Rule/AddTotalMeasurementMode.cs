namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public enum AddTotalMeasurementMode
    {
        FirstAndLast,
        
        First,
        
        Last,
        
        None,

        /// <summary>
        /// The unspecified - used only in situaion when defining view rules and conditions for diferent when view is diagnoal
        /// </summary>
        Unspecified,
    }
}
