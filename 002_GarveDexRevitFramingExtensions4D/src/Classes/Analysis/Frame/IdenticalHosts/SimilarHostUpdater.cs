/*
 * Runs a caller-supplied update callback on one framed host's wood frames, then copies the result
 * to similar hosts with CopyFramesToSimilar. PrompToUpdateIdenticalHosts resolves exactly one host
 * and its frames from the selection, while Update narrows and checks those frames before calling
 * back. PromptToCopyToPickedHosts skips the update and copies to hosts the user picks. A Revit
 * OperationCanceledException leaves the result Cancelled; any other exception yields Failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using ConfigurationType = GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts
{
	public class SimilarHostUpdater
	{
		/// <summary>
		/// Its Succeeded result is what allows the copy to similar hosts to follow.
		/// </summary>
		private Func<List<WallAndFrames>, Result> _update;

		private UIDocument _uidoc;

		public SimilarHostUpdater(UIDocument uidoc, Func<List<WallAndFrames>, Result> update)
		{
			_uidoc = uidoc;
			_update = update;
		}

		public static Result PrompToUpdateIdenticalHosts(UIDocument uiDoc, Func<List<WallAndFrames>, Result> updateCallback, string progressCaption)
		{
			Result result = Result.Cancelled;
			try
			{
				List<StudInfo> invalidStudInfo = new List<StudInfo>();
				List<WallAndFrames> hostsAndFrames = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc, out invalidStudInfo, "", false, true, false, false, false, null);
				hostsAndFrames = SortUtilities.SortByLevelAndId(hostsAndFrames);
				SelectionUtils.ClearSelection(uiDoc);
				if (!hostsAndFrames.Any())
				{
					return Result.Cancelled;
				}
				if (hostsAndFrames.Count > 1)
				{
					// Repeated after the selection was cleared, so the result no longer comes from
					// the earlier multi-host selection; anything but exactly one host then
					// cancels.
					hostsAndFrames = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc, out invalidStudInfo, "", false, true, false, false, false, null);
				}
				if (hostsAndFrames.Count == 1)
				{
					SimilarHostUpdater similarHostUpdater = new SimilarHostUpdater(uiDoc, updateCallback);
					return similarHostUpdater.Update(hostsAndFrames.FirstOrDefault(), progressCaption);
				}
				return Result.Cancelled;
			}
			catch (Autodesk.Revit.Exceptions.OperationCanceledException)
			{
			}
			catch
			{
				result = Result.Failed;
			}
			return result;
		}

		public Result Update(WallAndFrames selectedHost, string copyToSimilarProgressCaption)
		{
			Result result = Result.Cancelled;
			try
			{
				// Non-wood frames are removed from the passed object itself, so the caller's
				// WallAndFrames changes too.
				selectedHost.Frames.RemoveAll((TotalFrame x) => x.GetConfigurationType() != ConfigurationType.Wood);
				if (selectedHost.Frames.Count == 0)
				{
					// If no wood frame remains, the host's main frame is used instead; for
					// example, a host with only non-wood frames is updated through its main frame.
					selectedHost.Frames.Add(TotalFrameUtils.GetMainFrame(selectedHost.FrameHost));
				}
				if (selectedHost.Frames.Any() && UniqueFrameFilter.IsCommandAllowedToProceedMainSecondaryAssemblySituation(selectedHost))
				{
					result = _update(new List<WallAndFrames> { selectedHost });
					if (result == Result.Succeeded && UniqueFrameFilter.IsCommandAllowedToProceed(selectedHost))
					{
						// The copy uses default options without all layers, and runs only after
						// the update succeeded and UniqueFrameFilter allows it.
						return CopyFramesToSimilar.CopyToSimilar(selectedHost, _uidoc, copyToSimilarProgressCaption, CopyFrameOptions.GetDefaultOptions(_uidoc, false));
					}
				}
			}
			catch (Autodesk.Revit.Exceptions.OperationCanceledException)
			{
			}
			catch
			{
				result = Result.Failed;
			}
			return result;
		}

		/// <summary>
		/// The frames of the framed host that the user picks (or selects) are copied to those of the hosts the user picks
		/// next that are like it (CopyFramesToSimilar's rule).
		/// </summary>
		public static Result PromptToCopyToPickedHosts(UIDocument uiDoc, string progressCaption)
		{
			var from = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc, "", clearSelectionIfMoreThanOne: true,
				clearSelectionAfter: true, allowMultiple: false).FirstOrDefault();
			// No source, or one that UniqueFrameFilter rejects, cancels before the user is asked
			// for targets.
			if (from == null || !UniqueFrameFilter.IsCommandAllowedToProceedMainSecondaryAssemblySituation(from))
			{
				return Result.Cancelled;
			}
			// Only the ids of the picked hosts are passed on, which limits the copy to them;
			// picking nothing returns Cancelled.
			var targets = FramedHostObjectSelectionManager.PromptToSelectHostObjects(uiDoc).Select(x => x.Id).ToList();
			return targets.Any()
				? CopyFramesToSimilar.CopyToSimilar(from, uiDoc, progressCaption, CopyFrameOptions.GetDefaultOptions(uiDoc, false), targets)
				: Result.Cancelled;
		}
	}
}
