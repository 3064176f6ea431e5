/*
 * Picks the settings that apply to one sheathing part out of the part and sheathing configuration
 * view models, using the part's join info. Two flags on PartJoinInfo drive the layout,
 * opening-offset and mark lookups: IsFirst chooses the first or second layer, and IsOuter chooses
 * outer or inner sheathing. The wall join type at one end of the part, plus whether that end is
 * the start, drives the connection-settings lookups. Every method catches any exception and then
 * returns null, so callers must handle a null result.
 */
using System.Collections.Generic;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
/// <summary>
/// Holds no state, so its methods can be called in any order and from any caller.
/// </summary>
public static class SheatingSettingsByJoin
{
    /// <summary>
    /// Picks one of four layouts; for example, IsFirst false and IsOuter true gives
    /// OuterSheathing.SecondLayer from SheatingLayoutSettings.
    /// </summary>
    internal static SheathingLayout GetSheathingLayout(SheathingConfigurationVM sheathingConfig,
        PartJoinInfo partJoinInfo)
    {
        // Stays null if any step of the settings property chain throws before the assignment.
        SheathingLayout layout = null;
        try
        {
            if (partJoinInfo.IsFirst)
            {
                //first sheathing
                if (partJoinInfo.IsOuter)
                {
                    //outer sheathing
                    layout = sheathingConfig.SheatingLayoutSettings.OuterSheathing.FirstLayer;
                }
                else
                {
                    //inner sheathing
                    layout = sheathingConfig.SheatingLayoutSettings.InnerSheathing.FirstLayer;
                }
            }
            else
            {
                // Any part not flagged as first is treated as the second layer, since there is no
                // third branch.
                if (partJoinInfo.IsOuter)
                {
                    //outer sheathing
                    layout = sheathingConfig.SheatingLayoutSettings.OuterSheathing.SecondLayer;
                }
                else
                {
                    //inner sheathing
                    layout = sheathingConfig.SheatingLayoutSettings.InnerSheathing.SecondLayer;
                }
            }
        }
        catch { }
        return layout;
    }
    /// <summary>
    /// Uses the same four-way choice as GetSheathingLayout, but reads AdditionalOpeningOffsets and
    /// returns the per-opening-type dictionary for that layer and side.
    /// </summary>
    internal static Dictionary<SheathingOpeningType,SheathingOpeningLayerSettings> GetSheathingOpeningOffsetAdditional(SheathingConfigurationVM sheathingConfig,PartJoinInfo partJoinInfo)
    {
        Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings> dictionary = null;
        try
        {
            if (partJoinInfo.IsFirst)
            {
                //first sheathing
                if (partJoinInfo.IsOuter)
                {
                    //outer sheathing
                    dictionary = sheathingConfig.AdditionalOpeningOffsets.OuterSheathing.FirstLayerOpenings;
                }
                else
                {
                    //inner sheathing
                    dictionary = sheathingConfig.AdditionalOpeningOffsets.InnerSheathing.FirstLayerOpenings;
                }
            }
            else
            {
                if (partJoinInfo.IsOuter)
                {
                    //outer sheathing
                    dictionary = sheathingConfig.AdditionalOpeningOffsets.OuterSheathing.SecondLayerOpenings;
                }
                else
                {
                    //inner sheathing
                    dictionary = sheathingConfig.AdditionalOpeningOffsets.InnerSheathing.SecondLayerOpenings;
                }
            }
        }
        catch { }
        // Null when the lookup threw.
        return dictionary;
    }
    /// <summary>
    /// Get part end connection settings
    /// </summary>
    internal static PartConnectionSettings GetPartEndConnectionSettings(SheathingConfigurationVM sheathingConfig, PartJoinInfo partJoinInfo, WallJoinType joinType, bool isStartJoin)
	{
		// Picks the connection settings for one end of the part. isStartJoin chooses StartJoinInfo
		// or EndJoinInfo, and the UniqueId of that end's Wall1 type becomes the lookup key. Join
		// types with no case here return null.
		try
		{
			// The null-conditional chain gives a null id when Wall1 or its type is missing, and
			// that null is passed on to the lookups.
			string wallTypeId = (isStartJoin ? partJoinInfo.StartJoinInfo : partJoinInfo.EndJoinInfo).Wall1?.WallType?.UniqueId;

			switch (joinType)
			{
				case WallJoinType.L:
					// L and V joins both use the outer-corner lookups, split by IsOuter into the
					// outer-sheathing or inner-sheathing method, and pass false as the flag.
					if (partJoinInfo.IsOuter)
						return sheathingConfig.LConnectionSettings.GetOuterCornerOuterSheathingSettingsByWallType(partJoinInfo, false, wallTypeId);
					else
						return sheathingConfig.LConnectionSettings.GetOuterCornerInnerSheathingSettingsByWallType(partJoinInfo, false, wallTypeId);

				case WallJoinType.V:
					if (partJoinInfo.IsOuter)
						return sheathingConfig.VConnectionSettings.GetOuterCornerOuterSheathingSettingsByWallType(partJoinInfo, false, wallTypeId);
					else
						return sheathingConfig.VConnectionSettings.GetOuterCornerInnerSheathingSettingsByWallType(partJoinInfo, false, wallTypeId);
				case WallJoinType.T:
					{
						// A T join keys on the type of the wall attached at the T for this end,
						// not on Wall1, so wallTypeId is not used in this case.
						string wall1TypeId = isStartJoin ? partJoinInfo.PartStartConnectedTWall?.WallType?.UniqueId : partJoinInfo.PartEndConnectedTWall?.WallType?.UniqueId;
						return sheathingConfig.TConnectionSettings.GetSettingsByWallType(partJoinInfo, false, wall1TypeId);
					}

				case WallJoinType.FTS:
				case WallJoinType.F:
					// At an end join, IsOuter picks the bool passed to GetSettings: true for outer
					// and false for inner. A start join ignores IsOuter entirely.
					if (!isStartJoin)
						if (partJoinInfo.IsOuter)
							return sheathingConfig.FreeEndConnectionSettings.FreeEndEndConnectionSheathingSettings.GetSettings(partJoinInfo, true);
						else
							return sheathingConfig.FreeEndConnectionSettings.FreeEndEndConnectionSheathingSettings.GetSettings(partJoinInfo, false);
					else
						return sheathingConfig.FreeEndConnectionSettings.FreeEndStartConnectionSheathingSettings.GetSettings(partJoinInfo, false);//F的时候始终只去内墙的值
				default:
					break;
			}
		}
		catch { }
		return null;

	}

	/// <summary>
	/// This overload for PartConfigurationVM has no outer/inner split and covers more join types.
	/// Its bool argument is true for the F-prefixed variants (FLI, VFI, FLE, VFE, FTI) and false
	/// for L, V, T, LI and VI.
	/// </summary>
	internal static PartConnectionSettings GetPartEndConnectionSettings(PartConfigurationVM sheathingConfig, PartJoinInfo partJoinInfo, WallJoinType joinType, bool isStartJoin)
	{
		try
		{
			string wallTypeId = (isStartJoin ? partJoinInfo.StartJoinInfo : partJoinInfo.EndJoinInfo).Wall1?.WallType?.UniqueId;

			switch (joinType)
			{
				case WallJoinType.L:
					return sheathingConfig.LConnectionSettings.GetOuterCornerSettingByWallType(partJoinInfo, false, wallTypeId);

				case WallJoinType.V:
					return sheathingConfig.VConnectionSettings.GetOuterCornerSettingByWallType(partJoinInfo, false, wallTypeId);
				case WallJoinType.T:
					{
						string wall1TypeId = isStartJoin ? partJoinInfo.PartStartConnectedTWall?.WallType?.UniqueId : partJoinInfo.PartEndConnectedTWall?.WallType?.UniqueId;
						return sheathingConfig.TConnection.GetSettingsByWallType(partJoinInfo, false, wall1TypeId);
					}

				case WallJoinType.FTS:
				case WallJoinType.F:
					// These branches return the free-end settings objects themselves instead of
					// calling GetSettings on them as the sheathing overload does.
					if (!isStartJoin)
						return sheathingConfig.FreeEndConnectionSettings.FreeEndEndConnectionSheathingSettings;
					else
						return sheathingConfig.FreeEndConnectionSettings.FreeEndStartConnectionSheathingSettings;

				// LI and VI use the inner-corner lookups, while L and V use the outer-corner ones.
				case WallJoinType.LI:
					return sheathingConfig.LConnectionSettings.GetInnerCornerSettingsByWallType(partJoinInfo, false, wallTypeId);

				case WallJoinType.VI:
					return sheathingConfig.VConnectionSettings.GetInnerCornerSettingsByWallType(partJoinInfo, false, wallTypeId);

				// FE and FS share StartEndConnectionSheathingSettings and differ only in the bool
				// passed: true for FE and false for FS.
				case WallJoinType.FE:
					return sheathingConfig.FreeEndConnectionSettings.StartEndConnectionSheathingSettings.GetSettings(partJoinInfo, true);

				case WallJoinType.FS:
					return sheathingConfig.FreeEndConnectionSettings.StartEndConnectionSheathingSettings.GetSettings(partJoinInfo, false);

				case WallJoinType.FLI:
					return sheathingConfig.LConnectionSettings.GetInnerCornerSettingsByWallType(partJoinInfo, true, wallTypeId);

				case WallJoinType.VFI:
					return sheathingConfig.VConnectionSettings.GetInnerCornerSettingsByWallType(partJoinInfo, true, wallTypeId);

				case WallJoinType.FLE:
					return sheathingConfig.LConnectionSettings.GetOuterCornerSettingByWallType(partJoinInfo, true, wallTypeId);


				case WallJoinType.VFE:
					return sheathingConfig.VConnectionSettings.GetOuterCornerSettingByWallType(partJoinInfo, true, wallTypeId);
				// Unlike case T, FTI keys on Wall1's type id and not on the connected T wall.
				case WallJoinType.FTI:
					return sheathingConfig.TConnection.GetSettingsByWallType(partJoinInfo, true, wallTypeId);
			}
		}
		catch { }
		// Reached for join types with no case in this overload, and after any caught exception.
		return null;

	}

    /// <summary>
    /// Uses the same IsFirst/IsOuter selection as GetSheathingLayout, reading SheatingMarkSettings
    /// instead.
    /// </summary>
    internal static SheathingMarks GetSheathingMarks(SheathingConfigurationVM sheathingConfig, PartJoinInfo partJoinInfo)
    {
        SheathingMarks marks = null;
        try
        {
            if (partJoinInfo.IsFirst)
            {
                //first sheathing
                if (partJoinInfo.IsOuter)
                {
                    //outer sheathing
                    marks = sheathingConfig.SheatingMarkSettings.OuterSheathing.FirstLayer;
                }
                else
                {
                    //inner sheathing
                    marks = sheathingConfig.SheatingMarkSettings.InnerSheathing.FirstLayer;
                }
            }
            else
            {
                if (partJoinInfo.IsOuter)
                {
                    //outer sheathing
                    marks = sheathingConfig.SheatingMarkSettings.OuterSheathing.SecondLayer;
                }
                else
                {
                    //inner sheathing
                    marks = sheathingConfig.SheatingMarkSettings.InnerSheathing.SecondLayer;
                }
            }
        }
        catch { }
        // Null if the property chain threw before marks was assigned.
        return marks;
    }


}
