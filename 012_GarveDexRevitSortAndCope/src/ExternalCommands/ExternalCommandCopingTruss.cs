/*
 * Copes the members of selected Revit trusses against each other: chord-connected members are
 * extended and coped to the chords, then web members are coped where they cross other webs.
 * CopingAlong checks that the selection holds only trusses and asks for a coping distance, which
 * it remembers between runs. It then passes the trusses to MakeCoping. MakeCoping opens one
 * transaction per truss and always runs MakeCopingCords before MakeCopingMambers, so web-to-web
 * copes are added after chord extensions exist. Problems met along the way are gathered in
 * LoggerByDataTable and shown in a single warnings grid at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GarveDex.ElementUtils;
using GarveDex.Geometry;
using GarveDex.Revit.Extentions.Common;
using GarveDex.Revit.Extentions.Common.EventHandlers;
using GarveDex.Revit.Extentions.Common.Forms;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Revit.SortAndCope.Classes;
using GarveDex.Revit.SortAndCope.Core;
using GarveDex.Revit.SortAndCope.Forms;
using GarveDex.Revit.SortAndCope.Properties;
using GarveDex.Revit.SortAndCope.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Ac.Mui;
using static GarveDex.Revit.UnitUtilities.UnitsFromApiConversionExtensionMethods;
using static GarveDex.Revit.UnitUtilities.UnitsToApiConversionExtensionMethods;

 
namespace GarveDex.Revit.SortAndCope.ExternalCommands
{
    public class ExternalCommandCopingTruss
    {
	    // Input Data 
	    private UIApplication _uiApp;
	    private Document _document;

	    // Constructor
	    public ExternalCommandCopingTruss(UIApplication uiApp)
        {
            _uiApp = uiApp;
            // Captured once, so every later transaction and lookup targets the document that was
            // active when the command was built.
            _document = uiApp.ActiveUIDocument.Document;
        }

		/// <summary>
		/// Returns Cancelled when the selection holds any non-truss element, holds no element at
		/// all, or the distance dialog is not confirmed with OK; otherwise it returns Succeeded
		/// once coping is done.
		/// </summary>
		public Result CopingAlong()
		{
			var ret = Result.Succeeded;
			var m_params = new Dictionary<string, object>();

			var selectedTrusses = new List<Truss>();
			var lstIds = SelectionUtils.GetSelectionElements(_uiApp.ActiveUIDocument);

			// A single non-truss element cancels the whole command, even if trusses were also
			// selected.
			foreach(var el in lstIds)
			{
				if (el is Truss)
				{
					selectedTrusses.Add(el as Truss);
				}
				else
				{
					UtilitiesSortCope.ShowMessage("message001", Core.Core.FormProgressTitle);
					return Result.Cancelled;
				}
			}

			if (selectedTrusses.Count > 0)
			{
				// The remembered value is kept in internal units and converted to document display
				// units, so the dialog shows it as the user expects.
				m_params["CopingDistanceTo"] = Convert.ToDouble(RegistryConfig.LoadLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceTo", "0")).Document_Length_DUT_FromApi(_uiApp.ActiveUIDocument.Document);
				var m_form = new GetCopingDistanceForm(_uiApp.ActiveUIDocument.Document, ref m_params);
				m_form.ShowDialog();
				m_params = m_form.m_params;
				var dialogResult = m_form.DialogResult;
				m_form.Dispose();

				if (dialogResult != DialogResult.OK)
				{
					return Result.Cancelled;
				}

				// The dialog's value is converted back to internal units before it is saved and
				// used, keeping storage and display conversions symmetric.
				m_params["CopingDistanceTo"] = Convert.ToDouble(m_params["CopingDistanceTo"]).Document_Length_DUT_ToApi(_uiApp.ActiveUIDocument.Document);

				RegistryConfig.SaveLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceTo", Convert.ToString(m_params["CopingDistanceTo"]));

				MakeCoping(selectedTrusses, (double)m_params["CopingDistanceTo"]);	
			}
			else
			{
				UtilitiesSortCope.ShowMessage("message002", CurrentComponent.Component.DisplayName);
				return Result.Cancelled;
			}

            return ret;
		}



		/// <summary>
		///     the main method
		/// </summary>
		public void MakeCoping(List<Truss> selectedTrusses, double copingDistance)
		{
			// Starts a fresh log so the warnings shown at the end cover only this run.
			LoggerByDataTable.Init(true);

			foreach (var selectedTruss in selectedTrusses)
		    {
				var allBeams = new List<FamilyInstance>();

				foreach (var memberID in selectedTruss.Members)
				{
					var instance = CollectorUtils.GetElement(_document, memberID) as FamilyInstance;

					// Members with a computed volume of zero that are short relative to their
					// height are left out of every coping step.
					if (Core.Core.isBeam(instance) && !IsElementVolumeZero(instance))
                    {
						allBeams.Add(instance);
                    }
				}

                // Chords are picked out by their structural usage; the full list, chords included,
                // is still passed on because chords also act as members meeting other chords.
                var allBeamsWithActhung = allBeams.Where(item => item.StructuralUsage == StructuralInstanceUsage.TrussChord).ToList();

                var t = new Transaction(_document, Localization.GetString("commandCopeTrusses"));
                var failOpt = t.GetFailureHandlingOptions();
                // The custom failures preprocessor deals with Revit warnings raised on commit, and
                // the cleared failures keep a rolled-back truss from leaving messages behind for
                // the next one.
                failOpt.SetFailuresPreprocessor(new Classes.FailuresPreprocessor());
                failOpt.SetClearAfterRollback(true);
                t.SetFailureHandlingOptions(failOpt);
                t.Start();

                var trussLocationLinePlane = TrussUtils.GetTrussLocationLinePlane(selectedTruss);

                MakeCopingCords(allBeamsWithActhung, allBeams, copingDistance);
                MakeCopingMambers(allBeams, copingDistance, trussLocationLinePlane);

                t.Commit();
		    }

		    if (LoggerByDataTable.HasEntries())
			{
				LoggerByDataTable.BeforeShow = x => x.Width += 150;
				LoggerByDataTable.ShowLoggerWithElementSelection("Warnings",
					DataGridViewSelectionChangedEvents.LoggerDataGrid_SelectionChanged);
				LoggerByDataTable.Dispose();
			}
		}

		/// <summary>
		/// Returns true only if the volume parameter exists, has no value or a value of 0, and the
		/// location curve is no longer than 1.2 times the beam height. For example, with a height
		/// of 0.5 the limit is 0.6, so a 0.55 long member with volume 0 counts as zero. Any
		/// exception leaves the result false, so that member stays in the lists.
		/// </summary>
		public static bool IsElementVolumeZero(Element element)
		{
			bool result = false;

			try
			{
				var p = ParameterUtilsAc.GetParameter(element, BuiltInParameter.HOST_VOLUME_COMPUTED);

				if (p != null)
				{
					var beamHeight = element.GetBeamH();

					var bHigherThenItsLength = (element.GetLocationCurveCurve().ApproximateLength <=
												1.2 * beamHeight);

					if (!p.HasValue && bHigherThenItsLength)
					{
						result = true;
					}
					else if (p.AsDouble() == 0 && bHigherThenItsLength)
					{
						result = true;
					}
				}
			}
			catch
			{

			}

			return result;
		}

        /// <summary>
        ///     Coping for diagonals
        /// </summary>
		public void MakeCopingMambers(List<FamilyInstance> allBeams, double copingDistance, Plane trussLocationLinePlane)
		{
			// Each web gets its own sub-transaction, so the copes for one member are committed as
			// a group inside the truss transaction.
			foreach (var item in allBeams)
			{
				var t = new SubTransaction(_document);
				t.Start();
				MakeCoping4Selected(item, copingDistance, allBeams, trussLocationLinePlane);
				t.Commit();
			}

			// Regenerates so the new copes are reflected in geometry before the view is redrawn.
			_document.Regenerate();
			_uiApp.ActiveUIDocument.RefreshActiveView();
		}

		/// <summary>
		///     Making Coping for 1 member by list of truss's elements
		/// </summary>
		private void MakeCoping4Selected(FamilyInstance oBeam, double copingDistance, List<FamilyInstance> lstBeams, Plane trussLocationLinePlane)
		{
			// Only web members are coped here; chords were already handled by MakeCopingCords.
			if (!Core.Core.isBeam(oBeam))
				return;

            if (oBeam.StructuralUsage != StructuralInstanceUsage.TrussWeb)
                return;

			var valueAngle = oBeam.GetAngleWithPlain(trussLocationLinePlane);

			// A web lying within 0.001 rad of perpendicular to the truss plane is skipped
			// entirely.
			if (Math.Abs(Math.PI / 2 - valueAngle) < 0.001)
			{
				return;
			}

			var beamLocation = oBeam.Location as LocationCurve;
			Line oBeamCurve = null;
			if (beamLocation.Curve is Line)
			{
				oBeamCurve = beamLocation.Curve as Line;
                CurveUtils.GetEndPoint(oBeamCurve, 0);
                CurveUtils.GetEndPoint(oBeamCurve, 1);
			}
			foreach (var el in lstBeams)
			{
				try
				{
					if (!Core.Core.isBeam(el))
					{
                        continue;
					}

					// Copes are added only between two webs; chords and other usages in the list
					// are passed over.
					if(el.StructuralUsage != StructuralInstanceUsage.TrussWeb)
                    {
						continue;
                    }

					var webLocation = el.Location as LocationCurve;
					if (webLocation.Curve is Line)
					{
						var checkLine = webLocation.Curve as Line;
						List<XYZ> intersPointsList;
						if (IntersectionUtils.GetIntersections(checkLine, oBeamCurve, out intersPointsList) ==
							SetComparisonResult.Overlap)
						{
							var valueAngleLocal = el.GetAngleWithPlain(trussLocationLinePlane);
							// 2 chord's angle <= 3 diagonal's angle -> skip
							if (valueAngle > valueAngleLocal)
								continue;

							var beamWidth = el.GetBeamBTransformed()/2;
							var Angle = el.Angle(oBeam);

						    if (Math.Abs(Angle - Math.PI / 2) > 0.001)
						    {
						        if (Angle > Math.PI / 2)
						        {
						            // Obtuse angles are folded to their acute supplement, e.g. 2.5
						            // rad becomes about 0.64 rad.
						            Angle = Math.PI - Angle;
						        }

						        var beamHeight = oBeam.GetBeamBTransformed();

						        // A zero width is logged with the messageNoB or messageNoH text,
						        // chosen by GetBeamTransformedWay, so the user can find the family
						        // type that lacks the dimension.
						        if (beamHeight == 0)
						        {
						            if (oBeam.GetBeamTransformedWay())
						            {
						                LoggerByDataTable.WriteLine(string.Format(Localization.GetString("messageNoB"),ElementInfoUtils.GetFamilyAndTypeName(oBeam)),oBeam);
						            }
						            else
						            {
						                LoggerByDataTable.WriteLine(string.Format(Localization.GetString("messageNoH"), ElementInfoUtils.GetFamilyAndTypeName(oBeam)), oBeam);
						            }
						        }
						        var dd = beamWidth/Math.Sin(Angle); //dd width for calculation cut
						        var k = beamHeight/2/Core.Core.Tangent(Angle); //k param for calculation cut
						    }

							oBeam.AddCoping(el);

							// The coping distance is set only on members whose family exposes the
							// built-in coping distance parameter.
							var p = ParameterUtilsAc.GetParameter(oBeam, BuiltInParameter.STRUCTURAL_COPING_DISTANCE);
							if (p != null)
							{
								p.Set(copingDistance);
							}
						}
					}
				}
				catch (Exception ex)
				{
					// A failure on one pair is logged against the member being coped, and the loop
					// continues with the next candidate.
					LoggerByDataTable.WriteLine(ex.Message, oBeam);

				}
			}
		}

		/// <summary>
		///     make coping with extend by chord
		/// </summary>
		public void MakeCopingCords(List<FamilyInstance> cords, List<FamilyInstance> allBeams, double copingDistance)
		{
			// Chord-to-chord copes made while extending are collected here and removed only after
			// all chords are processed, along with the extension values read before any change.
			var copings2Remove = new List<CopingInfo>();
			var removeParameterInfoList = new ParameterInfoList();
			foreach (var cord in cords)
			{
				var t = new SubTransaction(_document);
				t.Start();
				MakeCopingTrussChord(cord, allBeams, copingDistance, ref copings2Remove, ref removeParameterInfoList);
				t.Commit();

			}

            _document.Regenerate();

            foreach (var item in copings2Remove)
            {
                // Removes the cope that each recorded chord got from another chord, leaving only
                // the extensions in place.
                item.CutBeam.RemoveCoping(item.MainBeam);
            }

            _document.Regenerate();

            if (removeParameterInfoList != null && removeParameterInfoList.Parameters != null)
            {
                // Each recorded extension parameter is set to its element's beam height as
                // returned by GetBeamH.
                foreach (var deleteParam in removeParameterInfoList.Parameters)
                {
                    var beamHeight = deleteParam.Element.GetBeamH();
                    deleteParam.SetValue(beamHeight);
                }
            }
		    _document.Regenerate();
		}

		/// <summary>
		///     Extends and copes the members meeting the chord
		/// </summary>
		public void MakeCopingTrussChord(FamilyInstance oMainBeam, List<FamilyInstance> allBeams, double copingDistance, ref List<CopingInfo> copings2Remove, ref ParameterInfoList removeParameterInfoList)
		{
			if (!Core.Core.isBeam(oMainBeam))
				return;
			var cursorLocation = oMainBeam.Location as LocationCurve;
			Line cursorElementCurve = null;
			// Half the chord width is the base length by which meeting members are extended.
			var chordBeamWidth = oMainBeam.GetBeamBTransformed()/2;
			if (cursorLocation.Curve is Line)
			{
				cursorElementCurve = cursorLocation.Curve as Line;
                CurveUtils.GetEndPoint(cursorElementCurve, 0);
                CurveUtils.GetEndPoint(cursorElementCurve, 1);
			}
			foreach (var elem in allBeams)
			{
				try
				{
					if (!Core.Core.isBeam(elem))
						continue;
					if (elem.Location is LocationCurve)
					{
						var loc = elem.Location as LocationCurve;
						if (loc.Curve is Line)
						{
							var crvMinBeam = loc.Curve as Line;
							List<XYZ> intersPointsList;
							if (IntersectionUtils.GetIntersections(cursorElementCurve, crvMinBeam, out intersPointsList) ==
							    SetComparisonResult.Overlap)
							{
								string parameterStartName = null;
								double parameterStartVal = 0;
								// Extension parameter names and values are read before
								// SetStartExtension or SetEndExtension change them, so
								// chord-on-chord cases can be recorded with their earlier values.
								elem.GetStartExtension(ref parameterStartName, ref parameterStartVal);

								string parameterEndName = null;
								double parameterEndVal = 0;
								elem.GetEndExtension(ref parameterEndName, ref parameterEndVal);

								double k;
							    const double alphaGr = Math.PI/2;
							    var alpha = oMainBeam.Angle(elem);

							    // For a non-perpendicular member, dd = half chord width /
							    // sin(alpha); with a half width of 0.1 and alpha of 0.5236 rad
							    // (sine 0.5), dd is 0.2, and half the member width over
							    // Core.Core.Tangent(alpha) is added to give k.
							    if (Math.Abs(alpha - alphaGr) > 0.001)
							    {
							        if (alpha > alphaGr)
							        {
							            alpha = Math.PI - alpha;
							        }

							        var beamHeight = elem.GetBeamBTransformed();

							        if (beamHeight == 0)
							        {
							            if (elem.GetBeamTransformedWay())
							            {
							                LoggerByDataTable.WriteLine(string.Format(Localization.GetString("messageNoB"), ElementInfoUtils.GetFamilyAndTypeName(elem)),elem);
							            }
							            else
							            {
							                LoggerByDataTable.WriteLine(string.Format(Localization.GetString("messageNoH"), ElementInfoUtils.GetFamilyAndTypeName(elem)),elem);
							            }
							        }
                                    var dd = chordBeamWidth/Math.Sin(alpha); //dd width for calculation cut

							        k = dd + beamHeight/2/Core.Core.Tangent(alpha); //k param for calculation cut
							    }
							    else
							    {
							        // A perpendicular member is extended only by half the chord
							        // width, e.g. 0.15 for a 0.3 wide chord.
							        k = chordBeamWidth;
							    }

							    // Which end to extend is picked by which endpoint lies within
							    // 0.001 of the chord's curve; a member whose endpoints both lie
							    // elsewhere gets no extension and no cope.
							    if (Math.Abs(cursorElementCurve.Project(CurveUtils.GetEndPoint(crvMinBeam, 0)).Distance) < 0.001)
								{
									elem.SetStartExtension(k);
								}
								else if (Math
									.Abs(cursorElementCurve.Project(CurveUtils.GetEndPoint(crvMinBeam, 1)).Distance) < 0.001)
								{
									elem.SetEndExtension(k);
								}
								else
								{
									continue;
								}

								elem.AddCoping(oMainBeam);

								// When the member is itself a chord, its cope and its extension
								// values are queued so MakeCopingCords can process them after all
								// chords are done.
								if (elem.StructuralUsage == StructuralInstanceUsage.TrussChord)
                                {
									copings2Remove.Add(new CopingInfo(elem, oMainBeam));
                                    removeParameterInfoList.AddParameter(elem, parameterStartName, parameterStartVal);
                                    removeParameterInfoList.AddParameter(elem, parameterEndName, parameterEndVal);
								}
								
								var p = ParameterUtilsAc.GetParameter(elem, BuiltInParameter.STRUCTURAL_COPING_DISTANCE);
								if (p != null)
								{
									p.Set(copingDistance);
								}
							}
						}
					}
				}
				catch (Exception ex)
				{
					// The failure is logged against the member being extended, and processing
					// moves on to the next member.
					LoggerByDataTable.WriteLine(ex.Message, elem);
				}
			}
		}
    }
}
