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
using GarveDex.Revit.SortAndCope.Utilities;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// Cuts beams and the framing elements they meet (at their ends, or anywhere) with each other, and takes such cuts away.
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
        /// Takes away the cuts between each beam and its elements (solid and void cuts, either way); Cancelled where the user stops the progress.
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
                    InstanceVoidCutUtils.RemoveInstanceVoidCut(element.Document, element, pair.Item1);
                    InstanceVoidCutUtils.RemoveInstanceVoidCut(element.Document, pair.Item1, element);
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

        /// <summary>
        /// Cuts the selected (else picked) beams with the beams whose boxes meet theirs (with their voids only, where
        /// <paramref name="voidOnly"/>); Cancelled where none is picked.
        /// </summary>
        public static Result CutBeams(UIDocument uiDoc, string message, bool voidOnly) =>
            ForEachBeam(uiDoc, message, GetBeamsInBBox, (beam, others) => Cut(beam, others, voidOnly, false));

        /// <summary>
        /// Cuts each selected (else picked) beam with the framing at its ends, after taking away the cuts between them
        /// (the other way round from <c>CutWithBeamEnds</c>).
        /// </summary>
        public static Result CutBeamEnds(UIDocument uiDoc, string message) =>
            ForEachBeam(uiDoc, message, beam => GetBemsIntersectingEnds(uiDoc, beam, GetBeamsInBBox(beam)), (beam, others) =>
            {
                Uncut(Pairs(beam, others));
                Cut(beam, others, false, false);
            });

        /// <summary>
        /// Takes away the cuts between each selected (else picked) beam and the beams whose boxes meet its box.
        /// </summary>
        public static Result UncutBeams(UIDocument uiDoc, string message) =>
            ForEachBeam(uiDoc, message, GetBeamsInBBox, (beam, others) => Uncut(Pairs(beam, others)));

        /// <summary>
        /// Takes away the cuts between each selected (else picked) beam and the framing at its ends.
        /// </summary>
        public static Result UncutBeamEnds(UIDocument uiDoc, string message) =>
            ForEachBeam(uiDoc, message, beam => GetBemsIntersectingEnds(uiDoc, beam, GetBeamsInBBox(beam)),
                (beam, others) => Uncut(Pairs(beam, others)));

        /// <summary>
        /// Between the selected (else picked) beams, a cut of one by another becomes a cut of the other by the one: a
        /// void cut alone stays a void cut, a solid cut is made again as <see cref="CutBeams"/> makes it.
        /// </summary>
        public static Result InverseCuts(UIDocument uiDoc, string message)
        {
            var beams = GetBeams(uiDoc, message).ToList();
            var cuts = beams.SelectMany(beam => beams.Where(other => other.Id != beam.Id)
                    .Where(other => SolidSolidCutUtils.GetCuttingSolids(beam).Contains(other.Id) || InstanceVoidCutUtils.InstanceVoidCutExists(beam, other))
                    .Select(other => new { Beam = beam, By = other, VoidOnly = !SolidSolidCutUtils.GetCuttingSolids(beam).Contains(other.Id) }))
                .ToList();
            foreach (var cut in cuts)
            {
                Uncut(Pairs(cut.Beam, new List<Element> { cut.By }));
                Cut(cut.Beam, new List<Element> { cut.By }, cut.VoidOnly, true);
            }

            return beams.Any() ? Result.Succeeded : Result.Cancelled;
        }

        private static List<Tuple<FamilyInstance, List<Element>>> Pairs(FamilyInstance beam, List<Element> others) =>
            new List<Tuple<FamilyInstance, List<Element>>> { Tuple.Create(beam, others) };

        // Cuts the beam with the others (the others with the beam, where inverse), by the coping tool's cut.
        private static void Cut(FamilyInstance beam, List<Element> others, bool voidOnly, bool inverse)
        {
            var beams = others.OfType<FamilyInstance>().ToList();
            NewCopingUtilities.MakeCoping4SelectedAutomatic(beam.Document, beam, voidOnly, 0, ref beams, useCut: true, inverseCut: inverse);
        }

        // Runs the job on each selected (else picked) beam with its elements that the finder gives; Cancelled where none is picked.
        private static Result ForEachBeam(UIDocument uiDoc, string message, Func<FamilyInstance, List<Element>> find, Action<FamilyInstance, List<Element>> job)
        {
            var beams = GetBeams(uiDoc, message).ToList();
            foreach (var beam in beams)
            {
                job(beam, find(beam).Where(e => e.Id != beam.Id).ToList());
            }

            return beams.Any() ? Result.Succeeded : Result.Cancelled;
        }
    }
}
