namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External
{
    /// <summary>
    /// The frame's elements that come from outside it: frame elements copied in from another frame, and free
    /// elements (beams, columns) added to it.
    /// </summary>
    public class ExternalAdditionalFrameElements
    {
        public CopiedFrameElementsRepository CopiedFrameElements { get; set; } = new CopiedFrameElementsRepository();

        public CopiedFrameElementsRepository AddedExternalFrameElements { get; set; } = new CopiedFrameElementsRepository();
    }
}
