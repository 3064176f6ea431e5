using System;
using System.IO;
using System.Xml.Serialization;

namespace GarveDex.Repository.Configuration
{
    /// <summary>
    /// The name of the configuration that a folder's repository uses when none is chosen, kept in a file of that
    /// folder.
    /// </summary>
    public class DefaultConfigurationNameProvider
    {
        public const string FileName = "DefaultConfiguration.xml";

        private string _path;

        public string ConfigurationName { get; set; }

        /// <summary>
        /// The default of the folder; an empty one where the folder has no readable default.
        /// </summary>
        public static DefaultConfigurationNameProvider GetDefaultConfigInfo(string path)
        {
            DefaultConfigurationNameProvider result = null;
            string file = Path.Combine(path, FileName);
            if (File.Exists(file))
            {
                try
                {
                    using (var stream = File.OpenRead(file))
                    {
                        result = new XmlSerializer(typeof(DefaultConfigurationNameProvider)).Deserialize(stream) as DefaultConfigurationNameProvider;
                    }
                }
                catch (InvalidOperationException)
                {
                }
            }
            result = result ?? new DefaultConfigurationNameProvider();
            result._path = path;
            return result;
        }

        public void Persist()
        {
            Directory.CreateDirectory(_path);
            using (var stream = File.Create(Path.Combine(_path, FileName)))
            {
                new XmlSerializer(typeof(DefaultConfigurationNameProvider)).Serialize(stream, this);
            }
        }
    }
}
