/*
 * Finds framing segments in a TotalFrame by UID: cripple studs above or below openings, and top or
 * bottom plate segments. The private iterator methods walk FrameOpenings lazily, skipping null
 * openings and null managers. They feed manager lists to the two search helpers, which return the
 * first segment that matches. Stud searches try plain cripple stud managers before ridge cripple
 * managers, and SearchTopBottomSegment tries four sources in a fixed order, so when a UID occurs
 * in more than one place the earlier source wins. A null frame gives empty sequences and null
 * results rather than an exception.
 */
using System.Collections.Generic;
using System.Linq;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Services.Search
{
    public static class FrameSearchExtensions
    {
        /// <summary>
        /// Looks below openings: first in each opening's BottomCrippleStudsManager and its
        /// joined-opening bottom managers, then in the sill frames' ridge managers; returns null
        /// when no manager holds the stud.
        /// </summary>
        public static VerticalFrameSegment SearchBottomCrippleStuds(this TotalFrame frame, string studUid)
        {
            var founded =
                SearchCrippleManagerStuds(frame.GetAllBottomCrippleManagers(), studUid);

            if (founded == null)
            {
                founded = SearchCrippleRidgeManagerStuds(frame.GetAllBottomCrippleRidgeManagers(), studUid);
            }

            return founded;
        }

        /// <summary>
        /// Mirror of SearchBottomCrippleStuds for the space above openings, using the top managers
        /// and then the header frames' ridge managers.
        /// </summary>
        public static VerticalFrameSegment SearchTopCrippleStuds(this TotalFrame frame, string studUid)
        {
            var founded =
                SearchCrippleManagerStuds(frame.GetAllTopCrippleManagers(), studUid);

            if (founded == null)
            {
                founded = SearchCrippleRidgeManagerStuds(frame.GetAllTopCrippleRidgeManagers(), studUid);
            }

            return founded;
        }

        /// <summary>
        /// Returns the first non-null result of TotalFrameUtils.SearchStudManagerByBeamUid across
        /// the managers in enumeration order, or null for an empty sequence.
        /// </summary>
        private static VerticalFrameSegment SearchCrippleManagerStuds(IEnumerable<CrippleStudManager> crippleManagers,
            string studUid)
        {
            foreach (var crippleManager in crippleManagers)
            {
                var founded = TotalFrameUtils.SearchStudManagerByBeamUid(crippleManager, studUid);
                if (founded != null)
                {
                    return founded;
                }
            }

            return null;
        }

        private static VerticalFrameSegment SearchCrippleRidgeManagerStuds(
            IEnumerable<TopRidgeCrippleManager> crippleRidgeManagers, string studUid)
        {
            foreach (var ridgeCrippleManager in crippleRidgeManagers)
            {
                // Takes the first ridge whose profile curve's beam manager reports the stud UID;
                // List.Find gives null when none matches, so the loop moves on to the next
                // manager.
                var founded = ridgeCrippleManager.CrippleRidges.Find(x =>
                    x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid));

                if (founded != null)
                {
                    return founded;
                }
            }

            return null;
        }

        /// <summary>
        /// Iterator: nothing runs, including the null check, until the caller enumerates. For each
        /// opening it yields the opening's own top manager, then every top manager of its joined
        /// opening when IsJoinedOpening is true.
        /// </summary>
        private static IEnumerable<CrippleStudManager> GetAllTopCrippleManagers(this TotalFrame frame)
        {
            if (frame != null && frame.HasFrameOpenings())
            {
                foreach (var fOpening in frame.FrameOpenings)
                {
                    if (fOpening != null)
                    {
                        if (fOpening.TopCrippleStudsManager != null)
                        {
                            yield return fOpening.TopCrippleStudsManager;
                        }

                        if (fOpening.IsJoinedOpening() && fOpening.JoinedOpening.TopCrippleManagers != null)
                        {
                            foreach (var cManager in fOpening.JoinedOpening.TopCrippleManagers)
                            {
                                yield return cManager;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Yields one ridge manager per opening that has a header frame, taken from
        /// HeaderFrame.TopCripleRidges.
        /// </summary>
        private static IEnumerable<TopRidgeCrippleManager> GetAllTopCrippleRidgeManagers(this TotalFrame frame)
        {
            if (frame != null && frame.HasFrameOpenings())
            {
                foreach (var fOpening in frame.FrameOpenings)
                {
                    if (fOpening != null)
                    {
                        if (fOpening.HeaderFrame != null && fOpening.HeaderFrame.TopCripleRidges != null)
                        {
                            yield return fOpening.HeaderFrame.TopCripleRidges;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Bottom counterpart of GetAllTopCrippleRidgeManagers; the sill frame's ridge manager is
        /// read from its TopCripleRidges property.
        /// </summary>
        private static IEnumerable<TopRidgeCrippleManager> GetAllBottomCrippleRidgeManagers(this TotalFrame frame)
        {
            if (frame != null && frame.HasFrameOpenings())
            {
                foreach (var fOpening in frame.FrameOpenings)
                {
                    if (fOpening != null)
                    {
                        if (fOpening.SillFrame != null && fOpening.SillFrame.TopCripleRidges != null)
                        {
                            yield return fOpening.SillFrame.TopCripleRidges;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same walk as GetAllTopCrippleManagers, over the bottom managers of each opening and of
        /// its joined opening.
        /// </summary>
        private static IEnumerable<CrippleStudManager> GetAllBottomCrippleManagers(this TotalFrame frame)
        {
            if (frame != null && frame.HasFrameOpenings())
            {
                foreach (var fOpening in frame.FrameOpenings)
                {
                    if (fOpening != null)
                    {
                        if (fOpening.BottomCrippleStudsManager != null)
                        {
                            yield return fOpening.BottomCrippleStudsManager;
                        }

                        if (fOpening.IsJoinedOpening() && fOpening.JoinedOpening.BottomCrippleManagers != null)
                        {
                            foreach (var cManager in fOpening.JoinedOpening.BottomCrippleManagers)
                            {
                                yield return cManager;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Top managers come first, then bottom ones; ridge managers are not included. The result
        /// is lazy, so the frame is read when the sequence is enumerated, not when this is called.
        /// </summary>
        public static IEnumerable<CrippleStudManager> GetAllCrippleManagers(this TotalFrame frame)
        {
            return GetAllTopCrippleManagers(frame).Concat(GetAllBottomCrippleManagers(frame));
        }

        /// <summary>
        /// Search order is bottom profile segments, bottom pad segments, top profile segments, then
        /// top cover plate segments, returning at the first hit. With a null frame every ?. step
        /// yields null and the method returns null.
        /// </summary>
        public static ProfileSegment SearchTopBottomSegment(this TotalFrame frame, string segmentUid)
        {
            ProfileSegment founded = null;

            founded = frame?.FindBottomProfileSegment(segmentUid);
            if (founded != null)
            {
                return founded;
            }

            // Pad and cover plate lists are matched on UID with List.Find; a null list is skipped
            // by ?. and leaves founded null.
            founded = frame?.GetBottomPadSegments()?.Find(seg => seg.UID == segmentUid);

            if (founded != null)
            {
                return founded;
            }

            founded = frame?.FindTopProfileSegment(segmentUid);
            if (founded != null)
            {
                return founded;
            }


            founded = frame?.GetTopCoverPlateSegments()?.Find(seg => seg.UID == segmentUid);


            return founded;
        }
    }
}
