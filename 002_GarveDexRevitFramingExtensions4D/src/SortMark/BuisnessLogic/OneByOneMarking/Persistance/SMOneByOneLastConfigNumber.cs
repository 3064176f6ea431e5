/*
 * Serializable record, saved as XML by SMOneByOneLastConfigNumberSchema, that ties a configuration
 * GUID to string-keyed integers. Every new instance gets a fresh random LastConfigNumberGUID,
 * which SMOneByOneElementConfigGuidFilter compares against element records.
 */
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Persistance.Schemas;

using GarveDex.Revit.UnitUtilities;
using GarveDex.Utilities.SerializationUtils;

using System;

namespace GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Persistance
{
    public class SMOneByOneLastConfigNumber
    {

        public string ConfigurationGUID { get; set; }

        public string LastConfigNumberGUID { get; set; } = Guid.NewGuid().ToString();

        public SerializableDictionary<string, int> LastNumbers { get; set; } = new SerializableDictionary<string, int>();

    }
}
