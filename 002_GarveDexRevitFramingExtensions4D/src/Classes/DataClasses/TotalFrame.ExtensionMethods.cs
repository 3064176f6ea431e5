/*
 * Extension methods read a TotalFrame's configuration type and decide whether its top or bottom
 * plates rotate to follow slope, either frame-wide or for one profile segment. The segment checks
 * come first. When the plate updater says a plate should follow the segment's face, the face
 * plane's normal decides. Otherwise segment or frame plate settings decide. The string overload
 * finds the segment by identifier, and the segment overload picks the top or bottom path by the
 * segment's runtime type. Exceptions in these lookups are swallowed, and a default or frame-level
 * answer is returned.
 */
using GarveDex.Utilities;

using Autodesk.Revit.DB;

using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types;
using Config = GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

using GarveDex.ElementExtentions;
using GarveDex.Revit.Extentions;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Services.Search;

// ReSharper disable once CheckNamespace
namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses
{
        public static class TotalFrameExtensionMethods
        {

                /// <summary>
                /// Gets the type of the configuration.
                /// </summary>
                /// <param name="frame">The frame.</param>
                public static Config.ConfigurationType GetConfigurationType(this TotalFrame frame)
                {
                        try
                        {
                                // The null-conditional covers a null frame as well as missing
                                // frame info; either case falls through to NONE.
                                if (frame?.DefaultFrameInfo != null)
                                {
                                        return frame.DefaultFrameInfo.DefaultCommonFramingSettings.ConfigType;
                                }
                        }
                        catch
                        {

                                // ignored
                        }

                        // NONE is returned for a null frame, for missing default frame info, or
                        // for any exception raised while reading the settings chain.
                        return Config.ConfigurationType.NONE;
                }

                public static bool IsTopRotateBySlope(this TotalFrame frame)
                {
                        // The stored flag is negative (DoNotRotateBySlope), so it is inverted to
                        // answer "rotates". No try/catch here, so lookup failures propagate to the
                        // caller.
                        return !frame.GetTopPlateRotateBySlope(Revit.FramingExtensions4D.Classes.Mark.StudType.TopStud).Settings.DoNotRotateBySlope;
                }

                public static bool IsBottomRotateBySlope(this TotalFrame frame)
                {
                        // This uses the same plate-setting lookup as the top case, differing only
                        // in the BottomStud stud type.
                        return !frame.GetTopPlateRotateBySlope(Revit.FramingExtensions4D.Classes.Mark.StudType.BottomStud).Settings.DoNotRotateBySlope;
                }

                public static bool IsTopRotateBySlope(this TotalFrame frame, ProfileSegment topSegment)
                {
                        try
                        {
                                if (topSegment != null)
                                {
                                        if (Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.TopPlateUpdater.PlateShouldRotateBySegmentsFace(topSegment, frame))
                                        {
                                                // A zero Z component in the face normal means a
                                                // vertical face, for example normal (1,0,0) gives
                                                // false. Any tilt, such as (0.6,0,0.8), gives a
                                                // non-zero Z and therefore true.
                                                return !topSegment.CurveFacePlane.Plane.Normal.Z.IsZero();
                                        }
                                }
                        }
                        catch
                        {

                                // ignored
                        }

                        // This is reached when the segment is null, when the updater says the
                        // plate should not follow the face, or when an exception was ignored. The
                        // frame-wide top setting then decides.
                        return frame.IsTopRotateBySlope();

                }


                public static bool IsBottomRotateBySlope(this TotalFrame frame, ProfileSegment bottomSegment)
                {
                        try
                        {
                                if (bottomSegment != null)
                                {

                                        if (Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.BottomPlateUpdater.PlateShouldRotateBySegmentsFace(bottomSegment, frame))
                                        {
                                                return !bottomSegment.CurveFacePlane.Plane.Normal.Z.IsZero();
                                        }
                                        else
                                        {
                                                // This is a second tier for bottom plates only: the
                                                // segment's own BottomStud plate setting is
                                                // consulted before falling back to the frame-wide
                                                // setting.
                                                var t = bottomSegment.GetSegmentPlateSetting(frame, Revit.FramingExtensions4D.Classes.Mark.StudType.BottomStud);

                                                if (t != null)
                                                {
                                                        return !t.Settings.DoNotRotateBySlope;
                                                }
                                        }
                                }
                        }
                        catch
                        {

                                // ignored
                        }

                        // This is reached for a null segment, a null segment setting, or an
                        // ignored exception.
                        return frame.IsBottomRotateBySlope();

                }

                public static bool IsRotateBySlope(this TotalFrame frame, string segmentUid, bool fallBackValue)
                {
                        // If no top or bottom segment matches the identifier, the caller's
                        // fallBackValue is returned without consulting frame settings.
                        ProfileSegment segment = frame.SearchTopBottomSegment(segmentUid);

                        return segment != null
                                ? frame.IsRotateBySlope(segment)
                                : fallBackValue;
                }

                public static bool IsRotateBySlope(this TotalFrame frame, ProfileSegment segment, bool falbackValue = false)
                {
                        // A null segment is not a BottomProfileSegment, so it takes the top path.
                        // That path then returns the frame-wide top setting.
                        return segment is BottomProfileSegment ?
                                frame.IsBottomRotateBySlope(segment) :
                                frame.IsTopRotateBySlope(segment);
                }

        }
}
