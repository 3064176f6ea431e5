/*
 * Groups openings whose profiles compare equal under ProfileCurveModelEqualityComparer, treating
 * each group as openings that share one hole, and checks each group for side-by-side overlap with
 * HasVerticalOrMixedJoins. PrecalculateOpeningsInSameHole fills per-UID and per-group caches that
 * TryGetPrecalculatedProfileForInsert and
 * CheckIfOpeningsSharesSameProfileHoleAndIsNotSimplyHorizontalyConnected read. The latter removes
 * the openings of overlapping groups from the frame's opening list and records their hole
 * profiles. GetProfilesClearedOfOpeningIntances later matches those recorded holes against a
 * face's closed loops. All public methods except GetProfilesClearedOfOpeningIntances swallow
 * exceptions and fall back to an empty, false or unchanged result.
 */
using GarveDex.CollectionExtensions;
using GarveDex.Geometry;
using GarveDex.WorkshopDrawings.Model;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Profile
{
    public class OpeningsInSameHoleManager
    {
        /// <summary>
        /// Supplies the LeftToRight direction that HasVerticalOrMixedJoins uses to build bounding
        /// planes, so every constructor sets it.
        /// </summary>
        private readonly GarveDex.GeometryAnalyzer.ValueObjects.FrameVectorBase _fv;
        /// <summary>
        /// Opening list owned by the caller;
        /// CheckIfOpeningsSharesSameProfileHoleAndIsNotSimplyHorizontalyConnected removes entries
        /// from it in place.
        /// </summary>
        private readonly List<FrameOpening> _frameOpenings;
        private readonly GarveDex.Revit.FramingExtensions4D.Classes.Profile.FrameDatumPlane _framePlane;
        /// <summary>
        /// Hole profiles whose openings were removed, appended by the check method and read by
        /// GetProfilesClearedOfOpeningIntances; nothing here clears it, so repeated checks can add
        /// the same profile again.
        /// </summary>
        private readonly List<GarveDex.Geometry.DataClasses.ProfileCurveModel> _holesWithClearedOutOpeningInstances = new List<GarveDex.Geometry.DataClasses.ProfileCurveModel>();
        /// <summary>
        /// Only groups of two or more openings with an equal profile are stored here.
        /// </summary>
        private readonly List<PrecalculatedOpeningsInSameHoleGroup> _precalculatedOpeningsInSameHoleGroups =
            new List<PrecalculatedOpeningsInSameHoleGroup>();
        /// <summary>
        /// UIDs of every opening that shares its profile with at least one other, whatever its join
        /// flag.
        /// </summary>
        private readonly HashSet<string> _openingUidsInSameHoleWithOtherOpening = new HashSet<string>();
        /// <summary>
        /// Profile of every opening with a non-empty UID; for a repeated UID the last info wins.
        /// </summary>
        private readonly Dictionary<string, GarveDex.Geometry.DataClasses.ProfileCurveModel> _precalculatedProfilesByOpeningUid =
            new Dictionary<string, GarveDex.Geometry.DataClasses.ProfileCurveModel>();

        /// <summary>
        /// Chains to the plane constructor first, so _fv and _framePlane are set before the opening
        /// list.
        /// </summary>
        public OpeningsInSameHoleManager(List<FrameOpening> frameOpenings, GarveDex.Revit.FramingExtensions4D.Classes.Profile.FrameDatumPlane framePlane) : this(framePlane)
        {
            _frameOpenings = frameOpenings;
        }
        /// <summary>
        /// Uses the datum plane both as the frame vector and as the plane curves are pushed onto;
        /// this constructor leaves _frameOpenings unset.
        /// </summary>
        public OpeningsInSameHoleManager(GarveDex.Revit.FramingExtensions4D.Classes.Profile.FrameDatumPlane framePlane)
        {
            _framePlane = framePlane;
            _fv = framePlane;

        }
        /// <summary>
        /// Sets only _fv, so only methods that need neither _framePlane nor _frameOpenings can be
        /// used with an instance built this way.
        /// </summary>
        public OpeningsInSameHoleManager(GarveDex.GeometryAnalyzer.ValueObjects.FrameVectorBase fv)
        {
            _fv = fv;

        }

        /// <summary>
        /// Rebuilds all three caches from scratch on each call, so results from an earlier set of
        /// openings never mix with the new ones.
        /// </summary>
        public void PrecalculateOpeningsInSameHole(IEnumerable<FrameOpeningInfo> openingInfos)
        {
            _precalculatedOpeningsInSameHoleGroups.Clear();
            _openingUidsInSameHoleWithOtherOpening.Clear();
            _precalculatedProfilesByOpeningUid.Clear();

            try
            {
                var validOpeningInfos = openingInfos
                    .Where(x => x != null)
                    .ToList();

                // Openings with a null profile are still mapped, so a lookup can succeed with a
                // null profile.
                foreach (var openingInfo in validOpeningInfos.Where(x => !string.IsNullOrEmpty(x.OpeningUID)))
                {
                    _precalculatedProfilesByOpeningUid[openingInfo.OpeningUID] = openingInfo.ProfileOfOpening;
                }

                var profileGroups = validOpeningInfos
                    .Where(x => x.ProfileOfOpening != null)
                    .GroupBy(x => x.ProfileOfOpening, new GarveDex.Geometry.DataClasses.ProfileCurveModelEqualityComparer())
                    .ToList();

                foreach (var profileGroup in profileGroups)
                {
                    var openingsInSameHole = profileGroup.ToList();
                    // A single opening in a profile group has its own hole and needs no group.
                    if (openingsInSameHole.Count <= 1)
                        continue;

                    var openingsInSameHoleManager = new PrecalculatedOpeningsInSameHoleGroup(
                        openingsInSameHole.First().ProfileOfOpening,
                        openingsInSameHole,
                        HasVerticalOrMixedJoins(openingsInSameHole));

                    _precalculatedOpeningsInSameHoleGroups.Add(openingsInSameHoleManager);
                    // Example: A and B with equal profiles give a group with UIDs {A, B}; C alone
                    // adds nothing.
                    _openingUidsInSameHoleWithOtherOpening.UnionWith(openingsInSameHoleManager.OpeningUids);
                }
            }
            catch
            {
                // Any failure leaves all three caches empty rather than half-filled, so later
                // lookups return false.
                _precalculatedOpeningsInSameHoleGroups.Clear();
                _openingUidsInSameHoleWithOtherOpening.Clear();
                _precalculatedProfilesByOpeningUid.Clear();
            }
        }

        /// <summary>
        /// Returns true whenever the UID was precalculated; the out profile is null when the
        /// opening shares its hole, or when its own profile was null. False means an unknown UID, a
        /// null element or a failure.
        /// </summary>
        public bool TryGetPrecalculatedProfileForInsert(Element opening, out GarveDex.Geometry.DataClasses.ProfileCurveModel openingProfile)
        {
            openingProfile = null;

            try
            {
                if (opening != null && _precalculatedProfilesByOpeningUid.TryGetValue(opening.UniqueId, out openingProfile))
                {
                    // A shared hole gives null even when the group has no vertical or mixed joins.
                    if (_openingUidsInSameHoleWithOtherOpening.Contains(opening.UniqueId))
                    {
                        openingProfile = null;
                    }
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        public void CheckIfOpeningsSharesSameProfileHoleAndIsNotSimplyHorizontalyConnected()
        {
            try
            {
                // Uses the cached groups first; they match the frame openings by UID through
                // Contains.
                foreach (var openingsInSameHole in _precalculatedOpeningsInSameHoleGroups)
                {
                    if (!openingsInSameHole.HasVerticalOrMixedJoins)
                        continue;

                    _holesWithClearedOutOpeningInstances.Add(openingsInSameHole.ProfileOfOpening);
                    // Removes every frame opening of the group, including ones whose info is a
                    // different object with the same UID.
                    _frameOpenings.RemoveAll(frameOpening => openingsInSameHole.Contains(frameOpening.OpeningInfo));
                }

                // Regroups the remaining openings for any that the cached groups did not cover;
                // here removal matches by info reference.
                var profileGroups = _frameOpenings.Where(x => x?.OpeningInfo?.ProfileOfOpening != null)
                    .Select(x => x.OpeningInfo)
                    .GroupBy(x => x.ProfileOfOpening, new GarveDex.Geometry.DataClasses.ProfileCurveModelEqualityComparer())
                    .ToList();

                foreach (var profileGroup in profileGroups)
                {
                    if (profileGroup.Count() <= 1)
                        continue;

                    var openingsInSameHole = profileGroup.ToList();
                    if (!HasVerticalOrMixedJoins(openingsInSameHole))
                        continue;

                    _holesWithClearedOutOpeningInstances.Add(openingsInSameHole.First().ProfileOfOpening);
                    foreach (var openingInfo in openingsInSameHole)
                    {
                        _frameOpenings.RemoveAll(frameOpening => frameOpening.OpeningInfo == openingInfo);
                    }
                }
            }
            catch
            {
            }
        }

        // Note that we are not checking if openings share same boundaryprofile, but if they share same opening hole.
        private bool HasVerticalOrMixedJoins(IEnumerable<FrameOpeningInfo> openingsInSameHole)
        {
            // Builds one pair of planes per opening from its left and right width lines, with
            // normals along LeftToRight and its negation, then returns true as soon as any two
            // pairs intersect or are equal in either direction.
            List<TwoBoundingPlanes> tbp = new List<TwoBoundingPlanes>();
            foreach (FrameOpeningInfo frameOpeningInfo in openingsInSameHole)
            {
                var widthsLine = frameOpeningInfo.GetLeftLineFromWitdthHeight(_fv);
                var widthsLine2 = frameOpeningInfo.GetRightLineFromWidthHeight(_fv);
                // An opening missing either line is skipped, so fewer than two usable openings
                // always give false.
                if (widthsLine != null && widthsLine2 != null)
                {
                    TwoBoundingPlanes cTwoBoundingPlanes = new TwoBoundingPlanes(
                        Plane.CreateByNormalAndOrigin(_fv.LeftToRight, widthsLine.GetMiddlePointOfCurve()),
                        Plane.CreateByNormalAndOrigin(_fv.LeftToRight.Negate(), widthsLine2.GetMiddlePointOfCurve())
                        );
                    tbp.Add(cTwoBoundingPlanes);
                }
            }

            // Checks each unordered pair once, testing both orders because
            // IsBoundsIntersectingOrEqual is called on one pair with the other as argument.
            for (int i = 0; i < tbp.Count - 1; i++)
            {
                for (int i2 = i + 1; i2 < tbp.Count; i2++)
                {
                    if (tbp[i].IsBoundsIntersectingOrEqual(tbp[i2]) ||
                        tbp[i2].IsBoundsIntersectingOrEqual(tbp[i]))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        // Here we are actually checking if openings share same boundaryprofile, but don't care if they share same hole or not, we just null out the profiles if they are the same.
        public void NulifyOpeningProfilesWhenTheyShareSameHole(List<FrameOpening> frameOpenings)
        {
            // Changes the ProfileOfOpening of the infos in the given list, so every holder of
            // those infos sees the null; openings already without a profile are left out of
            // grouping.
            try
            {
                foreach (var profileGroup in frameOpenings.Where(x => x?.OpeningInfo?.ProfileOfOpening != null).GroupBy(x => x.OpeningInfo.ProfileOfOpening, new GarveDex.Geometry.DataClasses.ProfileCurveModelEqualityComparer()).ToList())
                {
                    if (profileGroup.Count() > 1)
                    {
                        profileGroup.ForEachExt(x => x.OpeningInfo.ProfileOfOpening = null);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Iterator method: nothing runs until the result is enumerated, so the holes list must
        /// already be filled by the check method when that happens.
        /// </summary>
        public IEnumerable<GarveDex.Revit.Extentions.Utilities.ExtendedOutline> GetProfilesClearedOfOpeningIntances(
            GarveDex.Revit.FramingExtensions4D.Classes.Analysis.Profile.FaceClosedLoopsAnalyzer openingProfileAnalyzer,
            GarveDex.Revit.FramingExtensions4D.Classes.Profile.HostObjectProfileInLayer frameProfileInLayer, TotalFrame frame)
        {
            if (this._holesWithClearedOutOpeningInstances.Any())
            {
                // Only loops tagged DoorLoop or SimpleClosedLoop can match a cleared hole.
                var closedLoops =
                    openingProfileAnalyzer.ClosedLoopsOfFace.FindAll(x => x.Item1.Tag == "DoorLoop" || x.Item1.Tag == "SimpleClosedLoop");
                foreach (var closedLoop in closedLoops)
                {
                    var doorLoopOnFramePlane = MoveOnFramePlane(closedLoop.Item1.Profile);
                    // Both sides are pushed onto the frame plane before comparing, so loop and
                    // hole curves that differ only by offset from the plane can match; a loop
                    // matching several holes is still yielded once.
                    if (_holesWithClearedOutOpeningInstances.Any(x => AreCurvesEqual(MoveOnFramePlane(x.AllCurves), doorLoopOnFramePlane)))
                    {
                        var outline = GarveDex.Revit.Extentions.Utilities.OpeningProfilesUtilities.GetOutlineho(closedLoop.Item1.Profile);
                        outline.Profile = closedLoop.Item1;
                        GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening.SideCutOutOpeningManager.SetDataForOpeningUidGenerationFromEdgeReferences(outline, closedLoop.Item1.Profile, frameProfileInLayer, frame);
                        yield return outline;
                    }
                }
            }
        }
        private List<Curve> MoveOnFramePlane(List<Curve> profile)
        {
            return profile.Select(x => this._framePlane.PushCurveOnPlane(x)).ToList();
        }
        /// <summary>
        /// True when the counts agree and each curve of the first list has an equal curve, in
        /// either direction, somewhere in the second; a null list throws inside the try and gives
        /// false.
        /// </summary>
        public bool AreCurvesEqual(List<Curve> collectionOne, List<Curve> collectionTwo)
        {
            try
            {
                if (collectionOne.Count == collectionTwo.Count)
                {
                    // Matching runs from the first list only, so one curve in collectionTwo may
                    // serve several curves of collectionOne.
                    return collectionOne.All(cOne => cOne.IsCurvesEqualAnyDirection(collectionTwo));
                }
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Keeps single-profile openings, groups without vertical or mixed joins and openings
        /// without a profile, and drops groups that do overlap. Example: A and B share P and
        /// overlap, C has Q, D has no profile: result [C, D]; without overlap, [A, B, C, D].
        /// </summary>
        public List<FrameOpeningInfo> FilterOutOpeningsInSameHoleAndWithVerticalJoins(List<FrameOpeningInfo> openingInfos)
        {
            try
            {
                List<FrameOpeningInfo> filteredInfos = new List<FrameOpeningInfo>();

                // Null entries and null profiles are left out of grouping here; the null-profile
                // openings are appended after the loop.
                var profileGroups = openingInfos
                    .Where(x => x?.ProfileOfOpening != null)
                    .GroupBy(x => x.ProfileOfOpening, new GarveDex.Geometry.DataClasses.ProfileCurveModelEqualityComparer())
                    .ToList();

                foreach (var profileGroup in profileGroups)
                {
                    // A group of one has nothing to overlap with and is always kept.
                    if (profileGroup.Count() <= 1)
                    {
                        filteredInfos.AddRange(profileGroup);
                        continue;
                    }

                    if (HasVerticalOrMixedJoins(profileGroup))
                    {
                        // here we are cutting of OpeningProfiles because as joins prepared get extruded in NotchGen or OpeningGen depending on the situation
                        // see OpeningsInSameHoleManager.NulifyOpeningProfilesWhenTheyShareSameHole .
                        // this profiles will get redraw though when there are openings which share same hole
                        continue;
                    }

                    filteredInfos.AddRange(profileGroup);
                }

                // this happens with some weired openings (ex: opening at intersection L type) which needs the full opening profile.
                filteredInfos.AddRange(openingInfos.Where(x => x.ProfileOfOpening == null));

                // Grouped openings come first in group order, followed by those without a profile.
                return filteredInfos;
            }
            catch
            {
            }
            // On failure, including a null entry reaching the final null-profile filter, the
            // caller gets its own unfiltered list back.
            return openingInfos;
        }

        /// <summary>
        /// Snapshot of one shared-hole group, holding its profile, its join result and the UIDs
        /// used for membership tests.
        /// </summary>
        private class PrecalculatedOpeningsInSameHoleGroup
        {
            public PrecalculatedOpeningsInSameHoleGroup(
                GarveDex.Geometry.DataClasses.ProfileCurveModel profileOfOpening,
                IEnumerable<FrameOpeningInfo> openingInfos,
                bool hasVerticalOrMixedJoins)
            {
                ProfileOfOpening = profileOfOpening;
                HasVerticalOrMixedJoins = hasVerticalOrMixedJoins;
                // Infos with a null or empty UID are not stored, so Contains can never match them.
                OpeningUids = new HashSet<string>(openingInfos
                    .Where(x => !string.IsNullOrEmpty(x?.OpeningUID))
                    .Select(x => x.OpeningUID));
            }

            public GarveDex.Geometry.DataClasses.ProfileCurveModel ProfileOfOpening { get; }
            public bool HasVerticalOrMixedJoins { get; }
            public HashSet<string> OpeningUids { get; }

            /// <summary>
            /// Membership by UID rather than by reference, so any info carrying a stored UID counts
            /// as part of the group.
            /// </summary>
            public bool Contains(FrameOpeningInfo openingInfo)
            {
                return openingInfo != null && OpeningUids.Contains(openingInfo.OpeningUID);
            }
        }
    }
}
