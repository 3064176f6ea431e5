/*
 * Edits shared vertical and horizontal framing settings through one group of rule parameters.
 * CreateRuleParameters fills a single group list with several kinds of entry: a hidden
 * configuration-type choice, the vertical type parameters built by the base class under the
 * settings' group name prefix, and horizontal plate parameters built by a second
 * CommonTypeInfoBaseVM under the "GroupHorizontalCommonType" prefix. It also adds two for-all
 * flags and an optional preview icon, then bundles the type, width, depth and for-all entries into
 * a VerticalAndHorizontalTypesVM. Edits come back through PropertyChangedMy, which needs the
 * document stored by CreateRuleParameters, and UpdateFromRuleParameters writes the list back into
 * the CommonFramingSettings object. SetForAll and CopyValuesSetChanged push the common values into
 * another prefixed parameter list and its custom join overrides, and most steps swallow exceptions
 * so a missing parameter leaves values unchanged.
 */
using Ac.Mui;
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using GarveDex.ElementExtentions.StorageClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types;
using GarveDex.Revit.FramingExtensions4D.Classes.Joins.ImagePreview;
using GarveDex.Revit.UnitUtilities;
using GarveDex.CollectionExtensions;
using GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using GarveDex.CommonControls.Filtering.Implementations.Persistance;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using GarveDex.Revit.FramingExtensions4D.Forms.MarkupExtensions;
using GarveDex.Wpf.Extensions.EventsHandlers;
using GarveDex.Wpf.Extensions.ObservableCollections;


namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// View model for common framing settings (vertical and horizontal) - used to edit json configuration.
    /// </summary>
    public class CommonFramingSettingsVM : CommonTypeInfoBaseVM,
        IRuleParameterExtendedProvider, INotifyPropertyChanged
    {
        /// <summary>
        /// The settings object this view model reads from when building parameters and writes to in
        /// UpdateFromRuleParameters; the base class receives the same instance.
        /// </summary>
        private CommonFramingSettings _base;
        /// <summary>
        /// Handles the horizontal plate type info; its parameters live in the same group list as
        /// the vertical ones, told apart only by the "GroupHorizontalCommonType" name prefix.
        /// </summary>
        public readonly CommonTypeInfoBaseVM horizontalTypeVM;

        public CommonFramingSettings Base
        {
            get { return _base; }
            set { _base = value; }
        }

        /// <summary>
        /// Represents the vertical settings part of rule parameters.
        /// </summary>
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters { get; set; }
            = new ObservableCollectionEx<RuleParameterExtended>();
        /// <summary>
        /// Single group holding every parameter this view model shows; its GroupParameters list is
        /// the one searched by name throughout the class.
        /// </summary>
        public RuleParameterGroup VerticalAndHorizontalElementsRules { get; set; } = new RuleParameterGroup("", "");
        /// <summary>
        /// Set in CreateRuleParameters and used later by PropertyChangedMy and by SetForAll for
        /// unit conversion, so CreateRuleParameters must run before either.
        /// </summary>
        private Document _doc;
        /// <summary>
        /// Optional outside listener; PropertyChangedMy forwards every rule parameter change to it
        /// after the base class has handled the change.
        /// </summary>
        [XmlIgnore]
        public PropertyChangedEventHandler PropertyChangedHandler;
        /// <summary>
        /// The base constructor gets the whole settings object, so vertical type info comes from it
        /// directly, while the horizontal plates get their own view model.
        /// </summary>
        public CommonFramingSettingsVM(CommonFramingSettings commonFramingSettings, TypesFilter typesFilter, ConfigurationType ct)
            : base(commonFramingSettings, typesFilter, ct)
        {
            _base = commonFramingSettings;
            // Both view models share the same types filter and configuration type.
            horizontalTypeVM = new CommonTypeInfoBaseVM(commonFramingSettings.HorizontalPlatesTypeInfo, typesFilter, ct);
        }
        /// <summary>
        /// Creates rule parameters from base instance ( see contructors ->)
        /// </summary>
        public void CreateRuleParameters
            (Document doc, string lengthFormat, BeamTypesCahce beamCache, ConfigurationType ct)
        {

            // Kept for later change handling, which has no document parameter of its own.
            this._doc = doc;
            // The group's parameter list; every later step searches, inserts into or reorders this
            // same list.
            var rpList = VerticalAndHorizontalElementsRules.GroupParameters;
            // With weak events on, the handler is wrapped and given a callback that removes it
            // from the group's PropertyChanged; otherwise it is attached as a plain delegate.
            if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
            {
                VerticalAndHorizontalElementsRules.SetPropertyChangedEventHandler(
                new PropertyChangedEventHandler(PropertyChangedMy).MakeWeakSpecial(h => VerticalAndHorizontalElementsRules.PropertyChanged -= h));
            } else
            {
                VerticalAndHorizontalElementsRules.SetPropertyChangedEventHandler(
                   new PropertyChangedEventHandler(PropertyChangedMy));
            }    



            /*
             * ENUM : Configuration type in the top
             */
            var v = new RuleParameterExtended();
            // The configuration type is stored as a parameter but not shown; it is read back below
            // and in UpdateFromRuleParameters.
            v.IsVisible = false;
            v.Name = "ruleConfigurationType";
            v.Caption = "Configuration Type";
            // One key/value entry per enum member, pairing the member name with its localized
            // description and its string form.
            foreach (ConfigurationType item in Enum.GetValues(typeof(ConfigurationType)))
            {
                v.AddKeyValue(Enum.GetName(typeof(ConfigurationType), item), GetDescription(item), item.ToString());
            }
            // Entries are re-sorted by their Value before the current selection is set.
            v.KeyValues = v.KeyValues.OrderBy(x => x.Value).ToList();
            // Preselects the configuration type already saved in the settings object.
            v.ValueString = Enum.GetName
                (typeof(ConfigurationType), _base.ConfigType);
            v.SetDataType(typeof(string));
            VerticalAndHorizontalElementsRules.Add(v);

            /*
             * Vertical and Horizontal Elements group
             */
            CreateRuleParameters(rpList, doc, lengthFormat, beamCache,
                GLOBAL_STATE.GetFamilyFilter(doc, ct), true, false,
                GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct), null, true);
            /*
             * RENAMMINTGS
             */
            try
            {
                // The vertical type parameter is renamed after creation; if it is missing, First
                // throws and the catch leaves the caption unchanged.
                var headerNameMainPlate = FramingLocalizationUtils.GetString("globalCaptionMainTypeVertical");
                // The parameter name is the settings' group name prefix followed by
                // "ruleBeamType", the same pattern used for every vertical parameter.
                rpList.First(x => x.Name == _base.GroupName + "ruleBeamType").Caption = headerNameMainPlate;
            }
            catch
            {

            }
            try
            {
                rpList.First(x => x.Name == _base.GroupName + "ruleBeamType").ValueString =
                    rpList.First(x => x.Name == _base.GroupName + "ruleBeamType").ValueString;
            }
            catch
            {

            }
            /*
             * End renaMMINTF
             */


            /*
             * Vertical and Horizontal Elements group - big settings - forAll Plate settings --> these are used from vertical settings instance
             */
            var forAllPlate = RuleParameterExtended.CreateBooleanParameter("UseForAllFramingElementsPlate",
                Localization.GetString("globalCaptionUseForAllFramingElementsPlate"),
                _base.UseForAllFramingElementsPlate, true);
            // The plate for-all flag is added before the horizontal parameters are created, so it
            // comes ahead of them in the list.
            VerticalAndHorizontalElementsRules.Add(forAllPlate);
            // Horizontal parameters go into the same list as the vertical ones, with names
            // prefixed by "GroupHorizontalCommonType".
            horizontalTypeVM.CreateRuleParameters(rpList, doc, lengthFormat, beamCache,
                GLOBAL_STATE.GetFamilyFilter(doc, ct), true, false,
                GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct),
                "GroupHorizontalCommonType",true);


            /*
             * RENAMMINTGS
             */
            try
            {
                // Same renaming as for the vertical type, applied to the horizontal plate type
                // parameter.
                var headerNameMainPlate = FramingLocalizationUtils.GetString("globalCaptionMainTypeHorizontal");
                rpList.First(x => x.Name == "GroupHorizontalCommonTyperuleBeamType").Caption = headerNameMainPlate;
            }
            catch
            {

            }
            try
            {
                rpList.First(x => x.Name == "GroupHorizontalCommonTyperuleBeamType").ValueString =
                    rpList.First(x => x.Name == "GroupHorizontalCommonTyperuleBeamType").ValueString;
            }
            catch
            {

            }
            /*
             * End renaMMINTF
             */

            /*
             * Vertical and Horizontal Elements group - depth by core - move to end
             */
            try
            {
                // Moves the vertical depth-by-core entry to the end of the list, after the
                // horizontal parameters added above; if it is absent, nothing is moved.
                var depthByCores = rpList.First(x => x.Name == _base.GroupName + "ruleDepthByCore");
                rpList.Remove(depthByCores);
                rpList.Add(depthByCores);
            }
            catch
            {

            }

            /*
             * Vertical and Horizontal Elements group - big settings - forAll stud settings
             */
            var forAllStud = RuleParameterExtended.CreateBooleanParameter("UseForAllFramingElementsStud",
                Localization.GetString("globalCaptionUseForAllFramingElementsStud"),
                _base.UseForAllFramingElementsStud, true);
            // The stud for-all flag goes to index 1; if an icon is inserted at index 0 below, the
            // flag ends up at index 2.
            rpList.Insert(1, forAllStud);

            // Reads the configuration type back from the group's parameter list to decide whether
            // a preview icon is shown.
            var conffTypeHere =
                (ConfigurationType)Enum.Parse(typeof(ConfigurationType),
                rpList.FirstOrDefault(x => x.Name == "ruleConfigurationType").GetValueString());
            // The enum's default (zero) value gets no icon; any other value, for example one whose
            // name is "X", loads the preview image "X_CommonSettings".
            if (conffTypeHere != default(ConfigurationType))
            {
                var icon = new RuleParameterExtended();
                icon.Name = "FramingIcon";
                icon.Caption = "FramingIcon";
                icon.IsVisible = true;
                var iconName = conffTypeHere.ToString() + "_CommonSettings";
                icon.ValueObject = new PreviewImageVm(iconName);
                // Placed first so the icon heads the list.
                rpList.Insert(0, icon);


            }

            // Type preview parameters are built by the base class over the finished list.
            CreateTypePreviewRuleParameter(VerticalAndHorizontalElementsRules.GroupParameters, doc, ct);

            /*
             *  Special stuff - convert selected values to previous settings - basically do that we do not use plate only, but plate and beam too.
             */

            /*
             * Vertical elements !!
             */
            var createSettingsVertical = new TypeSettingsVM();
            // Collects the vertical element parameters by their full names so the aggregate view
            // model can work on them directly.
            createSettingsVertical.SelectedType = rpList.FirstOrDefault(x => x.Name == "CommonTypeInfoBaseruleBeamType");
            createSettingsVertical.Width = rpList.FirstOrDefault(x => x.Name == "CommonTypeInfoBaseruleWidth");
            createSettingsVertical.Depth = rpList.FirstOrDefault(x => x.Name == "CommonTypeInfoBaseruleDepth");
            createSettingsVertical.DepthByLayer = rpList.FirstOrDefault(x => x.Name == "CommonTypeInfoBaseruleDepthByCore");
            // Vertical elements are tied to the stud for-all flag.
            createSettingsVertical.UseForAll = rpList.FirstOrDefault(x => x.Name == "UseForAllFramingElementsStud");


            /*
             * Horizontal plates !!
             */
            var createSettingsHorizontal = new TypeSettingsVM();
            // Horizontal plates use the horizontal-prefixed type, width and depth parameters.
            createSettingsHorizontal.SelectedType = rpList.FirstOrDefault(x => x.Name == "GroupHorizontalCommonTyperuleBeamType");
            createSettingsHorizontal.Width = rpList.FirstOrDefault(x => x.Name == "GroupHorizontalCommonTyperuleWidth");
            createSettingsHorizontal.Depth = rpList.FirstOrDefault(x => x.Name == "GroupHorizontalCommonTyperuleDepth");
            // The horizontal settings reuse the vertical depth-by-core parameter; no
            // horizontal-prefixed one is looked up.
            createSettingsHorizontal.DepthByLayer = rpList.FirstOrDefault(x => x.Name == "CommonTypeInfoBaseruleDepthByCore");
            // Horizontal plates are tied to the plate for-all flag.
            createSettingsHorizontal.UseForAll = rpList.FirstOrDefault(x => x.Name == "UseForAllFramingElementsPlate");



            /*
             * Special object for CommonSetting vm and create previews , here is also an object with operations - actualized info !!
             */
            VerticalAndHorizontalTypesVM vahtm = new VerticalAndHorizontalTypesVM()
            {
                VerticalElementsSettings = createSettingsVertical,
                HorizontalElementsSettings = createSettingsHorizontal,
            };


            // The group carries the aggregate view model as its value object, alongside its own
            // parameter list.
            VerticalAndHorizontalElementsRules.ValueObject = vahtm;
            // The whole group becomes one entry of RuleParameters, which is the collection exposed
            // to the editor.
            RuleParameters.Add(VerticalAndHorizontalElementsRules);


        }

        /// <summary>
        /// Builds the localized label used for each configuration type entry.
        /// </summary>
        private string GetDescription(ConfigurationType confType)
        {
            var provider = new LocalizedEnum(typeof(ConfigurationType));
            return provider.GetMultilanguageString(confType);
        }
        /// <summary>
        /// Updates base settings from <see cref="RuleParameterExtended"/>
        /// </summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            // Both updates read the same list; the horizontal one only picks parameters with its
            // own prefix.
            var rpList = VerticalAndHorizontalElementsRules.GroupParameters;
            // Vertical values are written back by the base class first.
            UpdateFromRuleParameters(rpList, doc);
            try
            {
                // A failure in the horizontal update is swallowed, so the vertical update, the
                // flags and the configuration type are still written.
                horizontalTypeVM.UpdateFromRuleParameters(rpList, doc, false, "GroupHorizontalCommonType");
            }
            catch
            {

            }
            // The existing flag values are passed as the second argument to UpdateBoolean.
            _base.UseForAllFramingElementsPlate = rpList.UpdateBoolean
                ("UseForAllFramingElementsPlate", _base.UseForAllFramingElementsPlate);
            _base.UseForAllFramingElementsStud = rpList.UpdateBoolean
            ("UseForAllFramingElementsStud", _base.UseForAllFramingElementsStud);
            // If the configuration type parameter is missing or its value does not parse,
            // ConfigType keeps its previous value.
            try
            {
                _base.ConfigType = (ConfigurationType)Enum.Parse(typeof(ConfigurationType),
               VerticalAndHorizontalElementsRules.GroupParameters.FindParameter("ruleConfigurationType").GetValueString());
            }
            catch
            {
            }
        }
        /// <summary>
        /// Simple property changed implementation for rule parameters to handle changes in revit type.
        /// </summary>
        public void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            // Only changes raised by RuleParameterExtended instances are handled; other senders
            // are ignored.
            RuleParameterExtended rp = sender as RuleParameterExtended;
            if (rp!=null)
            {
                // The base class reacts first, with the whole group list so it can adjust related
                // parameters.
                base.PropertyChanged(rp, _doc,
                    VerticalAndHorizontalElementsRules.GroupParameters);
                // The outside listener is called after the base handling, so it sees the updated
                // state.
                if (PropertyChangedHandler!=null)
                {
                    PropertyChangedHandler(sender, e);
                }
                // Only a change of the horizontal type parameter is passed to the horizontal view
                // model, together with its prefix; errors there are swallowed.
                try
                {
                    if (rp.Name == "GroupHorizontalCommonTyperuleBeamType")
                    {
                        horizontalTypeVM.PropertyChanged(rp, _doc,
                                                 VerticalAndHorizontalElementsRules.GroupParameters,
                                                 "GroupHorizontalCommonType");



                    }
                }
                catch
                {

                }

            }

        }
        /// <summary>
        /// Sets the same dimensions (width, depth), material, type for all cores after the core was manipulated.
        /// </summary>
        public void SetForAll(bool isHorizontal, ObservableCollectionEx<RuleParameterExtended> ruleParameters, string group, bool setValue, bool onlyDepthByCore = false)
        {
            /*
             * First all possible depth by core - per group name
             */
            /*
             * Depth by core and type, material
             */
            try
            {
                // Because this flag is always true, depth-by-core is copied into a target only
                // while the target's own value is false.
                bool onlyDepthBCore = true;
                // Depth-by-core always comes from the vertical group, even when isHorizontal is
                // true.
                var depthByCoreFirst = this.VerticalAndHorizontalElementsRules.GroupParameters.FindParameter(_base.GroupName + "ruleDepthByCore");
                // The full path copies depth-by-core, material, type, width and depth; with
                // onlyDepthByCore set, the else branch copies depth-by-core alone.
                if (!onlyDepthByCore)
                {
                    // Type, width and depth come from the horizontal-prefixed parameters when
                    // isHorizontal is true; material and depth-by-core always come from the
                    // vertical prefix.
                    var groupNamePlateHere = _base.GroupName;
                    if (isHorizontal)
                    {
                        groupNamePlateHere = "GroupHorizontalCommonType";
                    }
                    // Starts false, so if reading the flag fails, the targets are left editable.
                    var forAllBoolValue = false;
                    try
                    {
                        if (isHorizontal)
                        {
                            // The matching for-all flag decides whether target parameters become
                            // read-only.
                            forAllBoolValue = this.VerticalAndHorizontalElementsRules.GroupParameters.UpdateBoolean("UseForAllFramingElementsPlate", forAllBoolValue);
                        }
                        else
                        {
                            forAllBoolValue = this.VerticalAndHorizontalElementsRules.GroupParameters.UpdateBoolean("UseForAllFramingElementsStud", forAllBoolValue);
                        }

                    }
                    catch
                    {

                    }

                    /*
                     * Depth by core
                     */
                    try
                    {

                        // The target list uses its own prefix in group, for example "X" gives
                        // "XruleDepthByCore".
                        var rpDepth = ruleParameters.FindParameter(group + "ruleDepthByCore");
                        if (rpDepth != null)
                        {
                            if (setValue && depthByCoreFirst != null)
                            {
                                if (onlyDepthBCore)
                                {
                                    if (!rpDepth.GetValueBoolean())
                                    {
                                        rpDepth.ValueString = depthByCoreFirst.ValueString;
                                    }
                                }
                                else
                                {
                                    rpDepth.ValueString = depthByCoreFirst.ValueString;

                                }
                            }
                            // Read-only state is set even when setValue is false, so this method
                            // can also just lock or unlock targets.
                            rpDepth.ReadOnly = forAllBoolValue;
                        }
                        if (setValue)
                        {
                            // Custom join overrides in the target list get the same depth-by-core
                            // value.
                            SetTypeForCustomConnection(ruleParameters, "ruleDepthByCore", depthByCoreFirst);
                        }
                        SetReadOnlyForCustomConnection(ruleParameters, forAllBoolValue);
                    }
                    catch
                    {

                    }

                    /*
                     * Material setup
                     */
                    try
                    {
                        // Material is copied from the vertical group into the target's
                        // "ruleMaterial" parameter.
                        if (setValue)
                        {
                            var rp = VerticalAndHorizontalElementsRules.GroupParameters.FindParameter(_base.GroupName + "ruleMaterial");
                            if (rp != null)
                            {
                                ruleParameters.SetValueStringForParameter(group + "ruleMaterial", rp.ValueString);
                            }
                        }
                        // When LOCK_MATERIAL is true, the material's read-only state is left as it
                        // is.
                        if (GLOBAL_SETTINGS.LOCK_MATERIAL == false)
                        {
                            ruleParameters.SetReadOnlyForParameter(group + "ruleMaterial", forAllBoolValue);
                        }
                    }
                    catch
                    {
                    }

                    /*
                   * GroupName and type
                   */
                    try
                    {


                        /*
                         * Set value on first
                         */
                        try
                        {
                            // The type string is copied into the target, and every combo box in
                            // the target list then reselects the item matching its own current
                            // value.
                            if (setValue)
                            {
                                var rp = VerticalAndHorizontalElementsRules.GroupParameters.FindParameter(groupNamePlateHere + "ruleBeamType");
                                if (rp != null)
                                {
                                    ruleParameters.SetValueStringForParameter(group + "ruleBeamType", rp.ValueString);

                                    ruleParameters.ForEachExt(x =>
                                    {
                                        if (x.ComboBoxRevitVMDataContext != null)
                                        {
                                            x.ComboBoxRevitVMDataContext.SetSelectedItem(x.ValueString);
                                        }
                                    });
                                }


                                // Custom join overrides in the target list take the same type.
                                SetTypeForCustomConnection(ruleParameters, "ruleBeamType", rp);
                            }
                            /*
                             * SEt readonly in all cases !!!
                             */
                            ruleParameters.SetReadOnlyForParameter(group + "ruleBeamType", forAllBoolValue);
                            SetReadOnlyForCustomConnection(ruleParameters, forAllBoolValue);
                        }
                        catch
                        {
                        }

                        /*
                         * Copy the type to all parameters starting with the type name
                         */
                        try
                        {
                            // Beyond the exact name, every target parameter whose name starts with
                            // group plus "ruleBeamType" also gets the type string.
                            if (setValue)
                            {
                                var rp = VerticalAndHorizontalElementsRules.GroupParameters.FindParameter(groupNamePlateHere + "ruleBeamType");
                                if (rp != null)
                                {
                                    foreach (var startPar in ruleParameters.FindParameterStartingWith(group + "ruleBeamType"))
                                    {
                                        startPar.ValueString = rp.ValueString;
                                    }
                                }
                            }

                        }
                        catch
                        {
                        }




                    }
                    catch
                    {

                    }

                    /*
                   * Width
                   */
                    try
                    {
                        // Width and depth are copied as numbers, not strings, so they go through
                        // unit conversion.
                        var width = ruleParameters.FindParameter(group + "ruleWidth");
                        if (width != null)
                        {
                            if (setValue)
                            {
                                // First throws if the source width is missing, and the catch then
                                // skips the depth step as well.
                                var rpWidth = VerticalAndHorizontalElementsRules.GroupParameters.First
                                 (x => x.Name == groupNamePlateHere + "ruleWidth");
                                if (rpWidth != null)
                                {
                                    // Length is the fallback unit; the target's own unit type is
                                    // used when MyUnit accepts it.
                                    var rpUnitType = SpecTypeId.Length;
                                    try
                                    {
                                        if (MyUnit.IsValidUnitType(width.UnitType))
                                        {
                                            rpUnitType = width.UnitType;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                    // The source's ValueDouble is written through the target's
                                    // unit type with the stored document.
                                    width.SetValueDouble(_doc, rpUnitType, rpWidth.ValueDouble);
                                }
                            }
                            // Read-only follows the for-all flag, as for depth.
                            width.ReadOnly = forAllBoolValue;

                        }
                        // Depth
                        var depth = ruleParameters.FindParameter(group + "ruleDepth");
                        if (depth != null)
                        {
                            if (setValue)
                            {
                                var rpDpeth = VerticalAndHorizontalElementsRules.GroupParameters.First
                                 (x => x.Name == groupNamePlateHere + "ruleDepth");
                                if (rpDpeth != null)
                                {
                                    var rpUnitType = SpecTypeId.Length;
                                    try
                                    {
                                        if (MyUnit.IsValidUnitType(depth.UnitType))
                                        {
                                            rpUnitType = depth.UnitType;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                    // Same unit handling as for width, using the target depth's
                                    // unit type.
                                    depth.SetValueDouble(_doc, rpUnitType, rpDpeth.ValueDouble);
                                }

                            }
                            depth.ReadOnly = forAllBoolValue;
                            // This global setting keeps depth read-only even when the for-all flag
                            // is off.
                            if (GLOBAL_SETTINGS.DEPTH_OF_BEAM_IS_ALWAYS_READONLY)
                            {
                                depth.ReadOnly = true;
                            }
                        }

                    }
                    catch
                    {
                    }
                }
                else
                {
                    // Depth-by-core-only path: no read-only changes and no type, material or size
                    // copies.
                    try
                    {
                        // Nothing happens here when the vertical depth-by-core parameter is
                        // missing.
                        if (depthByCoreFirst != null)
                        {
                            var rpDepth = ruleParameters.FindParameter(group + "ruleDepthByCore");
                            if (rpDepth != null)
                            {
                                if (setValue)
                                {
                                    if (onlyDepthBCore)
                                    {
                                        if (!rpDepth.GetValueBoolean())
                                        {
                                            rpDepth.ValueString = depthByCoreFirst.ValueString;
                                        }
                                    }
                                    else
                                    {
                                        rpDepth.ValueString = depthByCoreFirst.ValueString;

                                    }

                                }

                            }
                            // Custom join overrides are updated whenever setValue is true, even if
                            // the target has no depth-by-core parameter.
                            if (setValue)
                            {
                                if (onlyDepthBCore)
                                {
                                    SetTypeForCustomConnection(ruleParameters, "ruleDepthByCore", depthByCoreFirst);
                                }
                            }
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch
            {

            }




        }
        /// <summary>
        /// Displayname for settings tree
        /// </summary>
        public string GroupName
        {
            // Localized label with "Configuration Settings" as fallback; this is separate from the
            // settings' group name used as a parameter prefix.
            get { return Localization.GetString("globalCaptionConfigurationSettings", "Configuration Settings"); }
            // Assignments are ignored; the label always comes from localization.
            set { }
        }
        /// <summary>
        /// Displayname for settings tree
        /// </summary>
        public string DisplayName { get; set; }
        /// <summary>
        /// Defaults to true and is left out of XML serialization.
        /// </summary>
        private bool _isVisible = true;
        [XmlIgnore]
        public bool IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; }
        }
        /// <summary>
        /// Copies revit type from common setting - for stud  - "ruleTypeStud" + plate - "ruleBeamType" - also widths and depth
        /// </summary>
        internal void CopyValuesSetChanged(bool isHorizontal, ObservableCollectionEx<RuleParameterExtended> vmParametersToCopyTo, string group, string name)
        {
            // Copies one named value from the common group into another prefixed list; any
            // exception leaves the target unchanged.
            try
            {
                /*
                 * Copy revit type first
                 */
                var groupName = _base.GroupName;
                // Only type names switch to the horizontal source; with isHorizontal true and name
                // "ruleWidth", the source is still the vertical group name plus "ruleWidth".
                if (isHorizontal && name.Contains("ruleBeamType"))
                {
                    groupName = "GroupHorizontalCommonType";
                }
                // Source name is the chosen prefix plus name, for example the vertical group name
                // followed by "ruleBeamType".
                var rpType = VerticalAndHorizontalElementsRules.GroupParameters.FindParameter(groupName + name);

                if (rpType != null)
                {
                    // The target name is group plus name; if the target lacks it, only the custom
                    // join overrides are updated.
                    var rpStudType = vmParametersToCopyTo.FindParameter(group + name);
                    if (rpStudType != null)
                    {
                        rpStudType.ValueString = rpType.ValueString;
                    }
                    // Only names containing "ruleBeamType" or "ruleDepthByCore" affect custom
                    // joins; other names change nothing there.
                    SetTypeForCustomConnection(vmParametersToCopyTo, name, rpType);
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Sets type for overriden depthByCore and type - check axis in param name
        /// </summary>
        private static void SetTypeForCustomConnection(ObservableCollectionEx<RuleParameterExtended> ruleParameters, string name, RuleParameterExtended rpSource)
        {
            // Updates every parameter whose name starts with "customJoinRuleParameter" and whose
            // value object is a CustomConnectionBase; others are skipped.
            try
            {
                if (name.Contains("ruleBeamType") || name.Contains("ruleDepthByCore"))
                {
                    foreach (var item in ruleParameters.FindParameterStartingWith("customJoinRuleParameter"))
                    {
                        var conn = item?.ValueObject as CustomConnectionBase;
                        if (conn != null)
                        {
                            // A name containing both markers would apply both overrides to each
                            // connection.
                            if (name.Contains("ruleDepthByCore"))
                            {
                                // Depth-by-core is passed on as a boolean taken from the source
                                // parameter.
                                bool rsList = rpSource.GetValueBoolean();

                                TypesOverrideUtils.OverrideDepthByCore(conn, rsList);
                            }
                            if (name.Contains("ruleBeamType"))
                            {
                                // The type is passed on as the source's value string.
                                string rsList = rpSource.ValueString;
                                TypesOverrideUtils.OverrideType(conn, rsList);
                            }
                        }
                    }
                }
            }
            catch
            {

            }

        }
        /// <summary>
        /// Sets read only for depthByCore and overrided type - because forAll, check axis by property namme
        /// </summary>
        private static void SetReadOnlyForCustomConnection(ObservableCollectionEx<RuleParameterExtended> ruleParameters, bool readOnly)
        {
            // Applies the same read-only state to the overrides of every custom join parameter in
            // the list; an exception stops the loop.
            try
            {
                foreach (var item in ruleParameters.FindParameterStartingWith("customJoinRuleParameter"))
                {
                    var conn = item?.ValueObject as CustomConnectionBase;
                    TypesOverrideUtils.SetReadOnlyForOverriden(conn, readOnly);
                }
            }
            catch
            {

            }

        }
        /// <summary>
        /// Declared for INotifyPropertyChanged; rule parameter changes in this class are forwarded
        /// through PropertyChangedHandler, not through this event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        [XmlIgnore]
        public string TAG { get => "CommonSettings"; set { } }
        [XmlIgnore]
        public StudType StudsType { get => _studsType; set => _studsType = value; }
        /// <summary>
        /// Starts as StudType.INVALID until something assigns a stud type.
        /// </summary>
        private StudType _studsType = StudType.INVALID;
    }
}
