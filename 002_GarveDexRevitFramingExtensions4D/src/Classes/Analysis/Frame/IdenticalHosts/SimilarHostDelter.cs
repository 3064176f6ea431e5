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
				bool flag = selectedHost.Frames.All((TotalFrame x) => x.GetConfigurationType() == ConfigurationType.Wood);
				if (selectedHost.Frames.Any())
				{
					if (flag)
					{
						selectedHost = WallAndFrames.Get(selectedHost.FrameHost);
					}
					result = _delete(new List<WallAndFrames> { selectedHost }, invalidStuds);
					if (result == Result.Succeeded && UniqueFrameFilter.IsCommandAllowedToProceed(selectedHost))
					{
						List<Element> list = FrameHostSameProfileFinder.GetSimmilarHosts(_uiDoc, selectedHost.FrameHost, FrameHostComaringOptions.GetFindIdenticalOptions());
						list.RemoveAll((Element x) => x.Id == selectedHost.FrameHost.ParentHost.Id);
						if (list.Any())
						{
							List<WallAndFrames> list2 = new List<WallAndFrames>();
							{
								foreach (HostObject item in list)
								{
									WallAndFrames wallAndFrames = new WallAndFrames(item);
									if (flag)
									{
										wallAndFrames = WallAndFrames.Get(item);
									}
									else
									{
										wallAndFrames.Frames.AddRange(TotalFrameUtils.GetTotalFramesFromElement(item).FindAll((TotalFrame x) => selectedHost.Frames.Any((TotalFrame y) => x.GetConfigurationType() == y.GetConfigurationType() && LayerComparer.IsEqual(x.LayerInfo, y.LayerInfo))));
									}
									if (wallAndFrames != null && wallAndFrames.Frames.Any())
									{
										list2.Add(wallAndFrames);
									}
								}
								result = _delete(list2, new List<StudInfo>());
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
