namespace GarveDex.Utilities.GenericUtils
{
    /// <summary>
    /// A developer's overrides, read by DevConfigUtils.GetDevConfig from DevConfig.xml.
    /// </summary>
    public class DevConfig
    {
        public string FramingType { get; set; }
        public string LibraryPath { get; set; }
    }
}
