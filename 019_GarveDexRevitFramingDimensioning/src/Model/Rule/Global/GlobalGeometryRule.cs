/*
 * Groups the shared global settings with separate settings for standard, non-standard and opening
 * cuts, each created with defaults so no section is null after construction. HasMeasures is true
 * when any of the three cut kinds has a direction enabled.
 */
using System.Xml.Serialization;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global
{
    public class GlobalGeometryRule
    {
        public GlobalGeometryMeasureSettings Global { get; set; } = new GlobalGeometryMeasureSettings();

        public CutMeasureSettings StandardCuts { get; set; } = new CutMeasureSettings();

        public CutMeasureSettings NonStandardCuts { get; set; } = new CutMeasureSettings();

        public CutMeasureSettings OpeningCuts { get; set; } = new CutMeasureSettings();

        #region Filters by xml

        /// <summary>
        /// These public fields are excluded from XML serialization, so a rule read back from XML
        /// keeps their initializer values.
        /// </summary>
        [XmlIgnore]
        public bool FilterMainElementFacesByMaterial = true;
        [XmlIgnore]
        public string ConfigurationName = "Some name";
        [XmlIgnore]
        public double DistanceFromElementFactor = 1;
        [XmlIgnore]
        public bool OnlyTotalNonStandardCut;
        #endregion Filters by xml

        public bool HasMeasures()
        {
            return StandardCuts.HasMeasures() || NonStandardCuts.HasMeasures() || OpeningCuts.HasMeasures();
        }
    }
}
