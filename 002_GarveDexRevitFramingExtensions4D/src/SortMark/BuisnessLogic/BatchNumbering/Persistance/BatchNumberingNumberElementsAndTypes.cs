/*
 * Serializable record of the configuration GUIDs that drive CLT type, element and member
 * numbering. BatchNumberingDataContextForCLT reads and writes it as XML; the three GUIDs are
 * public fields, and the configuration identity has fixed defaults.
 */
using GarveDex.Repository.Configuration;
using GarveDex.Repository.Configuration.Interfaces;
using System;
using System.Xml.Serialization;

namespace GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.BatchNumbering.Persistance
{
    [Serializable]
    public class BatchNumberingNumberElementsAndTypes : IXmlConfiguration
    {       
        public string NumberTypesGUID; //Mark TYPES numering
        public string NumberElementsGUID ;  //Mark ELEMENTS numering       
        public string NumberMembersGUID; //Mark MEMBERS numering
        public string GUID { get; set; }
        public string ConfigurationName { get; set; } = "CLTElementsTypes";

        public bool IsPedefinedConfig { get; set; } = true;
    }
}
