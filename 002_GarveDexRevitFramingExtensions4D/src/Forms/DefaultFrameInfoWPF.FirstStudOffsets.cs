/*
 * Works out the left and right first-stud offsets (DGL1 and DGR1) for a frame, and copies default
 * DGL1/DGR1 strings into a spacing view model. RecalculateDGR1 finds the frame width and the left
 * and right side offsets, computes a preliminary pair from Spacing, then picks a formula from the
 * stud spacing type stored in the defaults. Every step runs inside try/catch blocks that swallow
 * errors, so each output keeps whatever was last assigned to it, starting from zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarveDex.Utilities;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Forms
{
    public partial class DefaultFrameInfoWPF
    {
        private void Start2(VerticalSpacingVM vm = null)
        {
            // A null view model leaves nothing changed.
            if (vm != null)
            {
                // In form-default mode DGR1 is cleared and only DGL1 is copied. First throws if no
                // rule parameter has the name asked for, and this method does not catch it.
                if (vm.FormDefaultConfig)
                {
                    vm.RuleCalculatedDGL1.ValueString = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.First(x => x.Name == "DGL1").ValueString;
                    vm.RuleCalculatedDGR1.ValueString = "";

                }
                else
                {
                    vm.RuleCalculatedDGL1.ValueString = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.First(x => x.Name == "DGL1").ValueString;
                    vm.RuleCalculatedDGR1.ValueString = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.First(x => x.Name == "DGR1").ValueString;
                }
            }
        }

        public void RecalculateDGR1(Document doc, List<EndFrameSegment> sideSegments, double verticalSegmentB,
            double newSPLM, double Spacing, FirsStudSpacingData firstStudData, out double newDGL1, out double newDGR1)
        {
            // Out parameters must be assigned before any exit. Zero is the result if an exception
            // happens before they are computed.
            newDGL1 = 0;
            newDGR1 = 0;
            try
            {
                var frWidth = 0.0;
                try
                {
                    // If this call throws, frWidth stays zero, which triggers the fallback below.
                    frWidth = TotalFrameUtils.GetFrameWidth(doc, sideSegments, null, _frame);
                }
                catch
                {
                    // ignored
                }

                // The fallback reads sideSegments[0] and [1], so it needs at least two side
                // segments.
                if (frWidth.IsDoublesEqual(0))
                {
                    frWidth = GarveDex.Revit.Extentions.Calculate.Intersections.IntersectUtil.GetDistanceBetweenParallelLines(doc, sideSegments[0].ProfileCurve.GetLine(), sideSegments[1].ProfileCurve.GetLine()) +
                    verticalSegmentB;
                }

                // This flag is passed to every non-centered recalculation. The two centered cases
                // pass false instead.
                var isEqualOrBiggerCanReccess =
                    _frame.CommonWallFrameInfo.ToolsSettings.AllowFirstLastSpacingBiggerThenStudSpacing;

                // This preliminary DGL1 is used only to derive the preliminary DGR1 below, and the
                // switch may overwrite it.
                newDGL1 = CommonFrameInfo.RecalculateDglrFromSpacing(Spacing, newSPLM, true, isEqualOrBiggerCanReccess);

                // The frame's own side offsets are defaults; a matching rule parameter replaces
                // them if it converts without error.
                var leftOffsetVm = _frame.GetSideOffset(GarveDex.Revit.FramingExtensions4D.Frame.FrameSide.Left);
                var rightOffsetVm = _frame.GetSideOffset(GarveDex.Revit.FramingExtensions4D.Frame.FrameSide.Right);

                try
                {
                    var el1 = _defaultsFrameInfo.DefaultWallCommonInfo.RuleParameters
                                        .FirstOrDefault(x => x.Name == "LeftOffset");

                    if (el1 != null)
                    {
                        leftOffsetVm = el1.GetLenghtValueDoubleFromDoubleOfFractional(_doc, leftOffsetVm);
                    }
                }
                catch
                {
                    // ignored
                }

                try
                {
                    var el2 = _defaultsFrameInfo.DefaultWallCommonInfo.RuleParameters
                           .FirstOrDefault(x => x.Name == "RightOffset");

                    if (el2 != null)
                    {
                        rightOffsetVm = el2.GetLenghtValueDoubleFromDoubleOfFractional(_doc, rightOffsetVm);
                    }
                }
                catch
                {
                    // ignored
                }

                // The preliminary DGR1 comes from the width left after both offsets and DGL1. For
                // example, width 10 with offsets 0.5 and 0.5 and DGL1 2 passes 7.
                var leftNewfirstSpacing = CommonFrameInfo.RecalculateDglrFromSpacing(frWidth - leftOffsetVm - rightOffsetVm - newDGL1,
                    newSPLM, true, isEqualOrBiggerCanReccess);

                // A zero result falls back to the full spacing newSPLM.
                if (leftNewfirstSpacing.IsDoublesEqual(0))
                {
                    newDGR1 = newSPLM;
                }
                else
                {
                    newDGR1 = leftNewfirstSpacing;
                }

                // If the value is not a VerticalSpacingVM, the preliminary pair is returned. A
                // missing parameter makes First throw, and the outer catch then keeps the
                // preliminary values.
                var vspacingVM = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.First(x => x.Name == "ruleStudSpacingVM").ValueObject as VerticalSpacingVM;

                if (vspacingVM != null)
                {
                    var currType = vspacingVM.StudSpacingType;

                    var TotalSpacing = newSPLM;
                    // Half the start stud's width comes off the width before every formula in the
                    // switch.
                    frWidth -= firstStudData.StartFirstStudHalfWidth;

                    // Spacing types not listed here leave the preliminary values unchanged.
                    switch (currType)
                    {
                        case SpacingType.ElementInCenter:
                            {
                                // Both sides get half the inner width. For example, width 10 with
                                // offsets 0.5 and 0.5 gives 4.5.
                                newDGL1 = newDGR1 = CommonFrameInfo.RecalculateDglrFromSpacing(Math.Abs((frWidth - leftOffsetVm - rightOffsetVm)) / 2, TotalSpacing, true, false);

                                break;
                            }
                        case SpacingType.SpacingInCenter:
                            {
                                // The same half width, shortened by half the spacing so that a
                                // full gap sits at the center. For example, 4.5 with spacing 2
                                // gives 3.5, and Math.Abs keeps it non-negative.
                                newDGL1 = newDGR1 = CommonFrameInfo.RecalculateDglrFromSpacing(Math.Abs(((frWidth - leftOffsetVm - rightOffsetVm)) / 2 - TotalSpacing/2), TotalSpacing, true, false);
                                break;
                            }

                        case SpacingType.Start:
                        case SpacingType.LastCentered:
                        {
                            // The left side is taken from Spacing with true as the third argument,
                            // and the right side gets the remainder with false.
                            newDGL1 = CommonFrameInfo.RecalculateDglrFromSpacing(Spacing, TotalSpacing, true, isEqualOrBiggerCanReccess);
                            newDGR1 = CommonFrameInfo.RecalculateDglrFromSpacing(frWidth - leftOffsetVm - rightOffsetVm - newDGL1, TotalSpacing, false, isEqualOrBiggerCanReccess);
                            break;
                        }

                        case SpacingType.Both:
                        {
                            // Both sides share the value computed from Spacing.
                            newDGR1 = CommonFrameInfo.RecalculateDglrFromSpacing(Spacing, TotalSpacing, true, isEqualOrBiggerCanReccess);
                            newDGL1 = newDGR1;
                            break;
                        }

                        case SpacingType.End:
                        case SpacingType.FirstCentered:
                        {
                            // This mirrors the Start case: the right side is fixed from Spacing,
                            // and the left side takes the remainder.
                            newDGR1 = CommonFrameInfo.RecalculateDglrFromSpacing(Spacing, TotalSpacing, true, isEqualOrBiggerCanReccess);
                            newDGL1 = CommonFrameInfo.RecalculateDglrFromSpacing(frWidth - leftOffsetVm - rightOffsetVm - newDGR1, TotalSpacing, false, isEqualOrBiggerCanReccess);
                            break;
                        }
                    }


                }
            }
            catch
            {
                // ignored
            }
        }
    }
}
