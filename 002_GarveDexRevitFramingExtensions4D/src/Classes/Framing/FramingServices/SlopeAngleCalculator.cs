/*
 * Writes slope angles as beam parameters for framing on non-wall hosts; the checks against
 * FrameHostType.Wall skip walls. The document-level SetSlopeWithGround collects all frame beams
 * and writes each beam's slope and angle parameters. Then, for any host type, it runs the DeltaZ
 * setter and StartEndAngleIntersectionCalculator in that order. A beam's slope is the angle
 * between its direction and that direction's horizontal part, negated when the beam points down.
 * Exceptions are swallowed per beam and per batch, so one failure does not stop the rest.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    using GarveDex.ElementUtils;
    using GarveDex.Geometry;
    using GarveDex.Revit.FramingExtensions4D.Classes.Data.FramingHost;
    using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
    using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
    using GarveDex.Revit.FramingExtensions4D.Classes.Utils.Walls_Ceilings_And_Floors;
    using GarveDex.Revit.FramingExtensions4D.Classes.Utils.Walls_Floors_and_Roofs;
    using Autodesk.Revit.DB;
    using System.Collections.Generic;

    public static class SlopeAngleCalculator
    {
        public static void SetSlopeWithGround(WallFramingManager frameManager, Document doc)
        {

            try
            {
                if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.Wall)
                {
                    var allJoists = frameManager.Frame.GetAllFrameBeams(doc, true, false);

                    SetSlopeWithGround(frameManager, allJoists);
                }
            }
            catch 
            {
                // Ignored 
            }

            // This runs outside the try and regardless of host type, so an exception here or in
            // the start/end recalculation reaches the caller.
            Features.SlopedRoof.DeltaZ.DeltaZFromProjectPersistedPoint.GetDeltaZSetter(frameManager, doc).SetZDeltas();

            var startEndAngleCalculator = new StartEndAngleIntersectionCalculator(
                frameManager.Frame,
                frameManager.FrameHost.Document);

            // Start/end slopes are recalculated only after the per-beam parameters and Z deltas
            // above have been written.
            startEndAngleCalculator.ReacalculateStartEndSlopesForRoofsFloors();

        }

        public static void SetSlopeWithGround(
            WallFramingManager frameManager, 
            List<FamilyInstance> beams)
        {
            try
            {

                if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.Wall)
                {
                    var frame = frameManager.Frame;

                    foreach (var beam in beams)
                    {
                        var elemVec = beam.GetVectorOfElementLocationCurve();

                        if (elemVec != null)
                        {
                            // Fixed to true here, so every beam in this loop also gets the T-angle
                            // and start/end parameters.
                            var writeTAngles = true;

                            try
                            {
                                WriteSlopeWithGroundAndTAngles(beam, frame, frameManager.FrameHost, elemVec, writeTAngles);
                            }
                            catch
                            {
                                // Ignored for this beam; continue with the rest
                            }
                        }
                    }
                }
            }
            catch 
            {
                // Ignored 
            }
        }

        /// <summary>
        /// Single-beam entry: takes the direction of the beam's location curve and delegates to the
        /// private overload.
        /// </summary>
        public static void WriteSlopeWithGroundAndTAngles(Element beam, TotalFrame frame, FramingHost frameHost, bool writeTAngles)
        {
            var elemVec = beam.GetVectorOfElementLocationCurve();
            WriteSlopeWithGroundAndTAngles(beam, frame, frameHost, elemVec, writeTAngles);
        }

        static void WriteSlopeWithGroundAndTAngles(Element beam, TotalFrame frame, FramingHost frameHost, XYZ elemVec, bool writeTAngles)
        {
            // Measures the angle against the same vector with Z set to 0, its horizontal
            // projection. The sign comes from Z below. Example: directions (1, 0, 1) and (1, 0,
            // -1) differ only in sign, the second becoming negative.
            var slope = AngleUtils.GetMinAngle(elemVec, elemVec.GetXYZWithZ(0));

            if (elemVec.Z < 0)
            {
                slope = -slope;
            }

            beam.SetParameterValue("Slope_Angle", slope);
            // Slope_Angle_Flat holds the host's real slope only for a slab-shape-edited host
            // framed horizontally, otherwise 0.
            beam.SetParameterValue("Slope_Angle_Flat", GetRealFrameHostSlopeWhenFramingFlatHorizontal(frameHost));

            if (writeTAngles)
            {
                beam.SetParameterValue("#Slope_Angle", frame.CommonWallFrameInfo.FrameHostSlope);
                beam.SetParameterValue("#Slope_T_Angle", BeamCreator.GetAnglePerpendicularyWithGround(frame.CommonWallFrameInfo.FrameV, elemVec, false));

                var bottomRotateBySlope = frame.IsBottomRotateBySlope();
                var topRotateBySlope = frame.IsTopRotateBySlope();

                // Start and end default to the host slope, and an end whose rotate-by-slope flag
                // is set gets 0. Example: host slope 10 with only the top rotated gives start 10,
                // end 0.
                var slopeStart = frame.CommonWallFrameInfo.FrameHostSlope;
                var slopeEnd = slopeStart;

                if (topRotateBySlope)
                {
                    slopeEnd = 0;
                }

                if (bottomRotateBySlope)
                {
                    slopeStart = 0;
                }

                beam.SetParameterValue("#Slope Angle Start", slopeStart);

                beam.SetParameterValue("#Slope Angle End", slopeEnd);
            }
            else
            {
                // Without T angles the two # angle parameters are reset to 0, while the start and
                // end parameters keep their previous values.
                beam.SetParameterValue("#Slope_Angle", 0);
                beam.SetParameterValue("#Slope_T_Angle", 0);
            }
        }

        public static double GetRealFrameHostSlopeWhenFramingFlatHorizontal(FramingHost frameHost)
        {
            // Comparing with != true treats a null host and a false result alike, so both return
            // 0.
            if (frameHost?.IsSlabShapeEditedAndFrameHorizontally() != true)
            {
                return 0;
            }
            

            XYZ vector;
            double angle;

            // A shared static flag turns off bottom-face use just for this vector query. The
            // finally block sets it back to true even if the query throws, and it is set to true
            // rather than to its earlier value.
            HostObjectUtilities.Is_BottomFaceAllowedInVectorCalculations = false;

            try
            {
                vector = HostObjectUtilities.GetHostObjectBottomToTopVector(frameHost.ParentHost);

                // The angle runs from the vector's horizontal projection to the bottom-to-top
                // vector itself.
                angle = AngleUtils.GetRealAngle(vector.GetXYZWithZ(0), vector);
            }
            finally 
            {
                HostObjectUtilities.Is_BottomFaceAllowedInVectorCalculations = true;
            }

            return angle;
        }
    }
}
