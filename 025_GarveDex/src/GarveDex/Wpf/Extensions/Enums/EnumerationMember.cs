namespace GarveDex.Wpf.Extensions.Enums
{
    /// <summary>
    /// An enum value offered in a list, with the caption shown for it.
    /// </summary>
    public class EnumerationMember
    {
        public string Description { get; set; }

        public object Value { get; set; }
    }
}
