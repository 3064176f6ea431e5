/*
 * Shows a frame's four WallOffsets values as rows of the configuration dialog and writes them
 * back. For each of bottom, bottom sloped, top and top sloped it adds a length row, then a boolean
 * row for the matching IsNotOnFramePlane flag; both properties are found by reflection from the
 * name. The top sloped pair is shown or hidden by the tool settings' enableTopSlopedOffset: once
 * when the rows are created, and again on each change that ToolSettingsPropertyChanged receives.
 * CreateRuleParameters must run before UpdateFromRuleParameters, which reads the rows by the same
 * names.
 */
using System.ComponentModel;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Wpf.Extensions.ObservableCollections;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The offsets of a frame from its host's top and bottom, as a section of the framing configuration.
    /// </summary>
    public class WallOffsetsInfo : RuleParameterTypeInfoBase
    {
        public WallOffsetsInfo()
        {
            GroupName = nameof(WallOffsetsInfo);
        }

        public WallOffsets Offsets { get; set; } = new WallOffsets();

        /// <summary>
        /// The order here sets the row order. Each entry needs a WallOffsets property of that name
        /// and one of that name plus IsNotOnFramePlane, or GetProperty returns null and the loops
        /// throw.
        /// </summary>
        private static readonly string[] OffsetNames =
            { nameof(WallOffsets.BottomOffset), nameof(WallOffsets.BottomSlopedOffset), nameof(WallOffsets.TopOffset), nameof(WallOffsets.TopSlopedOffset) };

        public void CreateRuleParameters(ToolSettings toolSettings, Document doc, string lengthFormat, string space)
        {
            RuleParameters = new ObservableCollectionEx<RuleParameterExtended>();
            foreach (var name in OffsetNames)
            {
                var property = typeof(WallOffsets).GetProperty(name);
                // For example, TopOffset pairs with TopOffsetIsNotOnFramePlane, and each row's
                // caption key is "globalCaption" followed by the property name.
                var notOnPlane = typeof(WallOffsets).GetProperty(name + "IsNotOnFramePlane");
                RuleParameters.Add(RuleParameterExtended.CreateLength(doc, name, space + FramingLocalizationUtils.GetString("globalCaption" + name),
                    (double)property.GetValue(Offsets), lengthFormat));
                RuleParameters.Add(RuleParameterExtended.CreateBooleanParameter(notOnPlane.Name,
                    space + FramingLocalizationUtils.GetString("globalCaption" + notOnPlane.Name), (bool)notOnPlane.GetValue(Offsets)));
            }
            // Null tool settings count as off, so the top sloped rows start hidden.
            ShowTopSlopedOffset(toolSettings?.EnableTopSlopedOffset == true);
        }

        public void UpdateFromRuleParameters(Document doc)
        {
            foreach (var name in OffsetNames)
            {
                var property = typeof(WallOffsets).GetProperty(name);
                var notOnPlane = typeof(WallOffsets).GetProperty(name + "IsNotOnFramePlane");
                property.SetValue(Offsets, RuleParameters.UpdateDoubleLength(name, doc, (double)property.GetValue(Offsets)));
                notOnPlane.SetValue(Offsets, RuleParameters.UpdateBoolean(notOnPlane.Name, (bool)notOnPlane.GetValue(Offsets)));
            }
        }

        /// <summary>Told of the changes of the tool settings' rows: the sloped top offset follows "enableTopSlopedOffset".</summary>
        public void ToolSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is RuleParameterExtended rp && rp.Name == "enableTopSlopedOffset")
                ShowTopSlopedOffset(rp.GetValueBoolean());
        }

        private void ShowTopSlopedOffset(bool show)
        {
            // When RuleParameters is null, both calls are skipped.
            RuleParameters?.SetVisibilityForParameter(nameof(WallOffsets.TopSlopedOffset), show);
            RuleParameters?.SetVisibilityForParameter(nameof(WallOffsets.TopSlopedOffsetIsNotOnFramePlane), show);
        }
    }
}
