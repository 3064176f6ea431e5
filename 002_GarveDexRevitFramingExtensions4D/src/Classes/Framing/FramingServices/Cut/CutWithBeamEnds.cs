/*
 * Cuts selected beams with the beams that meet their ends, and repeats until the user selects
 * nothing. In each round it collects, for every picked beam, the beams in its bounding box that
 * intersect its ends, then uncuts those pairs and regenerates the document. It then cuts the pairs
 * again without looking for openings, commits the global transaction and refreshes the view before
 * asking for the next selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarveDex.CollectionExtensions;
using GarveDex.Common.ValueProviders.Implementations;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.ElementUtils;
using GarveDex.ProgressBar;
using GarveDex.Revit.Extentions.InsertElements;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Mui;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Cut
{
    public class CutWithBeamEnds
    {
        /// <summary>
        /// Three delegates wrap MultiHostCutBeamsService calls: one picks beams, one finds the
        /// beams meeting one beam's ends, and one uncuts a list of beam and element pairs.
        /// </summary>
        private readonly IProvider<IEnumerable<FamilyInstance>> _beamsToCutProvider;
        private readonly IValueProvider<FamilyInstance, List<Element>> _intersectingElementsAtEndProvider;
        private readonly IValueProvider<List<Tuple<FamilyInstance, List<Element>>>, Result> _uncut;
        private readonly UIDocument _uiDoc;

        public CutWithBeamEnds(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
            _beamsToCutProvider = new FuncProvider<IEnumerable<FamilyInstance>>(
                () =>
                    MultiHostCutBeamsService.GetBeams(uiDoc,
                        Localization.GetString("messageSelectBeamToCutWith")));

            // Candidates come from the beam's bounding box and are then passed to the
            // end-intersection check.
            _intersectingElementsAtEndProvider = new FucValueProvider<FamilyInstance, List<Element>>(el =>
            {
                var beamsInBoxHost = MultiHostCutBeamsService.GetBeamsInBBox(el);
                return MultiHostCutBeamsService.GetBemsIntersectingEnds(uiDoc, el, beamsInBoxHost);
            });

            _uncut = new FucValueProvider<List<Tuple<FamilyInstance, List<Element>>>, Result>(
                MultiHostCutBeamsService.Uncut);
        }

        public Result CutBeamEnds()
        {
            Result result = Result.Succeeded;
            try
            {
                var faming = _beamsToCutProvider.Provide();
                // The loop ends when a selection returns no beams; each pass prompts again at its
                // end.
                while (faming.Any())
                {
                    Progress.Show(Localization.GetString("messageUnCuttingFrame"), true, false);
                    Progress.ShowCancelButton();
                    Progress.SetStatus(Localization.GetString("messageCollectingData"));
                    var frameTagPairs = new List<Tuple<FamilyInstance, List<Element>>>();
                    foreach (var fi in faming)
                    {
                        var intersectingElements = _intersectingElementsAtEndProvider.Provide(fi);
                        var pair = new Tuple<FamilyInstance, List<Element>>(fi, intersectingElements);

                        frameTagPairs.Add(pair);
                    }

                    if (frameTagPairs.Any())
                    {
                        result = _uncut.Provide(frameTagPairs);
                        if (result == Result.Cancelled)
                        {
                            return result;
                        }

                        // The document is regenerated between uncutting and cutting, so the cut
                        // runs on regenerated geometry.
                        DocumentRefreshUtils.RegenerateDocument(_uiDoc.Document);
                    }

                    // A Cancelled result from either step returns at once, before that round's
                    // commit, and the finally block still hides the progress bar.
                    result = MultiHostCutBeamsService.Cut(frameTagPairs, isFindOpenings: false);
                    if (result == Result.Cancelled)
                    {
                        return result;
                    }

                    if (result != Result.Cancelled)
                    {
                        if (Progress.IsShown)
                        {
                            Progress.Hide();
                        }

                        // Each round is committed separately, before the next selection.
                        GlobalTransaction.CommitTransactionWallPlus();
                        DocumentRefreshUtils.RefreshActiveView(_uiDoc);
                        
                        // it is possible that from the current selected faming we need to uncut and cut other framing, for example, where joints are created
                        // joints are getting wider. So in that case we repea the process again.
                        faming = _beamsToCutProvider.Provide();
                    }
                }
            }
            catch
            {
                // Any exception, including one raised from a selection prompt, becomes Failed.
                result = Result.Failed;
            }
            finally
            {
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }
            }

            return result;
        }
    }
}
