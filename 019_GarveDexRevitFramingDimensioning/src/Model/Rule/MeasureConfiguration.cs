using System;
using System.Collections.Generic;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Config;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global;
using GarveDex.WorkshopDrawings.TextNote.Settings.Model;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// A smart dimensions configuration: the rules that measure the elements of each category, the measures of the
    /// whole geometry and the settings of all its dimensions. Kept as an XML file named after it.
    /// </summary>
    public class MeasureConfiguration : IConfiguration
    {
        public string Name { get; set; }

        public Guid ID { get; set; } = Guid.NewGuid();

        public MeasureConfigurationSettings Settings { get; set; } = new MeasureConfigurationSettings();

        public List<MeasureRule> Rules { get; set; } = new List<MeasureRule>();

        public GlobalGeometryRule GlobalGeometry { get; set; } = new GlobalGeometryRule();

        /// <summary>
        /// Brings the text note and tag settings of a configuration saved in an older form to the present one. The
        /// configurations read here are kept in the present form only, so there is nothing to move.
        /// </summary>
        public void MigrateCreateTextNotesTagsFromOldToNew()
        {
        }
    }

    /// <summary>
    /// The settings of a configuration that all its dimensions share: the totals and the text notes' annotation.
    /// </summary>
    public class MeasureConfigurationSettings
    {
        public TotalMeasureDetails TotalMeasureDetails { get; set; } = new TotalMeasureDetails();

        public TextNoteAnnotationSettings TextNoteAnnotationSettings { get; set; } = new TextNoteAnnotationSettings();
    }
}
