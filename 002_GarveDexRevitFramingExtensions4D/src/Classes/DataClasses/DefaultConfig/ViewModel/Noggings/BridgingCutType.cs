/*
 * Turns a BridgingCutType, which says whether the bridging element or the elements it meets get
 * cut, into a localized caption whose wording depends on the kind of join. GetCutTypeCaption
 * checks the sub-type first and the cut direction second. BridgingCutTypeLocalizedEnum is a WPF
 * multi-value converter that takes the enum member list and the join identity. It rewrites each
 * member's Description through GetCutTypeCaption, so a bound list shows wording for that join.
 * FlipCutType swaps the two cutting directions.
 */
using System.ComponentModel;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Wpf.Extensions.Enums;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

public static class BridgingCutTypeUtils
{
    /// <summary>
    /// Swaps the two directions. None, and any value outside the three named members, maps to None,
    /// so flipping twice gives back the input only for named members.
    /// </summary>
    public static BridgingCutType FlipCutType(this BridgingCutType cutType)
    {
        switch(cutType)
        {
            case BridgingCutType.BridgingElementCutsOtherElements:
                return BridgingCutType.OtherElementsCutsBridgingElement;
            case BridgingCutType.OtherElementsCutsBridgingElement:
                return BridgingCutType.BridgingElementCutsOtherElements;
            case BridgingCutType.None:
                return BridgingCutType.None;
            default:
                return BridgingCutType.None;
        }
    }

    /// <summary>
    /// Lookup exceptions are swallowed. Any sub-type and direction pair that returns nothing below
    /// falls through to EnumHellper.GetDescription of cutType, which is the version possibly
    /// swapped for VerticalNogging.
    /// </summary>
    public static string GetCutTypeCaption(BridgingCutType cutType, BridgingCutTypeSubTypes type)
    {
        try
        {
            // For these two vertical sub-types, "other elements cut this" gets the plain Cut
            // caption from Ac.Mui.Localization before the switch. Their other directions reach the
            // default branch.
            if(type == BridgingCutTypeSubTypes.VerticalFreeNogging || type == BridgingCutTypeSubTypes.VerticalSupportStud)
            {
                // SPECIALLY FOR Vert Free Nog That Cuts Others
                if(cutType == BridgingCutType.OtherElementsCutsBridgingElement)
                    return Ac.Mui.Localization.GetString("globalCaptionCut");
            }

            switch(type)
            {
                case BridgingCutTypeSubTypes.OpeningElements:
                    switch(cutType)
                    {
                        case BridgingCutType.None:
                            return FramingLocalizationUtils.GetString("globalCaptionDontCut", "Don't Cut");
                        case BridgingCutType.BridgingElementCutsOtherElements:
                            return FramingLocalizationUtils.GetString("globalCaptionCutOtherElements");
                        case BridgingCutType.OtherElementsCutsBridgingElement:
                            return FramingLocalizationUtils.GetString("globalCaptionCut");
                    }

                    break;
                case BridgingCutTypeSubTypes.PlateWithStuds:
                    switch(cutType)
                    {
                        case BridgingCutType.None:
                            return FramingLocalizationUtils.GetString("globalCaptionDontCut", "Don't Cut");
                        case BridgingCutType.BridgingElementCutsOtherElements:
                            return FramingLocalizationUtils.GetString("globalCaptionPlateCutsStud");
                        case BridgingCutType.OtherElementsCutsBridgingElement:
                            return FramingLocalizationUtils.GetString("globalCaptionStudCutsPlate");
                    }

                    break;
                case BridgingCutTypeSubTypes.BracingVertical:
                    if(cutType == BridgingCutType.None) return FramingLocalizationUtils.GetString("globalCaptionDontCut");
                    if(cutType == BridgingCutType.OtherElementsCutsBridgingElement) return FramingLocalizationUtils.GetString("globalCaptionCutBracing");
                    if(cutType == BridgingCutType.BridgingElementCutsOtherElements) return FramingLocalizationUtils.GetString("globalCaptionCutStuds");

                    break;
                case BridgingCutTypeSubTypes.BracingNogging:
                    if(cutType == BridgingCutType.None) return FramingLocalizationUtils.GetString("globalCaptionDontCut");
                    if(cutType == BridgingCutType.OtherElementsCutsBridgingElement) return FramingLocalizationUtils.GetString("globalCaptionCutBracing");
                    if(cutType == BridgingCutType.BridgingElementCutsOtherElements)
                    {
                        // Unless the global frame host type is IStud, the caption also names
                        // blocking, so the result depends on GLOBAL_STATE at call time.
                        if(GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.IStud)
                            return FramingLocalizationUtils.GetString("globalCaptionBracingCutBridgingNoggingBlocking");
                        return FramingLocalizationUtils.GetString("globalCaptionBracingCutBridgingNogging");
                    }

                    break;
                default:
                    // OtherElementsCutsBridgingElement has already returned on the line below. The
                    // swap therefore only turns BridgingElementCutsOtherElements into
                    // OtherElementsCutsBridgingElement, which then takes the nogging caption
                    // further down.
                    if(type == BridgingCutTypeSubTypes.VerticalNogging)
                    {
                        if(cutType == BridgingCutType.OtherElementsCutsBridgingElement) return FramingLocalizationUtils.GetString("globalCaptionCut");
                        if(cutType == BridgingCutType.OtherElementsCutsBridgingElement)
                            cutType = BridgingCutType.BridgingElementCutsOtherElements;
                        else if(cutType == BridgingCutType.BridgingElementCutsOtherElements)
                            cutType = BridgingCutType.OtherElementsCutsBridgingElement;
                    }

                    // Reached by VerticalNogging, VerticalFreeNogging and VerticalSupportStud.
                    // Example: VerticalNogging with BridgingElementCutsOtherElements, swapped
                    // above, returns globalCaptionCutNogging on an IStud host and the blocking
                    // caption otherwise.
                    if(cutType == BridgingCutType.OtherElementsCutsBridgingElement)
                    {
                        if(GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.IStud)
                            return FramingLocalizationUtils.GetString("globalCaptionBracingCutBridgingNoggingBlocking");
                        return FramingLocalizationUtils.GetString("globalCaptionCutNogging");
                    }

                    if(cutType == BridgingCutType.BridgingElementCutsOtherElements) return FramingLocalizationUtils.GetString("globalCaptionCutStuds");
                    if(cutType == BridgingCutType.None) return FramingLocalizationUtils.GetString("globalCaptionDontCut");

                    break;
            }
        }
        catch
        {
        }

        return EnumHellper.GetDescription(cutType);
    }
}

/// <summary>
/// values[0] is expected to be an EnumerationMember[] of BridgingCutType members and values[1] a
/// CustomJoinTypeIdentity. The array is changed in place and the same object is returned.
/// </summary>
public class BridgingCutTypeLocalizedEnum : MarkupExtension, IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        try
        {
            if(values[1] is CustomJoinTypeIdentity type)
            {
                var sub = type.GetCutSubType();

                // If values[0] is not an EnumerationMember[], the as-cast gives null and the
                // foreach throws. The catch swallows this, and values[0] is returned unchanged.
                foreach(var member in values[0] as EnumerationMember[])
                    member.Description = BridgingCutTypeUtils.GetCutTypeCaption((BridgingCutType)member.Value, sub);
            }
        }
        catch
        {
        }

        return values[0];
    }

    /// <summary>
    /// One-way only; the edited descriptions are never converted back.
    /// </summary>
    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Returning the instance lets XAML use the converter inline as a markup extension without a
    /// resource entry.
    /// </summary>
    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        return this;
    }
}

/// <summary>
/// None is shown as "Don't Cut"; the other two members name which side does the cutting.
/// </summary>
public enum BridgingCutType
{
    None,
    BridgingElementCutsOtherElements,
    OtherElementsCutsBridgingElement,
}

/// <summary>
/// Selects the wording in GetCutTypeCaption. VerticalNogging, VerticalFreeNogging and
/// VerticalSupportStud have no case of their own there and go through its default branch.
/// </summary>
public enum BridgingCutTypeSubTypes
{
    OpeningElements,
    PlateWithStuds,
    VerticalNogging,
    VerticalFreeNogging,
    VerticalSupportStud,
    BracingNogging,
    BracingVertical,
}
