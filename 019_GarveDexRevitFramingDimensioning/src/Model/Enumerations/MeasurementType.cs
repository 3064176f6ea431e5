namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations
{
    public enum MeasurementType
    {
        /// <summary>
        /// The vertical - new line is vertical 
        /// </summary>
        Vertical,
        
        /// <summary>
        /// The horizontal - new line is horizontal 
        /// </summary>
        Horizontal,

        /// <summary>
        /// The diagonal - new line is diagonal 
        /// </summary>
        Diagonal,

        DiagonalAcross,

        TotalDiagonal,
    }
}
