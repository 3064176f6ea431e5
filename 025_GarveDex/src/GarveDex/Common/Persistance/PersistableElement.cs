namespace GarveDex.Common.Persistance
{
    /// <summary>
    /// An element kept in a saved setting by its unique id.
    /// </summary>
    public class PersistableElement
    {
        public string Uid { get; set; }
    }
}
