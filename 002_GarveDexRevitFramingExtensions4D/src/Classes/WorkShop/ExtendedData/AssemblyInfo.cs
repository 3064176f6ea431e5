using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData
{
    /// <summary>
    /// The workshop configuration an assembly was made with, kept on the assembly, and the
    /// instance configuration when the assembly has its own.
    /// </summary>
    public class AssemblyInfo
    {
        public string ConfigurationName { get; set; }

        public AssemblyViewInstanceConfig InstanceConfiguration { get; set; }

        public static AssemblyInfo Get(Element assembly)
        {
            return ExtendedDataPersistance.GetPersisted<AssemblyInfo>(assembly, nameof(AssemblyInfo));
        }

        public static bool HasExtendedData(Element element)
        {
            return ExtendedDataPersistance.HasPersisted(element, nameof(AssemblyInfo));
        }

        /// <summary>
        /// Keeps the instance configuration on the assembly, with the name of the workshop
        /// configuration it came from.
        /// </summary>
        public static void PersistAsInstance(Element assembly, AssemblyViewInstanceConfig instanceConfiguration)
        {
            instanceConfiguration.IsInstanceConfiguration = true;
            AssemblyInfo info = new AssemblyInfo
            {
                ConfigurationName = instanceConfiguration.Configuration?.ConfigurationName,
                InstanceConfiguration = instanceConfiguration
            };
            ExtendedDataPersistance.Persist(assembly, nameof(AssemblyInfo), info);
        }

        /// <summary>
        /// Each assembly keeps the name of the configuration it is made by.
        /// </summary>
        public static void SetSharedParameterValues(List<Element> assemblies, DefaultWorkShopmanager configuration, DateTime created)
        {
            foreach (var assembly in assemblies)
            {
                ExtendedDataPersistance.Persist(assembly, nameof(AssemblyInfo), new AssemblyInfo { ConfigurationName = configuration.ConfigurationName });
            }
        }
    }
}
