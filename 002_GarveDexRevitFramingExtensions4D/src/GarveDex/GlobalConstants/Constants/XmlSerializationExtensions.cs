using GarveDex.Utilities.SerializationUtils;

namespace GarveDex.GlobalConstants.Constants
{
    public static class XmlSerializationExtensions
    {
        /// <summary>
        /// The value written as an XML string (the project's serializer).
        /// </summary>
        public static string SerializeXml(this object value)
        {
            return Serializer.SerializeXml(value);
        }
    }
}
