using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using GarveDex.ElementUtils;
using GarveDex.ElementUtils.CutUtils;
using GarveDex.Geometry;
using GarveDex.ProgressBar;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// Cuts the framing elements that meet a beam's ends with that beam, and takes such cuts away.
    /// </summary>
    public static class MultiHostCutBeamsService
    {
        /// <summary>
        /// The selected beams (the selection is then cleared), else those the user picks; none when the pick is cancelled.
        /// </summary>
        public static IEnumerable<FamilyInstance> GetBeams(UIDocument uiDoc, string message)
        {
            var filter = new GarveDex.ElementUtils.SelectionFilter.ElementCategoryFilter(new[] { BuiltInCategory.OST_StructuralFraming }, false, e => e is FamilyInstance);
            var selected = SelectionUtils.GetElementsFromSelection(uiDoc, null, filter).Cast<FamilyInstance>().ToList();
            if (selected.Any())
            {
                SelectionUtils.ClearSelection(uiDoc);
                return selected;
            }

            try
            {
                return uiDoc.Selection.PickObjects(ObjectType.Element, filter, message)
                    .Select(r => uiDoc.Document.GetElement(r)).OfType<FamilyInstance>().ToList();
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return new List<FamilyInstance>();
            }
        }

        /// <summary>
        /// The other framing elements whose bounding boxes meet the beam's.
        /// </summary>
        public static List<Element> GetBeamsInBBox(FamilyInstance beam)
        {
            var box = beam.get_BoundingBox(null);
            if (box == null)
            {
                return new List<Element>();
            }

            return new FilteredElementCollector(beam.Document).OfCategory(BuiltInCategory.OST_StructuralFraming)
                .WhereElementIsNotElementType()
                .WherePasses(new BoundingBoxIntersectsFilter(new Outline(box.Min, box.Max)))
                .Where(e => e.Id != beam.Id)
                .ToList();
        }

        /// <summary>
        /// Those of the elements that hold an end of the beam's location line.
        /// </summary>
        public static List<Element> GetBemsIntersectingEnds(UIDocument uiDoc, FamilyInstance beam, List<Element> elements)
        {
            var curve = beam.GetLocationCurveCurve();
            if (curve == null)
            {
                return new List<Element>();
            }

            var atStart = new BoundingBoxContainsPointFilter(curve.GetEndPoint(0));
            var atEnd = new BoundingBoxContainsPointFilter(curve.GetEndPoint(1));
            return elements.Where(e => atStart.PassesFilter(e) || atEnd.PassesFilter(e)).ToList();
        }

        /// <summary>
        /// Takes away the cuts between each beam and its elements; Cancelled where the user stops the progress.
        /// </summary>
        public static Result Uncut(List<Tuple<FamilyInstance, List<Element>>> beamsAndElements)
        {
            foreach (var pair in beamsAndElements)
            {
                if (Progress.WasTerminatedByUser)
                {
                    return Result.Cancelled;
                }

                foreach (var element in pair.Item2)
                {
                    SolidSolidCutUtils.RemoveCutBetweenSolids(element.Document, element, pair.Item1);
                }
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Cuts each beam's elements with the beam; Cancelled where the user stops the progress.
        /// <paramref name="isFindOpenings"/> asks for the openings the beams cross to be looked for too: that is not done.
        /// </summary>
        public static Result Cut(List<Tuple<FamilyInstance, List<Element>>> beamsAndElements, bool isFindOpenings)
        {
            foreach (var pair in beamsAndElements)
            {
                if (Progress.WasTerminatedByUser)
                {
                    return Result.Cancelled;
                }

                foreach (var element in pair.Item2)
                {
                    if (SolidSolidCutUtils.CanElementCutElement(pair.Item1, element, out _))
                    {
                        SolidSolidCutUtils.AddCutBetweenSolids(element.Document, element, pair.Item1, CutUtils.CUT_SPLIT_FACES);
                    }
                }
            }

            return Result.Succeeded;
        }
    }
}
