/*
 * Supplies the frame configuration list by reading the directory given at construction. Each
 * Provide call builds a new SerializedTypeProvider, so every call reads the files again.
 */
using System.Collections.Generic;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.Repository.Common;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations
{
    public class SequentalFileLoader : IProvider<List<DeserializedObjectFromFile<FrameConfigurationInfo>>>
    {
        private readonly string _path;
        
        public SequentalFileLoader(string path)
        {
            _path = path;
        }

        /// <summary>
        /// Its return type matches the loader that
        /// AsyncFileConfigurationRepository&lt;FrameConfigurationInfo&gt; takes, so it can be
        /// passed to that constructor.
        /// </summary>
        public List<DeserializedObjectFromFile<FrameConfigurationInfo>> Provide()
        {
            SerializedTypeProvider typeProvider = new SerializedTypeProvider(_path);
            //Get configurations
            return typeProvider.GetObjectsAndFileInfoFromPath<FrameConfigurationInfo>(false);
        }
    }
}
