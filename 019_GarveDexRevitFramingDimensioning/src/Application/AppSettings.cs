/*
 * Settings record that fills IConfiguration's Name and remembers the last used configuration by
 * both its Guid and its name.
 */
using System;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Config;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Application
{
    public class AppSettings : IConfiguration
    {
        public string Name { get; set; }
        
        public Guid LastUsedConfiguration { get; set; }
        
        public string LastUsedConfigurationName { get; set; }
    }
}
