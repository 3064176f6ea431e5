namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    /// <summary>
    /// An element by its id and the path of the document that holds it (the host model or a linked one).
    /// </summary>
    public class ElementInDocument
    {
        public long ElementId { get; set; }

        public string DocumentPathName { get; set; }
    }
}
