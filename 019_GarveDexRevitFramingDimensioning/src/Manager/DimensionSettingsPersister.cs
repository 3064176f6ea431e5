/*
 * Stores on a smart dimension the settings it was made with, through one static general element
 * schema, and reads them back from any element.
 */
using System;
using Autodesk.Revit.DB;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.ElementUtils.PersistanceUtils;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Manager
{
    /// <summary>
    /// Keeps on a smart dimension the settings of the configuration it was made with, and reads them back.
    /// </summary>
    public class DimensionSettingsPersister : IValueSetter<Dimension, MeasurementSettingsFromDimensionConfig>,
        IValueProvider<Element, MeasurementSettingsFromDimensionConfig>
    {
        /// <summary>
        /// Static, so every instance reads and writes through the same schema object.
        /// </summary>
        private static readonly GeneralElementSchema<MeasurementSettingsFromDimensionConfig> Schema =
            new GeneralElementSchema<MeasurementSettingsFromDimensionConfig>(new Guid("5b0f3c2e-8d1a-4f6e-9c47-2a9e6d1b7f30"),
                "SmartDimensionSettings", "The settings a smart dimension was made with.", "Settings");

        public void SetValue(Dimension item, MeasurementSettingsFromDimensionConfig value)
        {
            // A null dimension or null settings writes nothing and leaves any earlier stored
            // settings in place.
            if (item != null && value != null)
            {
                Schema.SaveInfo(item, value);
            }
        }

        public MeasurementSettingsFromDimensionConfig Provide(Element item)
        {
            return Schema.GetInfo(item);
        }
    }
}
