namespace GarveDex.ElementExtentions.StorageClasses
{
    /// <summary>
    /// One choice of a rule parameter's list: the key stored as its value, the text shown, and an optional tag.
    /// </summary>
    public class KeyValue
    {
        public string Key { get; set; }

        public string Value { get; set; }

        public string Tag { get; set; }

        public KeyValue()
        {
        }

        public KeyValue(string key, string value)
        {
            Key = key;
            Value = value;
        }
    }
}
