namespace GarveDex.Common.Model
{
    /// <summary>
    /// The stored form of a chosen list item: its id and caption only.
    /// </summary>
    public class DisplayModelDTO
    {
        public DisplayModelDTO()
        {
            Id = DisplayModel.GetNone().Id;
        }

        public DisplayModelDTO(DisplayModel model)
        {
            Id = model?.Id;
            Name = model?.Name;
        }

        public string Id { get; set; }

        public string Name { get; set; }
    }
}
