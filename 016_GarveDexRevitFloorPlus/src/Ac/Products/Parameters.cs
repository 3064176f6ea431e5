using System.Collections.Generic;

namespace Ac.Products
{
    public class Parameter
    {
        public Parameter(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; }
        public string Value { get; }
    }

    /// <summary>
    /// The named values of a package or a component.
    /// </summary>
    public class Parameters : List<Parameter>
    {
        /// <summary>
        /// The value of the parameter <paramref name="key"/>; null where there is no such parameter.
        /// </summary>
        public string GetValue(string key)
        {
            return Find(x => x.Key == key)?.Value;
        }
    }
}
