/*
 * Event handlers for a partial WPF window that edits default frame settings: they spread "copy
 * values" changes and read-only toggles from a shared settings view model to each rule-parameter
 * group, recompute the first-stud distances DGL1 and DGR1 when stud spacing rules change, and show
 * a Revit preview of the chosen beam type. Several managers apply one callback to their rule
 * collections through ExecuteOnRuleParameters, and CommonSettingsVm does the per-collection work.
 * Almost every step sits inside try/catch blocks that swallow exceptions, so a failure in one
 * group leaves the window usable but stops the later calls in that same block.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using Config = GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Forms;

public partial class DefaultFrameInfoWPF
{
    #region Event

    /// <summary>
    /// Forwards one changed rule name to CommonSettingsVm for each rule collection on the
    /// horizontal side, the vertical side, or both. Each call passes a flag, the collection, a
    /// group name and the rule name, and the group name picks which settings apply.
    /// </summary>
    private void CopyValuesSetChanged(string name, bool vertical, bool horizontal)
    {
        // Horizontal side: plate rule collections go with an empty group name, and standard
        // noggings go with their own group name; both pass true as the flag.
        if (horizontal)
            try
            {
                _plateVmsManager.ExecuteOnRuleParameters(x =>
                {
                    CommonSettingsVm.CopyValuesSetChanged(true, x, "", name);
                });
                StandartNoggingsManager.ExecuteOnRuleParameters(x =>
                {
                    CommonSettingsVm.CopyValuesSetChanged(true, x.RuleParameters, x.GroupName, name);
                });
            }
            catch
            {
                // ignored
            }


        // Vertical side: stud defaults come first, then bracing, joins, noggings, ridges and
        // additional elements, each in its own try block where one is present.
        if (vertical)
        {
            try
            {
                CommonSettingsVm.CopyValuesSetChanged(false,
                    _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters,
                    _defaultsFrameInfo.DefaultVerticalStudsInfo.GroupName, name);
            }
            catch
            {
                // ignored
            }

            // Depth-by-core, beam type, width and depth changes skip the bracing and
            // bracing-corner collections; for example, name "ruleDepth" reaches the studs and
            // joins but not these two calls, which sit outside any try block.
            if (name != "ruleDepthByCore"
                && name != "ruleBeamType"
                && name != "ruleWidth"
                && name != "ruleDepth")
            {
                CommonSettingsVm.CopyValuesSetChanged(false,
                    _bracingInfoVM.RuleParameters, _bracingInfoVM.GroupName, name);
                CommonSettingsVm.CopyValuesSetChanged(false,
                    _bracingCornerInfoVM.RuleParameters, _bracingCornerInfoVM.GroupName, name);
            }


            // The bracing group is updated under two fixed group names, and each join manager
            // under "CommonTypeInfoBase"; an exception from any call here skips every remaining
            // call in this block, including the noggings.
            try
            {
                CommonSettingsVm.CopyValuesSetChanged(false,
                    _bracingGroupInfoVM.RuleParameters, "CommonTypeInfoBase", name);
                CommonSettingsVm.CopyValuesSetChanged(false,
                    _bracingGroupInfoVM.RuleParameters, "HorizontalTypeVm", name);
                LJoinsManager?.ExecuteOnRuleParameters(x =>
                {
                    CommonSettingsVm.CopyValuesSetChanged(false, x, "CommonTypeInfoBase", name);
                });
                TJoinsManager?.ExecuteOnRuleParameters(x =>
                {
                    CommonSettingsVm.CopyValuesSetChanged(false, x, "CommonTypeInfoBase", name);
                });
                VJoinsManager?.ExecuteOnRuleParameters(x =>
                {
                    CommonSettingsVm.CopyValuesSetChanged(false, x, "CommonTypeInfoBase", name);
                });
                FreeJoinsManager.ExecuteOnRuleParameters(x =>
                {
                    CommonSettingsVm.CopyValuesSetChanged(false, x, "CommonTypeInfoBase", name);
                });
                _bothFrameEndsModifyVm?.ExecuteOnRuleParameters(x =>
                {
                    CommonSettingsVm.CopyValuesSetChanged(false, x, "CommonTypeInfoBase", name);
                });


                // A second pass over the L, free, both-ends and V joins uses the
                // "LNonRotatableType" group; T joins are not part of this pass.
                LJoinsManager?.ExecuteOnRuleParameters(x =>
                {
                    CommonSettingsVm.CopyValuesSetChanged(false, x, "LNonRotatableType", name);
                });
                FreeJoinsManager.ExecuteOnRuleParameters(x =>
                {
                    CommonSettingsVm.CopyValuesSetChanged(false, x, "LNonRotatableType", name);
                });
                _bothFrameEndsModifyVm?.ExecuteOnRuleParameters(x =>
                {
                    CommonSettingsVm.CopyValuesSetChanged(false, x, "LNonRotatableType", name);
                });
                VJoinsManager?.ExecuteOnRuleParameters(x =>
                {
                    CommonSettingsVm.CopyValuesSetChanged(false, x, "LNonRotatableType", name);
                });
                // Vertical noggings carry their own group name per item instead of a fixed one.
                VerticalNoggingsManager.ExecuteOnRuleParameters(x =>
                {
                    CommonSettingsVm.CopyValuesSetChanged(false, x.RuleParameters, x.GroupName, name);
                });
            }
            catch
            {
                // ignored
            }

            try
            {
                // Ridge collections may be absent, so the null-conditional call skips them; they
                // use an empty group name like the plates.
                _ridgeVmsManager?.ExecuteOnRuleParameters(x =>
                {
                    CommonSettingsVm.CopyValuesSetChanged(false, x, "", name);
                });
            }
            catch
            {
                // ignored
            }


            try
            {
                // Vertical free noggings pass true as the flag, as the horizontal groups do, even
                // though they are updated on the vertical side.
                VerticalFreeNoggingsManager.ExecuteOnRuleParameters(x =>
                {
                    CommonSettingsVm.CopyValuesSetChanged(true, x.RuleParameters, x.GroupName, name);
                });
                CommonSettingsVm.CopyValuesSetChanged(false,
                    _verAdditionalElementInfoVM.RuleParameters, _verAdditionalElementInfoVM.GroupName, name);
            }
            catch
            {
                // ignored
            }
        }
    }

    /// <summary>
    /// Applies the read-only or copy state to the same collections CopyValuesSetChanged reaches,
    /// but through SetForAll, which also receives copyValues and onlyDepthByCore. The outer try
    /// makes the method swallow any exception.
    /// </summary>
    private void CopyValuesSetReadOnly(bool copyValues, bool onlyDepthByCore = false, bool setForAllIsTrue = true,
        bool vertical = true, bool horizontal = true)
    {
        try
        {
            // Each side runs only when setForAllIsTrue is set or both copyValues and
            // onlyDepthByCore are false; for example, setForAllIsTrue=false with copyValues=true
            // changes nothing, while setForAllIsTrue=false with both flags false still applies
            // SetForAll.
            if (vertical)
                if (setForAllIsTrue || (copyValues == false && onlyDepthByCore == false))
                {
                    CommonSettingsVm.SetForAll(false,
                        _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters,
                        _defaultsFrameInfo.DefaultVerticalStudsInfo.GroupName, copyValues, onlyDepthByCore);

                    LJoinsManager.ExecuteOnRuleParameters(x =>
                    {
                        CommonSettingsVm.SetForAll(false, x, "CommonTypeInfoBase", copyValues, onlyDepthByCore);
                    });
                    TJoinsManager.ExecuteOnRuleParameters(x =>
                    {
                        CommonSettingsVm.SetForAll(false, x, "CommonTypeInfoBase", copyValues, onlyDepthByCore);
                    });
                    VJoinsManager.ExecuteOnRuleParameters(x =>
                    {
                        CommonSettingsVm.SetForAll(false, x, "CommonTypeInfoBase", copyValues, onlyDepthByCore);
                    });
                    FreeJoinsManager.ExecuteOnRuleParameters(x =>
                    {
                        CommonSettingsVm.SetForAll(false, x, "CommonTypeInfoBase", copyValues, onlyDepthByCore);
                    });
                    _bothFrameEndsModifyVm?.ExecuteOnRuleParameters(x =>
                    {
                        CommonSettingsVm.SetForAll(false, x, "CommonTypeInfoBase", copyValues, onlyDepthByCore);
                    });

                    // The "LNonRotatableType" pass has its own try, so a failure there still lets
                    // the ridge and nogging updates below run.
                    try
                    {
                        LJoinsManager.ExecuteOnRuleParameters(x =>
                        {
                            CommonSettingsVm.SetForAll(false, x, "LNonRotatableType", copyValues, onlyDepthByCore);
                        });
                        FreeJoinsManager.ExecuteOnRuleParameters(x =>
                        {
                            CommonSettingsVm.SetForAll(false, x, "LNonRotatableType", copyValues, onlyDepthByCore);
                        });
                        _bothFrameEndsModifyVm?.ExecuteOnRuleParameters(x =>
                        {
                            CommonSettingsVm.SetForAll(false, x, "LNonRotatableType", copyValues, onlyDepthByCore);
                        });
                        VJoinsManager.ExecuteOnRuleParameters(x =>
                        {
                            CommonSettingsVm.SetForAll(false, x, "LNonRotatableType", copyValues, onlyDepthByCore);
                        });
                    }
                    catch
                    {
                        // ignored
                    }

                    try
                    {
                        _ridgeVmsManager?.ExecuteOnRuleParameters(x =>
                        {
                            CommonSettingsVm.SetForAll(false, x, "", copyValues, onlyDepthByCore);
                        });
                    }
                    catch
                    {
                        // ignored
                    }


                    VerticalNoggingsManager.ExecuteOnRuleParameters(x =>
                    {
                        CommonSettingsVm.SetForAll(false, x.RuleParameters, x.GroupName, copyValues, onlyDepthByCore);
                    });
                    VerticalFreeNoggingsManager.ExecuteOnRuleParameters(x =>
                    {
                        CommonSettingsVm.SetForAll(true, x.RuleParameters, x.GroupName, copyValues, onlyDepthByCore);
                    });
                    // With no additional-element view model, the null-conditional operators pass
                    // null for both the collection and the group name instead of skipping the
                    // call.
                    CommonSettingsVm.SetForAll(false,
                        _verAdditionalElementInfoVM?.RuleParameters, _verAdditionalElementInfoVM?.GroupName,
                        copyValues, onlyDepthByCore);
                }


            // Horizontal plates and standard noggings share one try, so a plate failure skips the
            // standard noggings.
            if (horizontal)
                if (setForAllIsTrue || (copyValues == false && onlyDepthByCore == false))
                    try
                    {
                        _plateVmsManager?.ExecuteOnRuleParameters(
                            x => { CommonSettingsVm.SetForAll(true, x, "", copyValues, onlyDepthByCore); });
                        StandartNoggingsManager.ExecuteOnRuleParameters(x =>
                        {
                            CommonSettingsVm.SetForAll(true, x.RuleParameters, x.GroupName, copyValues,
                                onlyDepthByCore);
                        });
                    }
                    catch
                    {
                        // ignored
                    }
        }
        catch
        {
            // ignored
        }
    }


    /// <summary>
    /// Reacts to property changes on stud rule parameters and ignores which property changed, so
    /// any change on a matching rule triggers a recalculation. Exceptions are swallowed, including
    /// those thrown when a named rule is missing.
    /// </summary>
    public void VerticalStudPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        try
        {
            if (sender is RuleParameterExtended ruleExt)
            {
                // A change to the start distance SPLM or to SPACING only recomputes DGL1 and DGR1.
                if (ruleExt.Name == "SPLM"
                    || ruleExt.Name == "SPACING")
                {
                    Start();
                }
                else if (ruleExt.Name == "ruleStudSpacingVM")
                {
                    // Changing the spacing mode first recomputes the distances, then adjusts them
                    // for the new mode.
                    Start();


                    // A ValueString that does not parse as a SpacingType name stops here, so
                    // SPACING visibility and the calculated values stay as they were.
                    if (Enum.TryParse<Config.SpacingType>(ruleExt.ValueString, out var spacingTypeName))
                    {
                        // First throws if no SPACING rule exists, and the outer catch absorbs
                        // that; SPACING is made visible and editable again before the switch, so
                        // only FreeBoth hides it.
                        var ruleSpacing =
                            _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.First(x =>
                                x.Name == "SPACING");
                        if (ruleSpacing != null)
                        {
                            ruleSpacing.IsVisible = true;
                            ruleSpacing.ReadOnly = false;
                        }

                        // vm is null when the rule's value object is not a VerticalSpacingVM; End
                        // and Both check for null.
                        var vm = ruleExt.ValueObject as VerticalSpacingVM;

                        switch (spacingTypeName)
                        {
                            case Config.SpacingType.Start:
                            case Config.SpacingType.ElementInCenter:
                            case Config.SpacingType.SpacingInCenter:
                            case Config.SpacingType.LastCentered:
                                Start2(vm);
                                break;
                            case Config.SpacingType.End:
                            case Config.SpacingType.FirstCentered:
                                End(vm);
                                break;
                            case Config.SpacingType.Both:
                                Both(vm);
                                break;
                            case Config.SpacingType.FreeBoth:
                                // FreeBoth leaves DGL1 and DGR1 as Start computed them and only
                                // hides SPACING and locks it.
                                if (ruleSpacing != null)
                                {
                                    ruleSpacing.IsVisible = false;
                                    ruleSpacing.ReadOnly = true;
                                }


                                break;
                        }
                    }
                }
            }
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Refreshes the type preview when the sender is a whole rule collection; other senders are
    /// ignored.
    /// </summary>
    public void BeamTypePropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        try
        {
            if (sender is ObservableCollectionEx<RuleParameterExtended> ruleParameters)
                SetTypePreviewImage(ruleParameters);
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Builds a 128 by 128 preview of the Revit element type chosen in the collection and stores it
    /// in the form window's ImageTypePreview. It leaves the current image unchanged when the
    /// collection is null, the "ruleParG" rule is missing or hidden, or the chosen value does not
    /// resolve to an ElementType.
    /// </summary>
    public void SetTypePreviewImage(ObservableCollectionEx<RuleParameterExtended> ruleParameters)
    {
        try
        {
            if (ruleParameters != null)
            {
                var ruleGroup =
                    ruleParameters.FindParameter("ruleParG");

                if (ruleGroup is { IsVisible: true })
                {
                    // The beam type rule is matched by substring, so the first rule whose name
                    // contains "ruleBeamType" is used.
                    var rule = ruleParameters.First(x => x.Name.Contains("ruleBeamType"));

                    if (rule != null)
                    {
                        // Document.GetElement with a string looks the element up by its unique id,
                        // so ValueString must hold that id.
                        if (_doc.GetElement(rule.ValueString) is ElementType eType)
                        {
                            // GetPreviewImage returns a System.Drawing bitmap, which the using
                            // block disposes after conversion.
                            using (var image = eType.GetPreviewImage(new System.Drawing.Size(128, 128)))
                            {
                                if (image != null)
                                {
                                    // GetHbitmap creates an unmanaged GDI bitmap;
                                    // CreateBitmapSourceFromHBitmap makes a WPF copy of it, so the
                                    // handle is released in finally even if conversion throws.
                                    var hBitmap = image.GetHbitmap();
                                    try
                                    {
                                        _formWindow.ImageTypePreview = System.Windows.Interop.Imaging
                                            .CreateBitmapSourceFromHBitmap(
                                                hBitmap,
                                                IntPtr.Zero,
                                                System.Windows.Int32Rect.Empty,
                                                BitmapSizeOptions.FromWidthAndHeight(128, 128));
                                    }
                                    finally
                                    {
                                        // A failure while deleting the handle is ignored so it
                                        // cannot hide an image that was already assigned.
                                        try
                                        {
                                            DeleteObject(hBitmap);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        catch
        {
            // ignored
        }
    }


    /// <summary>
    /// Sets the calculated first-stud distances for end-anchored modes. When the view model is in
    /// default-config mode only DGR1 is copied and DGL1 is cleared to an empty string; otherwise
    /// both come from the stud defaults. This method has no try, so a missing DGL1 or DGR1 rule
    /// throws to the caller.
    /// </summary>
    private void End(VerticalSpacingVM vm)
    {
        if (vm != null)
            if (vm.FormDefaultConfig)
            {
                vm.RuleCalculatedDGR1.ValueString = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters
                    .First(x => x.Name == "DGR1").ValueString;
                vm.RuleCalculatedDGL1.ValueString = "";
            }
            else
            {
                vm.RuleCalculatedDGL1.ValueString = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters
                    .First(x => x.Name == "DGL1").ValueString;
                vm.RuleCalculatedDGR1.ValueString = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters
                    .First(x => x.Name == "DGR1").ValueString;
            }
    }

    /// <summary>
    /// Both calculated values come from the default DGL1 rule, so the left and right distances end
    /// up equal.
    /// </summary>
    private void Both(VerticalSpacingVM vm)
    {
        try
        {
            if (vm != null)
            {
                vm.RuleCalculatedDGL1.ValueString = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters
                    .First(x => x.Name == "DGL1").ValueString;
                vm.RuleCalculatedDGR1.ValueString = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters
                    .First(x => x.Name == "DGL1").ValueString;
            }
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Recomputes DGL1 and DGR1 from the stud start distance SPLM, the spacing, the stud width and
    /// the frame's side segments, then writes them back into the stud defaults. The vm parameter is
    /// not read.
    /// </summary>
    private void Start(VerticalSpacingVM vm = null)
    {
        try
        {
            // The rule's helper turns the stored SPLM and Spacing numbers into length values using
            // the document, before they go into the geometry calculation.
            var startValue = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.First(x =>
                x.Name == "SPLM").GetLenghtValueDoubleFromDoubleOfFractional(_doc,
                _defaultsFrameInfo.DefaultVerticalStudsInfo.SPLM);

            var middleSpacingValue = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.First(x =>
                x.Name == "SPACING").GetLenghtValueDoubleFromDoubleOfFractional(_doc,
                _defaultsFrameInfo.DefaultVerticalStudsInfo.Spacing);

            // Without a frame both distances stay 0 and are still written, so the DGL1 and DGR1
            // rules are reset to zero.
            double dgl1 = 0;
            double dgr1 = 0;

            // A fresh FirsStudSpacingData is passed on each call, so no first-stud state carries
            // over between recalculations.
            if (_frame != null)
                RecalculateDGR1(_doc, _frame.SideSegments, _defaultsFrameInfo.DefaultVerticalStudsInfo.Width, startValue,
                    middleSpacingValue, new FirsStudSpacingData(), out dgl1, out dgr1);

            // Setting these rules can raise more change events; while _valueChanging is true a
            // nested call still computes but does not write, which stops the writes from
            // recursing.
            if (_valueChanging == false)
            {
                _valueChanging = true;

                _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.First(x =>
                    x.Name == "DGL1").SetValueDoubleLength(_doc, dgl1, true);
                _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.First(x =>
                    x.Name == "DGR1").SetValueDoubleLength(_doc, dgr1, true);

                _valueChanging = false;
            }
        }
        catch
        {
            // ignored
        }
    }

    #endregion
}
