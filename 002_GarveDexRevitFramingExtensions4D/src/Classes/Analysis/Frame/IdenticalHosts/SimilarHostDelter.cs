/*
 * Runs a caller-supplied delete callback on one framed host and then on the hosts that
 * FrameHostSameProfileFinder reports as similar to it. PromptToDeleteIdenticalFrames resolves the
 * source from the selection or a stud and builds the instance. Delete calls the callback for the
 * source first and moves on to similar hosts only when that call succeeds and UniqueFrameFilter
 * allows it. For each similar host, the frames passed on come from WallAndFrames.Get when every
 * source frame is wood; otherwise they are the frames matching a source frame. Exceptions are
 * shown in a dialog titled with the progress caption and reported as Failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FramingExtensions4D.Classes.Analysis.Frame.ProfileComparison;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection.FrameHost;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using ConfigurationType = GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts
{
	public class SimilarHostDelter
	{
		/// <summary>
		/// Performs the deletion: it receives the hosts with the frames to act on plus the invalid
		/// studs, and its Result decides whether similar hosts are processed.
		/// </summary>
		private Func<List<WallAndFrames>, List<StudInfo>, Result> _delete;

		private UIDocument _uiDoc;

		public SimilarHostDelter(UIDocument uidoc, Func<List<WallAndFrames>, List<StudInfo>, Result> delete)
		{
			_uiDoc = uidoc;
			_delete = delete;
		}

		public static Result PromptToDeleteIdenticalFrames(UIDocument uiDoc, Func<List<WallAndFrames>, List<StudInfo>, Result> deleteCallback, string progressCaption)
		{
			Result result = Result.Cancelled;
			try
			{
				List<Autodesk.Revit.DB.HostObject> hostObjectsFromSelection = FramedHostObjectSelectionManager.GetHostObjectsFromSelection(uiDoc, new FramedHostObjectSelectionFilter(includeWalls: false));
				// A single selected host object (walls excluded by the filter) is used directly;
				// with none or several selected, the frame comes from
				// WallStudSelectionManager.GetSingleFrameFromStud instead.
				WallAndFrames wallAndFrames = ((hostObjectsFromSelection.Count != 1) ? WallStudSelectionManager.GetSingleFrameFromStud(uiDoc, considerSheathing: false, includeFrameLayers: false) : WallAndFrames.Get(hostObjectsFromSelection.First()));
				if (wallAndFrames != null)
				{
					SimilarHostDelter similarHostDelter = new SimilarHostDelter(uiDoc, deleteCallback);
					result = similarHostDelter.Delete(wallAndFrames, new List<StudInfo>(), progressCaption);
				}
			}
			catch (Exception ex)
			{
				TaskDialog.Show(progressCaption, ex.Message);
				result = Result.Failed;
			}
			return result;
		}

		public Result Delete(WallAndFrames selectedHost, List<StudInfo> invalidStuds, string progressCaption)
		{
			Result result = Result.Cancelled;
			try
			{
				// Computed from the frames as given, before any reload; with no frames it is true,
				// but the Any check below stops the run and Cancelled is returned.
				bool allWood = selectedHost.Frames.All((TotalFrame x) => x.GetConfigurationType() == ConfigurationType.Wood);
				if (selectedHost.Frames.Any())
				{
					if (allWood)
					{
						selectedHost = WallAndFrames.Get(selectedHost.FrameHost);
					}
					// The source is processed first; any Result other than Succeeded is returned
					// without touching similar hosts.
					result = _delete(new List<WallAndFrames> { selectedHost }, invalidStuds);
					if (result == Result.Succeeded && UniqueFrameFilter.IsCommandAllowedToProceed(selectedHost))
					{
						List<Element> similarHosts = FrameHostSameProfileFinder.GetSimmilarHosts(_uiDoc, selectedHost.FrameHost, FrameHostComaringOptions.GetFindIdenticalOptions());
						// The source host itself is removed so it is not processed twice.
						similarHosts.RemoveAll((Element x) => x.Id == selectedHost.FrameHost.ParentHost.Id);
						if (similarHosts.Any())
						{
							List<WallAndFrames> similarHostsAndFrames = new List<WallAndFrames>();
							{
								foreach (HostObject similarHost in similarHosts)
								{
									WallAndFrames wallAndFrames = new WallAndFrames(similarHost);
									if (allWood)
									{
										wallAndFrames = WallAndFrames.Get(similarHost);
									}
									else
									{
										// A frame is kept when some source frame has the same
										// configuration type and an equal layer per LayerComparer.
										wallAndFrames.Frames.AddRange(TotalFrameUtils.GetTotalFramesFromElement(similarHost).FindAll((TotalFrame x) => selectedHost.Frames.Any((TotalFrame y) => x.GetConfigurationType() == y.GetConfigurationType() && LayerComparer.IsEqual(x.LayerInfo, y.LayerInfo))));
									}
									// Hosts left without matching frames are skipped, yet the
									// callback below still runs even if the list ends up empty.
									if (wallAndFrames != null && wallAndFrames.Frames.Any())
									{
										similarHostsAndFrames.Add(wallAndFrames);
									}
								}
								// The second call's Result is what the method returns, replacing
								// the Succeeded from the source.
								result = _delete(similarHostsAndFrames, new List<StudInfo>());
								return result;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				TaskDialog.Show(progressCaption, ex.Message);
				result = Result.Failed;
			}
			return result;
		}
	}
}
