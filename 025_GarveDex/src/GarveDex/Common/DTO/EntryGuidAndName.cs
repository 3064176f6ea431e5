namespace GarveDex.Common.DTO
{
    /// <summary>
    /// A stored reference to an entry (e.g. a parameter) by its Guid, with its name for display. Two references are
    /// equal when their Guids are.
    /// </summary>
    public class EntryGuidAndName
    {
        public string Guid { get; set; }

        public string Name { get; set; }

        public override bool Equals(object obj) => obj is EntryGuidAndName other && other.Guid == Guid;

        public override int GetHashCode() => Guid?.GetHashCode() ?? 0;
    }
}
