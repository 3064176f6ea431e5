using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Revit.FramingExtensions4D.Classes.Bounding;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Nogging.Service
{
    /// <summary>
    /// Updates the frame's rows of noggings after its studs, openings or horizontal elements changed.
    /// </summary>
    public class UpdateNoggingsProcessManager
    {
        private readonly FramingUpdater _updater;

        public UpdateNoggingsProcessManager(FramingUpdater updater)
        {
            _updater = updater;
        }

        /// <summary>
        /// In each row of horizontal noggings that <paramref name="updateManager"/> accepts, a nogging whose middle
        /// now lies in an opening (its real box or its box at real height) or in the box of a horizontal element
        /// loses its beams in the document and leaves the row.
        /// </summary>
        public void UpdateHorizontalNoggings(List<BoundingBoxXYZ> realOpeningBoxes, List<BoundingBoxXYZ> openingBoxes,
            List<OrientedBoundingBoxFromElements> horizontalElementBoxes, Func<NoggingsManager, bool> updateManager)
        {
            var doc = _updater._frameManager.FrameHost?.Document;
            var boxes = (realOpeningBoxes ?? new List<BoundingBoxXYZ>())
                .Concat(openingBoxes ?? new List<BoundingBoxXYZ>())
                .Concat((horizontalElementBoxes ?? new List<OrientedBoundingBoxFromElements>()).Select(x => x?.Box))
                .Where(x => x != null).Select(x => x.GetOutline()).ToList();
            foreach (var manager in _updater._frame.NoggingManagers?.Managers?.Where(x => x?.Noggings != null && updateManager(x))
                                    ?? Enumerable.Empty<NoggingsManager>())
            {
                foreach (var nogging in manager.Noggings.ToList())
                {
                    var curve = nogging?.ProfileCurve?.GetCurve();
                    if (curve == null || !boxes.Any(x => x.Contains(curve.Evaluate(0.5, true), 0.0)))
                        continue;
                    if (doc != null)
                        nogging.ProfileCurve.RemoveAllBeams(doc);
                    manager.Noggings.Remove(nogging);
                }
            }
        }
    }
}
