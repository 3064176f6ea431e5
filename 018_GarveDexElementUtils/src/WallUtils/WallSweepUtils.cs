/*
 * Detects and removes wall sweeps and reveals. These exist either as WallSweep elements hosted on
 * a wall or as entries in the vertically compound structure of the wall type. Removal runs only
 * when the static flag or the method argument is true, and it covers the wall and the walls joined
 * to its ends. It clears the type's sweep entries and deletes the hosted elements, which modifies
 * the document, so Revit requires an open transaction.
 */
using Autodesk.Revit.DB;

using GarveDex.CollectionExtensions;

using System.Collections.Generic;
using System.Linq;

namespace GarveDex.ElementUtils.WallUtils
{
    public static class WallSweepUtils
    {
        /// <summary>
        /// Process-wide switch: when true, RemoveSweepsAndReveals runs for every call, whatever its
        /// argument.
        /// </summary>
        public static bool CheckForWallSeepsAndReveals = false;

        /// <summary>
        /// Gathers WallSweep candidates from a bounding-box collector around the wall, then keeps
        /// only those listing this wall among their hosts. A null wall gives an empty list.
        /// </summary>
        public static List<WallSweep> GetSweepsOrRevealsInstances(HostObject wall)
        {
            List<WallSweep> sweepsInstances = new List<WallSweep>();

            if (wall != null)
            {
                FilteredElementCollector fec = FilteredElementCollectorUtils.GetFilteredElementCollectorByBoundingBoxXYZ(wall, true).
                    OfClass(typeof(WallSweep));
                IList<Element> wallSweeps = fec.ToElements();
                foreach (WallSweep ws in wallSweeps)
                {
                    if (ws.GetHostIds().Contains(wall.Id))
                    {
                        sweepsInstances.Add(ws);
                    }
                }
            }

            return sweepsInstances;
        }

        /// <summary>
        /// Checks the type structure first; the document is searched for hosted instances only if
        /// the type has no sweeps or reveals.
        /// </summary>
        public static bool HasSweepsOrReveals(Wall wall)
        {
            bool hasSweepsOrReveals = false;

            if (wall != null)
            {
                HostObjAttributes wallType = ElementInfoUtils.GetObjectTypeAsElement(wall, null) as HostObjAttributes;
                CompoundStructure cs = CompoundStructureLayerUtils.GetCompoundStructure(wallType);

                if (cs != null && cs.IsVerticallyCompound)
                {
                    hasSweepsOrReveals = cs.GetWallSweepsInfo(WallSweepType.Sweep).Any()
                        || cs.GetWallSweepsInfo(WallSweepType.Reveal).Any();
                }

                if (!hasSweepsOrReveals)
                {
                    hasSweepsOrReveals = GetSweepsOrRevealsInstances(wall).Any();
                }
            }

            return hasSweepsOrReveals;
        }

        /// <summary>
        /// Returns true if anything was removed from the wall or any joined wall. Because |= does
        /// not short-circuit, every joined wall is processed even after an earlier one returns
        /// true.
        /// </summary>
        public static bool RemoveSweepsAndReveals(HostObject wall, bool checkForWallSeepsAndReveals = false)
        {
            bool sweepsRemoved = false;

            try
            {
                if (CheckForWallSeepsAndReveals || checkForWallSeepsAndReveals)
                {
                    // First the wall:
                    sweepsRemoved = RemoveInstanceAndTypeSweepsReveals(wall);

                    // Then all joined walls
                    WallUtilities.GetJoinedWallsToEnds(wall).ForEachExt(joinedWall =>
                    {
                        sweepsRemoved |= RemoveInstanceAndTypeSweepsReveals(joinedWall);
                    });
                }
            }
            catch
            {
                throw;
            }
            return sweepsRemoved;
        }

        private static bool RemoveInstanceAndTypeSweepsReveals(HostObject wall)
        {
            if (wall != null)
            {
                // Both removals run before the results are combined, so instance sweeps are
                // deleted even when the type already had some.
                bool typeSweepsRemoved = RemoveCompoundStructureSweepsReveals(wall);
                bool instanceSweepsRemoved = RemoveSweepsOrRevealsInstances(wall);
                return typeSweepsRemoved || instanceSweepsRemoved;
            }
            return false;
        }

        /// <summary>
        /// The result reflects only the first search. The second pass deletes any hosted sweeps
        /// found after regenerating, without regenerating again.
        /// </summary>
        private static bool RemoveSweepsOrRevealsInstances(HostObject wall)
        {
            bool sweepsRemoved = false;

            if (wall != null)
            {
                List<WallSweep> sweeps = GetSweepsOrRevealsInstances(wall);

                if (sweeps.Any())
                {
                    sweepsRemoved = true;

                    // Remove them in batch
                    DocumentUtils.DeleteElements(sweeps, wall.Document);
                    wall.Document.Regenerate();

                    // Might be the case that after removing a few instances
                    // others may apear (strange), so remove them as well
                    sweeps = GetSweepsOrRevealsInstances(wall);
                    if (sweeps.Any())
                    {
                        DocumentUtils.DeleteElements(sweeps, wall.Document);
                    }
                }
            }
            return sweepsRemoved;
        }

        /// <summary>
        /// Returns whether the type's structure had sweeps or reveals, not merely whether it was
        /// vertically compound. The changed structure is written back only in that case. Since it
        /// belongs to the type, every wall of that type loses them.
        /// </summary>
        private static bool RemoveCompoundStructureSweepsReveals(HostObject wall)
        {
            bool csWasVerticallyCompound = false;

            if (wall != null)
            {
                HostObjAttributes wallType = ElementInfoUtils.GetObjectTypeAsElement(wall, null) as HostObjAttributes;
                CompoundStructure cs = CompoundStructureLayerUtils.GetCompoundStructure(wallType);

                if (cs != null && cs.IsVerticallyCompound)
                {
                    csWasVerticallyCompound = cs.GetWallSweepsInfo(WallSweepType.Sweep).Any()
                        || cs.GetWallSweepsInfo(WallSweepType.Reveal).Any();

                    cs.ClearWallSweeps(WallSweepType.Sweep);
                    cs.ClearWallSweeps(WallSweepType.Reveal);

                    if (csWasVerticallyCompound)
                    {
                        wallType.SetCompoundStructure(cs);
                    }
                }
            }
            return csWasVerticallyCompound;
        }
    }
}
