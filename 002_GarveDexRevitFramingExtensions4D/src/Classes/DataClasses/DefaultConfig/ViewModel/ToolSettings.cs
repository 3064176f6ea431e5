/*
 * Holds the framing tool's flags, lengths in feet and three nested option objects, read from and
 * written to an XML file in the tool's application data. GetConfig reads the file, or creates new
 * settings when nothing usable comes back, and always runs CheckAndFixToolSettingsCompatability so
 * that no nullable setting or nested object is left null. Persist writes the settings back.
 * SetInstanceParameterFields copies a configuration's values into another instance by reflection.
 * SetSettingsToStaticFields publishes the document and the main-assembly flag to GLOBAL_SETTINGS
 * for code that reads them from there.
 */
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.Bounding;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings;
using GarveDex.Utilities.AppDomainUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// The settings of the framing tool. A configuration keeps its own copy (CommonFrameInfo.ToolsSettings);
    /// the tool's stored copy (GetConfig, Persist) also holds the settings of the whole tool.
    /// Lengths are in feet.
    /// </summary>
    public class ToolSettings
    {
        /// <summary>
        /// GetConfig falls back to this name when it is given null, and Persist always writes to
        /// it, even when the settings were read from another file.
        /// </summary>
        private const string ConfigFileName = "ToolSettings.xml";

        /// <summary>Six meters, the length of a standard timber.</summary>
        private const double StandardTimberLength = 6000 / 304.8;

        /// <summary>
        /// Non-nullable flags such as this start false in a new instance, and the compatibility
        /// check leaves them untouched.
        /// </summary>
        public bool AlignWithMainFramePhysicalElements { get; set; }

        public bool AlignWithMainFramePhysicalElementsCopyParameters { get; set; }

        public bool AlignWithMainFramePhysicalElementsSkipStartStuds { get; set; }

        public bool AllignWithMainFrame { get; set; }

        public bool AllowBraceAnOpeningIntersection { get; set; }

        public bool AllowFirstLastSpacingBiggerThenStudSpacing { get; set; }

        /// <summary>The configuration limits the types it offers by its types filter (the dialog shows the filter's tab).</summary>
        public bool ActivateTypesFilter { get; set; }

        /// <summary>The beams between the frame's top and bottom plates are coped (or cut) to them after an update.</summary>
        public bool UseCopingOrCutting { get; set; }

        public bool ApplyMitterOffToWallToolMitterTopBottomPlates { get; set; }

        public bool AutoAllignCriplesWithNearestLeftStud { get; set; }

        /// <summary>
        /// Null stays null in an instance built with new until CheckAndFixToolSettingsCompatability
        /// sets it to false, so only settings from GetConfig are sure to hold a value.
        /// </summary>
        public bool? AutoAllignCripplesWithStuds { get; set; }

        public bool CalculateDL { get; set; }

        public bool ConnectHeadersToInternalKingStuds { get; set; }

        public bool ConnectLongNoggingToInternalOpeningElement { get; set; }

        public bool ConnectTopSupportHeadersToInternalKingStuds { get; set; }

        public bool ConsiderJoinsInOnElementBoundsAsCrossing { get; set; }

        public bool CopyParametersFromAlignedElements { get; set; }

        public bool CopyParametersFromHost { get; set; }

        public bool CreateNewStudForMostExternalPartOnExternalCorner { get; set; }

        public bool CreateNewStudIfMovedByDistanceFromOpeningEdge { get; set; }

        public bool CutBeams { get; set; }

        public bool CutLogEnds { get; set; }

        public bool CutNoggingsWithOpenings { get; set; }

        public bool CutNonSteepedRidges { get; set; }

        public bool CutOnlyWithSameFrameBeams { get; set; }

        public bool CutPartHostWithFrameElements { get; set; }

        public bool CutTopBottomPlates { get; set; }

        public bool DeleteCrippleStudsIfLenthLessThenMinimal { get; set; }

        public bool DeleteTrimmerStudsIfLenthLessThenMinimal { get; set; }

        /// <summary>
        /// Set to false by the compatibility check when null.
        /// </summary>
        public bool? DissallowJoins { get; set; }

        public bool DoNotMiterPlatesIfNoBeams { get; set; }

        public bool EnableFormulasForWoodElements { get; set; }

        /// <summary>
        /// Tool-wide: SetInstanceParameterFields never copies it from a configuration, and
        /// SetSettingsToStaticFields publishes it to GLOBAL_SETTINGS.
        /// </summary>
        public bool EnableMainAssemblyAndCopiesSystem { get; set; }

        public bool EnableTopSlopedOffset { get; set; }

        public bool FrameLayersByCurrentLayerProfile { get; set; }

        public bool IncludeJoinedWallLayersToConnectionCalculation { get; set; }

        public bool InverseTopBottomPlateCut { get; set; }

        public bool JoinsAreToOwnLocationPoint { get; set; }

        /// <summary>
        /// When null, the compatibility check sets it to 6000 / 304.8 ≈ 19.685 ft. The top
        /// cover/bottom pad maximum and the nogging cut maximum then copy it when they are null
        /// too.
        /// </summary>
        public double? MaximumLegthOfTimber { get; set; }

        /// <summary>
        /// Defaults to 0 when null.
        /// </summary>
        public double? MaximumLegthOfTimberSplitLenthen { get; set; }

        /// <summary>
        /// Defaults to MaximumLegthOfTimber's value at check time, not to the six-meter constant
        /// directly.
        /// </summary>
        public double? MaximumLengthOfTimberForTopCoverBottomPad { get; set; }

        public double? MaximumNoggingCutLength { get; set; }

        /// <summary>
        /// This and the other nullable minimal cut lengths become 0 when null.
        /// </summary>
        public double? MinimalBottomCripleCutLength { get; set; }

        public double? MinimalBottomTrimmerCutLength { get; set; }

        public double? MinimalCripleCutLength { get; set; }

        public double? MinimalNoggingCutLength { get; set; }

        /// <summary>
        /// Not nullable, so it is 0 in a new instance and the compatibility check never sets it.
        /// </summary>
        public double MinimalPlateLength { get; set; }

        public double MinimalSidingWithLastRow { get; set; }

        public double? MinimalStudCutLength { get; set; }

        public double? MinimalTopTrimmerCutLength { get; set; }

        public double MinimumDistanceOnInternalCornerSideFromMostExternalPart { get; set; }

        public double MinimumLegthOfTimberSplit { get; set; }

        public double MinimumStudCrippleDistanceFromOpeningEdge { get; set; }

        public bool MiterNoggingEndsConnectedToFrameSide { get; set; }

        /// <summary>
        /// Set to false by the compatibility check when null.
        /// </summary>
        public bool? MitterSideStudPlates { get; set; }

        public bool? MitterTopBottomPlates { get; set; }

        public bool NumberTopBottomPlates { get; set; }

        public double OpeningDistanceFromBottomToCutOutProfile { get; set; }

        public bool ReactIfFrameHostBottomIsAttachedExteriorWall { get; set; }

        public bool ReactIfFrameHostBottomIsAttachedInteriorWall { get; set; }

        public bool ReactIfFrameHostTopIsAttachedExteriorWall { get; set; }

        public bool ReactIfFrameHostTopIsAttachedInteriorWall { get; set; }

        /// <summary>
        /// Set to false by the compatibility check when null.
        /// </summary>
        public bool? RecalculateFirstLastStudSpacing { get; set; }

        public bool RecalculateOpeningProfileAfterOffset { get; set; }

        public bool RecalculateVConnections { get; set; }

        public bool ReintersectStudsWithPlatesSolids { get; set; }

        /// <summary>
        /// Starts as DoNotRotate, the enum's first member.
        /// </summary>
        public TopBottomPlateOnFacePlaneRotation RotatePlateByHostFace { get; set; }

        public bool SelectHeaderConfigurationByCombinedJoinedOpeningWidth { get; set; }

        public bool SelectKingAndTrimmerConfigurationByCombinedJoinedOpeningWidth { get; set; }

        public bool SelectTopSupportConfigurationByCombinedJoinedOpeningWidth { get; set; }

        public bool SeparateJoinedOpeningsFmModules { get; set; }

        public bool SpecialMiterPerpendicularPlates { get; set; }

        public bool SpecialStudNumbering { get; set; }

        public bool SplitNoggingAtStud { get; set; }

        public double SplitSidingIfRemainingWidthLessThen { get; set; }

        public double SplitStudGap { get; set; }

        public bool SplitTopBottomPlatesFromSameSide { get; set; }

        public bool TurnOnRidgesWhenTopBottomPlatesCutOutOpeningFound { get; set; }

        public bool UseAdditionalFormulasRoof { get; set; }

        public bool UseSpecialRuleForSplitPlates { get; set; }

        public bool VJoinPanelsLengthenLShorthenF { get; set; }

        public bool WriteLeftRightParametersToFrameEndStuds { get; set; }

        public bool WriteLeftRightToRightSideRotateType { get; set; }

        /// <summary>
        /// Starts as DoNotRotate, the enum's first member; RIGHT_SIDE_ROTATE_TYPE below does the
        /// same.
        /// </summary>
        public RightSideRotateType BottomPlateRotateType { get; set; }

        public RightSideRotateType RIGHT_SIDE_ROTATE_TYPE { get; set; }

        public BeamZJustification ZJustification { get; set; }

        public ElementIntersectsBoundingBoxResolveType ElementIntersectsBboxResolveType { get; set; }

        /// <summary>
        /// These three nested objects are created non-null, but deserializing can leave them null;
        /// the compatibility check replaces a null with a fresh default object.
        /// </summary>
        public NoggingToPlateLimits NoggingToPlateLimits { get; set; } = new NoggingToPlateLimits();

        public OpeningSizeLimits OpeningSizeLimits { get; set; } = new OpeningSizeLimits();

        public StudsBetweenOpeningOptions StudsBetweenOpeningOptions { get; set; } = new StudsBetweenOpeningOptions();

        /// <summary>
        /// The stored settings of the tool from the given file of the tool's folder (null: the default
        /// file); new settings where none are stored.
        /// </summary>
        public static ToolSettings GetConfig(string fileName)
        {
            // The as cast yields null for anything that is not a ToolSettings, and the ?? then
            // substitutes a fresh instance, so callers never get null.
            var settings = ApplicationData.DeserializeXml(typeof(ToolSettings), fileName ?? ConfigFileName, true) as ToolSettings
                           ?? new ToolSettings();
            // Runs for read and fresh settings alike, so every setting GetConfig returns has its
            // nullable values filled.
            settings.CheckAndFixToolSettingsCompatability();
            return settings;
        }

        public void Persist()
        {
            ApplicationData.SerializeXml(this, ConfigFileName);
        }

        /// <summary>
        /// Takes the settings that a configuration keeps for itself from <paramref name="source"/>; the
        /// settings of the whole tool stay.
        /// </summary>
        public void SetInstanceParameterFields(ToolSettings source)
        {
            // A null source leaves every setting as it is.
            if (source == null)
                return;
            // Reflection picks up every public writable property, so a property added later is
            // copied without changing this method; properties without a setter are skipped by
            // CanWrite.
            foreach (var property in typeof(ToolSettings).GetProperties()
                         .Where(p => p.CanWrite && p.Name != nameof(EnableMainAssemblyAndCopiesSystem)))
            {
                // Values are assigned as they are, so the three nested option objects end up
                // shared between this instance and source: editing one instance's limits changes
                // the other's.
                property.SetValue(this, property.GetValue(source));
            }
        }

        /// <summary>
        /// Both values go to static members, so each call replaces what earlier calls set for every
        /// later reader.
        /// </summary>
        public void SetSettingsToStaticFields(Document doc)
        {
            GLOBAL_SETTINGS.DocumentStatic = doc;
            GLOBAL_SETTINGS.EnableMainAssemblyAndCopiesMode = EnableMainAssemblyAndCopiesSystem;
        }

        /// <summary>
        /// Settings stored before a setting existed read it as null: they get its default.
        /// </summary>
        public void CheckAndFixToolSettingsCompatability()
        {
            // Each ??= only fills a null, so stored values are kept. Order matters where one
            // default copies another: MaximumLegthOfTimber is settled before the top cover and
            // nogging maximums take its value. With none of the three stored, all three become
            // 19.685 ft; with only MaximumLegthOfTimber = 12 stored, the other two become 12.
            AutoAllignCripplesWithStuds ??= false;
            DissallowJoins ??= false;
            MitterSideStudPlates ??= false;
            MitterTopBottomPlates ??= false;
            RecalculateFirstLastStudSpacing ??= false;
            MaximumLegthOfTimber ??= StandardTimberLength;
            MaximumLegthOfTimberSplitLenthen ??= 0;
            MaximumLengthOfTimberForTopCoverBottomPad ??= MaximumLegthOfTimber;
            MaximumNoggingCutLength ??= MaximumLegthOfTimber;
            MinimalNoggingCutLength ??= 0;
            MinimalStudCutLength ??= 0;
            MinimalCripleCutLength ??= 0;
            MinimalBottomCripleCutLength ??= 0;
            MinimalTopTrimmerCutLength ??= 0;
            MinimalBottomTrimmerCutLength ??= 0;
            // Deserialized settings can hold a null nested object; each gets a new default
            // instance here.
            NoggingToPlateLimits ??= new NoggingToPlateLimits();
            OpeningSizeLimits ??= new OpeningSizeLimits();
            StudsBetweenOpeningOptions ??= new StudsBetweenOpeningOptions();
        }
    }

    public class NoggingToPlateLimits
    {
        public bool MeasureDistanceBetweenAxis { get; set; }

        public double MinimalDistance { get; set; }
    }

    /// <summary>
    /// Openings smaller than these sizes are not framed.
    /// </summary>
    public class OpeningSizeLimits
    {
        public double MinimumWindowSize { get; set; }

        public double MinimumDoorSize { get; set; }

        public double MinimumGenericOpeningSize { get; set; }

        public double MinimumSystemOpeningSize { get; set; }

        public bool EnablePartialOpeningAnalysis { get; set; }
    }

    /// <summary>
    /// Created with defaults: AlignmentType holds its enum's zero value and both flags are false.
    /// </summary>
    public class StudsBetweenOpeningOptions
    {
        public BetweenOpeningsStudAlignmentType AlignmentType { get; set; }

        public bool UseFirstLastOffsetForOpenings { get; set; }

        public bool IncludeZeroVolumeElements { get; set; }
    }
}
