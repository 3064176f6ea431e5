/*
 * Holds the editable settings of a virtual grid placement, such as distances, counts, elevations,
 * offsets, origin and axis vectors, and runs a modal parameter dialog that edits them.
 * PromptUserToUpdateParameters builds a RuleParameterSet from the current fields with
 * CreateRuleParameterSet and places a temporary planning-origin family instance as a marker. It
 * then keeps showing FormExtendedRuleParameters until the user confirms or closes it; the Back and
 * SwichWall exit codes re-enter that loop after a model pick. Values flow from the dialog into the
 * fields through UpdateFromRuleParameters, and from the recomputed grid back into the fields
 * through UpdateFromVirtualGrid. The Apply button pushes changes through
 * vgManager.UpdateVirtualGridProxy inside a GlobalTransaction, using the static document and the
 * manager that PromptUserToUpdateParameters stores before the dialog opens. Defaults come from
 * separate space or wall storage at construction and are written back by SaveVirtualGridDefaults.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Ac.Mui;
using GarveDex.Global;
using GarveDex.Revit.UnitUtilities;
using GarveDex.Revit.Extentions.Common.Forms;
using GarveDex.Revit.Extentions.Common.Serializations.RuleParameters;
using GarveDex.Utilities.Extensions;
using GarveDex.ElementUtils;
using GarveDex.Geometry;

namespace GarveDex.Revit.Extentions.InsertElements.VirtualGrid
{
    /// <summary>
    /// Public fields and read/write properties form the XML-serialized state; members marked
    /// XmlIgnore, such as Defaults and the Revit XYZ wrappers, are left out, and the geometry
    /// travels through the origin, xVec and yVec fields of the serializable XYZ type instead.
    /// </summary>
    public class VirtualGridInfo
    {
        /// <summary>
        /// Starts as a fresh instance so Defaults and SaveVirtualGridDefaults have an object even
        /// when the parameterless constructor is used; InitalizeDefaults replaces it with the
        /// stored space or wall defaults, which may be null.
        /// </summary>
        private VirtualGridInfoDefaults _defaults = new VirtualGridInfoDefaults();

        /// <summary>
        /// Left out of the XML because defaults are persisted separately through
        /// SetVirtualGridDefaultsSpace or SetVirtualGridDefaultsWall.
        /// </summary>
        [XmlIgnore]
        public VirtualGridInfoDefaults Defaults
        {
            get { return _defaults; }
            set { _defaults = value; }
        }

        /// <summary>
        /// Starts as Return, but CreateRuleParameterSet overwrites it from vgManager.GridFs on
        /// every build; Supply adds the throw, air speed and calculation elevation rows, while
        /// Return makes Calculation_Elevation follow Diffuser_Elevation.
        /// </summary>
        private VirtualGridType gridType = VirtualGridType.Return;

        public VirtualGridType GridType
        {
            get { return gridType; }
            set { gridType = value; }
        }

        /// <summary>
        /// Assigned in CreateRuleParameterSet only when the grid family symbol yields a non-blank
        /// throw parameter value; otherwise the previous value stays, including a deserialized one.
        /// </summary>
        public string ThrowParameterName;
        /// <summary>
        /// Assigned only for Supply grids, and only when the family symbol gives a non-blank
        /// calculated-throw parameter value.
        /// </summary>
        public string CalculatedThrowParameterName;

        /// <summary
        /// >
        /// Contains static document. We need this, when we need update ruleParameterSet.
        /// </summary>
        /// 
        [XmlIgnore] private static Document _docStatic;

        /// <summary>
        /// Captured by PromptUserToUpdateParameters because buttonApply_Click receives only the
        /// sender and needs the manager to push and re-read the grid; it stays null until that
        /// method runs.
        /// </summary>
        [XmlIgnore] private IVirtualGridManager vgManager = null;

        /// <summary>
        /// Target direction for the marker's hand orientation in RotatePlacementFs; read and
        /// written through the XVec property.
        /// </summary>
        public Extentions.Serialization.XYZ xVec;

        public Extentions.Serialization.XYZ yVec;

        /// <summary>
        /// Backing store for Origin; for space-based grids its Z is replaced by Diffuser_Elevation
        /// after each accepted edit, while X and Y are kept.
        /// </summary>
        public Extentions.Serialization.XYZ origin;

        /// <summary>
        /// Shown in the dialog under the family's calculated-throw caption, but
        /// UpdateFromRuleParameters does not read it back and UpdateFromVirtualGrid does not copy
        /// it.
        /// </summary>
        double _calculated_Throw;

        public double Calculated_Throw
        {
            get { return _calculated_Throw; }

            set { _calculated_Throw = value; }
        }

        /// <summary>
        /// When true, CreateRuleParameterSet makes the Distance_X and Distance_Y rows read-only;
        /// the Back exit of the dialog flips the matching row value in the parameter set.
        /// </summary>
        bool calculate_Array_Distance;

        public bool Calculate_Array_Distance
        {
            get { return calculate_Array_Distance; }
            set { calculate_Array_Distance = value; }
        }

        /// <summary>
        /// Not offered in the dialog; changed here only by copying from the virtual grid in
        /// UpdateFromVirtualGrid.
        /// </summary>
        bool use_Predefined_Number = true;

        double _throw;

        bool orCU = false;

        double min_Distance_From_Wall;

        double default_X;

        double default_Y;

        /// <summary>
        /// Shown in read-only rows; refreshed from the virtual grid after each proxy update rather
        /// than from the dialog.
        /// </summary>
        int x_Number_True = 0;

        int y_Number_True = 0;

        /// <summary>
        /// X_Start, X_End, Y_Start and Y_End are displayed in the result rows but are set by
        /// neither UpdateFromRuleParameters nor UpdateFromVirtualGrid.
        /// </summary>
        double x_Start;

        /// <summary>
        /// Dx_True and Sy_True are shown as result rows with the same trailing flags as the start
        /// and end values, and none of this class's methods assign them.
        /// </summary>
        public double Dx_True { get; set; }

        public double Sy_True { get; set; }

        double x_End;

        double y_Start;

        double y_End;

        /// <summary>
        /// CreateRuleParameterSet resets it to this same literal whenever the grid is Return; it is
        /// shown and read back only for Supply grids, using HVAC velocity units.
        /// </summary>
        public double Air_Speed_in_Space = 0.6561679790033333;

        /// <summary>
        /// Selects wall or space defaults and their storage, makes the wall picker row read-only,
        /// switches the elevation captions to face-offset wording, and stops Origin's Z from being
        /// replaced by Diffuser_Elevation.
        /// </summary>
        public bool WallBased { get; set; }

        /// <summary>
        /// Not in the dialog; updated only from the virtual grid after a proxy update.
        /// </summary>
        double spacing = 13.123359580039999;

        /// <summary>
        /// The value saved as the stored default by SaveVirtualGridDefaults, kept apart from the
        /// current placement elevation so editing one grid's elevation does not change the default.
        /// </summary>
        double defaultDiffuser_Elevation = 5.905511811018;

        /// <summary>
        /// The current placement elevation or face offset; for space-based grids it becomes
        /// Origin's Z once the dialog is accepted or applied.
        /// </summary>
        double diffuser_Elevation = 5.905511811018;

        double _offset;

        /// <summary>
        /// Reverse_X and Reverse_Y come from the Mirror X and Mirror Y boolean rows.
        /// </summary>
        bool reverse_X = false; 

        bool reverse_Y = false;

        bool middle_X = false;

        bool middle_Y = false;

        /// <summary>
        /// For Return grids this is overwritten with Diffuser_Elevation on every update, so only
        /// Supply grids keep an independent value.
        /// </summary>
        double calculation_Elevation = 5.905511811018;

        /// <summary>
        /// Loaded from and saved to the defaults, and edited in the Distances_Round_To row.
        /// </summary>
        double distances_Round_To = 0.1640419947505;

        double width = 39.37007874012;
        double length = 39.37007874012;

        int number_X = 2;

        int number_Y = 2;

        /// <summary>
        /// -1 marks that no wall has been set; the wall constructor and the SwichWall branch assign
        /// the wall id through IntOrLong.
        /// </summary>
        long _wallId = -1;

        double distance_X = 13.123359580039999;
        double distance_Y = 13.123359580039999;

        /// <summary>
        /// Starts from the global maximum, then InitalizeDefaults, the dialog and
        /// UpdateFromVirtualGrid overwrite it.
        /// </summary>
        int _maximumCountX = GlobalParametersVG.VirtualGridMaxXYCount;
        int _maximumCountY = GlobalParametersVG.VirtualGridMaxXYCount;

        ElementUtils.WallUtils.WallEndType wallEnd = ElementUtils.WallUtils.WallEndType.Undefined;

        /// <summary>
        /// Initial value -1; only exposed through ReferencePlaneId here.
        /// </summary>
        int referencePlaneId = -1;

        /// <summary>
        /// Parameterless constructor for XmlSerializer and other callers; it keeps the field
        /// initializers and loads no document defaults.
        /// </summary>
        public VirtualGridInfo()
        { 
        }

        /// <summary>
        /// With a null wall nothing is assigned: WallBased stays false whatever the argument,
        /// WallId stays -1 and no defaults are read. WallBased is set before InitalizeDefaults
        /// because it chooses which defaults to load.
        /// </summary>
        public VirtualGridInfo(Wall wall, bool WallBased = false)
        {
            if (wall != null)
            {
                this.WallBased = WallBased;
                WallId = wall.Id.IntOrLong();
                InitalizeDefaults(wall.Document);
            }
        }

        /// <summary>
        /// Copies stored distances, rounding, wall clearance, maximum counts and elevation into the
        /// fields. Both the current and default elevations take the stored value, so a new grid
        /// starts at the default elevation. If the lookup returns null, _defaults becomes null, the
        /// fields keep their initializers and SaveVirtualGridDefaults later does nothing.
        /// </summary>
        private void InitalizeDefaults(Document doc)
        {
            if (doc != null)
            {
                if (!WallBased)
                {
                    _defaults = VirtualGridInfoDefaults.GetVirtualGridDefaultsSpace(doc);
                }
                else
                {
                    _defaults = VirtualGridInfoDefaults.GetVirtualGridDefaultsWall(doc);
                }

                if (_defaults != null)
                {
                    this.Distance_X = _defaults.Distance_X;
                    this.Distance_Y = _defaults.Distance_Y;

                    this.distances_Round_To = _defaults.Distances_Round_To;
                    this.min_Distance_From_Wall = _defaults.Min_Distance_From_Wall;
                    this.diffuser_Elevation = _defaults.Diffuser_Elevation;
                    this.DefaultDiffuser_Elevation = _defaults.Diffuser_Elevation;

                    this.MaximumCountY = _defaults.MaximumCountY;
                    this.MaximumCountX = _defaults.MaximumCountX;
                }
            }
        }

        /// <summary>
        /// Turns the marker instance about a vertical axis through Origin until its hand
        /// orientation lines up with XVec. For example, a hand orientation along X and an XVec
        /// along Y give an angle of a quarter turn, and the instance is rotated by that amount.
        /// </summary>
        private void RotatePlacementFs(Document doc, FamilyInstance originFi)
        {
            if (originFi != null)
            {
                // AngleOnPlaneTo measures the angle from the hand orientation to XVec in the plane
                // normal to Z, so it has a direction and does not depend on the two vectors'
                // lengths.
                double angle2 = originFi.HandOrientation.AngleOnPlaneTo(XVec, XYZ.BasisZ);
                
                
                // The rotation is skipped only for an angle of exactly zero; any tiny nonzero
                // angle still rotates.
                if (angle2 != 0d)
                {
                    var axis = LineUtils.NewLine(Origin, XYZ.BasisZ);
                    TransformationUtils.RotateElement(doc, originFi.Id, axis, angle2, true);
                }
            }
        }

        /// <summary>
        /// Returns true only when the dialog closes with OK without Apply having been used, after
        /// its values are copied into this object and onto vgManager.VGrid.GridInfo. It returns
        /// false with cancel false on OK after Apply, because Apply already pushed the values, and
        /// false with cancel true for any other close. The marker instance is deleted on every exit
        /// path.
        /// </summary>
        public bool PromptUserToUpdateParameters(Document doc, IVirtualGridManager vgManager, out bool cancel, string formCaption = "")
        {
            cancel = false;

            // Stored so buttonApply_Click can reach the manager, because the event only passes the
            // sender.
            this.vgManager = vgManager;

            // Built before the marker is placed so the first form shows the current field values
            // and the grid's spatial element.
            RuleParameterSet ruleSetParameters = CreateRuleParameterSet(doc, vgManager.VGrid._spatialElement, vgManager);

            if (string.IsNullOrWhiteSpace(formCaption))
            {
                formCaption = Localization.GetString("globalCaptionManageVirtualGrid");
            }

            // Caption has the form "<title> - <category>, <family>:<type>", taken from the
            // sub-component instance.
            var caption = formCaption + " - " + vgManager.VgSubComponent.Category.Name + ", "
                                                     + vgManager.VgSubComponent.Symbol.Family.Name + ":"
                                                     + vgManager.VgSubComponent.Symbol.Name;
            // Must be set before any form is shown, because buttonApply_Click reads the document
            // from this static field.
            _docStatic = doc;
            
            FamilyInstance originFinamilyInstance = null;

            // Looks the marker family up by either of two type names; if neither exists, no marker
            // is placed and the dialog loop still runs.
            FamilySymbol originFamilySymbol = SpecialGrid.GetSpecialGridFamilySymbol(doc, new List<string>()
                                              {"M_Planning_Origin", "I_Planning_Origin"}) as FamilySymbol;
                
            if (originFamilySymbol != null)
            {
                // Placement is gated on a level found from the grid origin, although the
                // space-based branch places at the space's own level.
                Level l = vgManager.VGrid.GetLevelFromSpace(vgManager.VGrid.origin);

                if (l != null)
                {
                    // Any placement failure is swallowed, leaving originFinamilyInstance null so
                    // the later deletes are skipped; the commit still runs so the next transaction
                    // is open.
                    GlobalTransaction.StartTransaction();
                    try
                    {
                        if (WallBased)
                        {
                            // Wall-based grids place the marker at Origin unchanged and set its
                            // Wall parameter to 1.
                            originFinamilyInstance = PlacePlanningOrigin(doc, Origin,
                                originFamilySymbol, true, l);
                        }
                        else
                        {
                            Level levelSpace = LevelUtils.GetLevel(vgManager.Space);

                            if (levelSpace != null)
                            {
                                // Space-based grids keep Origin's X and Y but take Z from the
                                // space's level elevation, and set the Wall parameter to 0.
                                originFinamilyInstance = PlacePlanningOrigin(doc, new XYZ(Origin.X, Origin.Y, levelSpace.Elevation),
                                    originFamilySymbol, false, levelSpace);
                            }
                        }
                    }
                    catch
                    {
                    }

                    // Committing before the modal dialog opens, and then regenerating, makes the
                    // marker visible while the form is up; a fresh transaction is left open for
                    // later edits.
                    GlobalTransaction.CommitAndStartTransaction();

                    DocumentRefreshUtils.RegenerateWithRefreshActiveView(doc);
                }
            }

            // Passed to the form so each entered value can be checked against the manager's rules.
            Func<string, double, bool> checkFunction = vgManager.CheckRule;

            // Each pass builds a new form from the current ruleSetParameters; the loop ends
            // through a return on OK or a break on any close other than Back or SwichWall.
            while (true)
            {
                using (var forma = new FormExtendedRuleParameters(ruleSetParameters,
                                                             caption,
                                                             false,
                                                             doc, checkFunction, GridType, vgManager))
                {

                // The Apply handler is attached to each new form, because the previous form is
                // disposed at the end of its using block.
                forma.buttonApply.Click += new EventHandler(buttonApply_Click);

                // Widens the form by 200 pixels beyond the form's own width.
                forma.Width += 200;

                if (forma.ShowDialog() == DialogResult.OK)
                {
                    // The marker is removed before the values are applied, so it never outlives an
                    // accepted dialog.
                    if (originFinamilyInstance != null)
                    {
                        DocumentUtils.DeleteElement(originFinamilyInstance);
                    }

                    // applyPerformed is set by buttonApply_Click; when it is true, the changes
                    // were already pushed to the grid and are not copied again.
                    if (!forma.applyPerformed)
                    {
                        // Pulls pending grid edits into ParameterSet before reading it; without
                        // this, the last edited cell could be missed.
                        forma.RefreshParameterSet();

                        RuleParameterSet rezultParameters = forma.ParameterSet;

                        UpdateFromRuleParameters(doc, rezultParameters);

                        if (!WallBased)
                        {
                            // Only Z changes: for example, an origin of (10, 5, 0) with a
                            // Diffuser_Elevation of 8 becomes (10, 5, 8).
                            Origin = new XYZ(Origin.X, Origin.Y, Diffuser_Elevation);
                        }

                        vgManager.VGrid.GridInfo = this;

                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // Back closes the form to let the user pick in the model, then reopens it with
                    // the entered values kept.
                    if (forma.ExitCode == FormExitCodes.Back)
                    {
                        // Resets the form's exit state and result before the model interaction
                        // that follows.
                        forma.ExitCode = FormExitCodes.None;
                        forma.DialogResult = DialogResult.OK;
                        
                        #region main_function
                        // The picked object is not used here; the call only runs a single model
                        // pick before the form reopens.
                        SelectionUtils.PickOne(new UIDocument(doc));
                        #endregion


                        // Captures the user's edits so the next form starts from them rather than
                        // from the original set.
                        forma.RefreshParameterSet();
                        ruleSetParameters = forma.ParameterSet;

                        try
                        {
                            // Flips the Calculate_Array_Distance row text, for example "True" to
                            // "False"; a value that does not parse as a boolean is left as it is,
                            // and the Calculate_Array_Distance field itself is not changed here.
                            var par = ruleSetParameters.GetRuleParameter("Calculate_Array_Distance");

                            if (par != null)
                            {
                                bool pValue = false;

                                if (Boolean.TryParse(par.ValueString, out pValue))
                                {
                                    pValue = !pValue;
                                    par.ValueString = pValue.ToString();
                                }
                            }
                        }
                        catch
                        {
                        }

                        continue;
                    }
                    else if (forma.ExitCode == FormExitCodes.SwichWall)
                    {
                        // SwichWall lets the user choose a new base wall and rebuilds the grid
                        // against it before reopening the form.
                        forma.ExitCode = FormExitCodes.None;
                        forma.DialogResult = DialogResult.OK;
                        #region main_function
                        // Selection is limited to the walls category; a failed or cancelled pick
                        // yields null through the as-cast.
                        Wall wall = SelectionUtils.PromptUserToSelectInModel(new UIDocument(doc), ObjectType.Element,
                          new ElementUtils.SelectionFilter.ElementCategoryFilter(new BuiltInCategory[] { BuiltInCategory.OST_Walls }, false, null), Localization.GetString("messageSelectWall"), true) as Wall;

                        // Falls back to picking a wall by point at the Z of the space's location
                        // point; errors leave wall null.
                        if (wall == null)
                        {
                            try
                            {
                                wall = VGSelectionUtilities.PickWallByPoint(new UIDocument(doc),
                                        LocationUtils.GetLocationPointPoint(vgManager.Space).Z);
                            }
                            catch
                            {
                            }
                        }


                        // Saves the dialog values into the fields first, so the recomputed grid
                        // keeps the user's entries even if no wall was picked.
                        forma.RefreshParameterSet();
                        UpdateFromRuleParameters(doc, forma.ParameterSet);

                        // Without a wall nothing is recomputed, but the rule set is still rebuilt
                        // from the updated fields below.
                        if (wall != null)
                        {
                            GlobalTransaction.StartTransaction();
                            try
                            {
                                // The old marker is removed because the origin is recomputed for
                                // the new wall.
                                if (originFinamilyInstance != null)
                                {
                                    try
                                    {
                                        DocumentUtils.DeleteElement(originFinamilyInstance);
                                    }
                                    catch
                                    {
                                    }
                                }

                                vgManager.VGrid.Wall = wall;
                                WallId = wall.Id.IntOrLong();

                                // Recomputes the grid's bounding rectangle against the new wall
                                // using these settings.
                                vgManager.VGrid.CalculateBoundingRectangle(doc, this);

                                if (!WallBased)
                                {
                                    Origin = new XYZ(Origin.X, Origin.Y, Diffuser_Elevation);
                                }

                                // Push these settings to the grid, check the binding, then copy
                                // the grid's resulting values back into this object, in that
                                // order, so the next form shows what the grid computed.
                                vgManager.UpdateVirtualGridProxy(this, vgManager.VGridID, vgManager.Binding, true);

                                vgManager.CheckBinding(vgManager.Binding);

                                UpdateFromVirtualGrid(vgManager.VGrid);

                                // The marker is placed again at the new Origin with its Wall
                                // parameter set to 0.
                                if (originFamilySymbol != null)
                                {
                                    Level l = vgManager.VGrid.GetLevelFromSpace(vgManager.VGrid.origin);

                                    if (l != null)
                                    {
                                        GlobalTransaction.StartTransaction();
                                        try
                                        {
                                            originFinamilyInstance = PlacePlanningOrigin(doc, Origin,
                                                originFamilySymbol, false, l);
                                        }
                                        catch
                                        {
                                        }

                                        GlobalTransaction.CommitAndStartTransaction();
                                    }
                                }
                            }
                            catch
                            {
                            }

                            GlobalTransaction.CommitAndStartTransaction();
                            // Refreshes the view through the static document, the same one held in
                            // doc.
                            new UIDocument(_docStatic).RefreshActiveView();
                        }
                        #endregion

                        // Rebuilt from the fields so the reopened form reflects the new wall and
                        // the recomputed values.
                        ruleSetParameters = CreateRuleParameterSet(doc, vgManager.VGrid._spatialElement, vgManager);

                        continue;
                    }
                    else
                    {
                        // Any other non-OK close counts as a cancel.
                        break;
                    }
                }
                }
            }

            cancel = true;

            // Removes the marker when the dialog is cancelled; a failed delete is ignored.
            if (originFinamilyInstance != null)
            {
                try
                {
                    DocumentUtils.DeleteElement(originFinamilyInstance);
                }
                catch
                {
                }
            }

            return false;  
        }

        /// <summary>
        /// Creates a non-structural instance of fs at point on level l, sets its "Wall" parameter
        /// to 1 or 0 from wallBasedPar, and aligns it with XVec. The caller must have a transaction
        /// open. It returns null if creation throws, and a failure in the parameter step does not
        /// stop the rotation.
        /// </summary>
        public FamilyInstance PlacePlanningOrigin(Document doc, XYZ point, FamilySymbol fs, bool wallBasedPar, Level l)
        {
            FamilyInstance result = null;

            try
            {
                result = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(doc, point, fs, l, StructuralType.NonStructural);

                try
                {
                    // The Wall parameter is optional: when the family lacks it, the instance is
                    // kept without that setting.
                    Parameter parameter = ParameterUtilsAc.GetParameter(result, "Wall");

                    if (parameter != null)
                    {
                        if (wallBasedPar)
                        {
                            parameter.Set(1);
                        }
                        else
                        {
                            parameter.Set(0);
                        }
                    }
                }
                catch
                {
                }

                RotatePlacementFs(doc, result);
            }
            catch
            {
            }
            
            return result;
        }

        /// <summary>
        /// Builds the dialog rows in a fixed order under separator rows. Row Name values are the
        /// keys that UpdateFromRuleParameters and the Back branch read back, so renaming one breaks
        /// the round trip. As side effects it sets gridType, may reset Air_Speed_in_Space, and may
        /// set ThrowParameterName and CalculatedThrowParameterName.
        /// </summary>
        public RuleParameterSet CreateRuleParameterSet(Document doc, SpatialElement spatialElement, IVirtualGridManager vgManager)
        {
            // Re-derived from the grid family on each build, so the rows always follow the current
            // family rather than the serialized type.
            gridType = VirtualGridTypeUtilities.GetGridType(vgManager.GridFs);

            if (gridType == VirtualGridType.Return)
            {
                Air_Speed_in_Space = 0.6561679790033333;
            }

            // Prefixed to row captions so data rows appear indented under their separators.
            var indent = "   ";

            // Builds the display format from the document's length rounding; for example, a
            // rounding of 2 gives "{0:0.##}".
            var format = GetFormat(MyUnit.GetDisplayUnitRounding(SpecTypeId.Length, doc));

            RuleParameterSet ruleSetParameters = new RuleParameterSet();

            // Fixed column widths for the caption and value columns of the form's grid.
            ruleSetParameters.CaptionWidth = 410;

            ruleSetParameters.ValueWidth = 90;

            ruleSetParameters.RuleParameters = new List<RuleParameter>();

            // Separator rows follow one pattern: an empty read-only string value with the
            // Separtator flag set, and no key that is read back.
            RuleParameter ruleParameterSeparator = new RuleParameter();

            ruleParameterSeparator.Name = "separatorDiffuserDistributionArea";
            ruleParameterSeparator.Caption = Localization.GetString("globalCaptionDiffuserDistributionArea");
            ruleParameterSeparator.ValueString = "";
            ruleParameterSeparator.SetDataType(typeof(string));
            ruleParameterSeparator.ReadOnly = true;
            ruleParameterSeparator.Separtator = true;

            ruleSetParameters.RuleParameters.Add(ruleParameterSeparator);

            // Length is the extent along the X direction and Width along Y, both shown in document
            // length units.
            ruleSetParameters.AddRuleParameter(doc, "Length", indent + Localization.GetString("globalCaptionLengthXDirection"), SpecTypeId.Length, Length, format);
            ruleSetParameters.AddRuleParameter(doc, "Width", indent + Localization.GetString("globalCaptionWidthYDirection"), SpecTypeId.Length, Width, format);

            // Button row for picking the base wall; it is read-only for wall-based grids.
            RuleParameter ruleParameter = new RuleParameter();

            ruleParameter.Name = "boundingWallPicker";
            ruleParameter.Caption = indent + Localization.GetString("globalCaptionXBaseWall");
            ruleParameter.ValueString = Localization.GetString("messagePickAWall");
            ruleParameter.SetDataType(typeof(DataGridViewButtonCell));

            if (WallBased)
            {
                ruleParameter.ReadOnly = true;
            }

            ruleSetParameters.RuleParameters.Add(ruleParameter);

            RuleParameter ruleParameterSeparatorSpace = new RuleParameter();
            ruleParameterSeparatorSpace.Name = "separatorAirSpeedInSpace";
            ruleParameterSeparatorSpace.Caption = Localization.GetString("globalCaptionRoomSpace");
            ruleParameterSeparatorSpace.ValueString = "";
            ruleParameterSeparatorSpace.SetDataType(typeof(string));
            ruleParameterSeparatorSpace.ReadOnly = true;
            ruleParameterSeparatorSpace.Separtator = true;

            ruleSetParameters.RuleParameters.Add(ruleParameterSeparatorSpace);


            RuleParameter spaceNameRule = new RuleParameter();

            spaceNameRule.Name = "spaceNameRule";
            spaceNameRule.Caption = indent + Localization.GetString("globalCaptionRoomSpaceName");

            // With no spatial element, the name, number and level rows are added with no value
            // set.
            if (spatialElement != null)
            {
                spaceNameRule.ValueString = spatialElement.Name;
            }

            spaceNameRule.SetDataType(typeof(string));
            spaceNameRule.ReadOnly = true;

            ruleSetParameters.RuleParameters.Add(spaceNameRule);

            RuleParameter spaceNroRule = new RuleParameter();
            spaceNroRule.Name = "spaceNumberRule";
            spaceNroRule.Caption = indent + Localization.GetString("globalCaptionRoomSpaceNumber");

            if (spatialElement != null)
            {
                spaceNroRule.ValueString = spatialElement.Number;
            }

            spaceNroRule.SetDataType(typeof(string));
            spaceNroRule.ReadOnly = true;

            ruleSetParameters.RuleParameters.Add(spaceNroRule);


            RuleParameter spaceLevelRule = new RuleParameter();
            spaceLevelRule.Name = "spaceLevelRule";
            spaceLevelRule.Caption = indent + Localization.GetString("globalCaptionRoomSpaceLevel");

            if (spatialElement != null)
            {
                // If the element has no level, the level row stays without a value.
                var l = LevelUtils.GetLevel(spatialElement);

                if (l != null)
                {
                    spaceLevelRule.ValueString = l.Name;
                }
            }

            spaceLevelRule.SetDataType(typeof(string));
            spaceLevelRule.ReadOnly = true;

            ruleSetParameters.RuleParameters.Add(spaceLevelRule);

            if (gridType == VirtualGridType.Supply)
            {
                // Uses the document's HVAC velocity rounding rather than the length format.
                ruleSetParameters.AddRuleParameter(doc, "Air_Speed_in_Space", indent + Localization.GetString("globalCaptionMaximalAirSpeedInSpace"), SpecTypeId.HvacVelocity, Air_Speed_in_Space,
                                                      GetFormat(MyUnit.GetDisplayUnitRounding(SpecTypeId.HvacVelocity, doc)));
            }


            RuleParameter ruleParameterSeparatorMehanicalParameters = new RuleParameter();
            ruleParameterSeparatorMehanicalParameters.Name = "separatorMechanicaAirFlow";
            ruleParameterSeparatorMehanicalParameters.Caption = Localization.GetString("globalCaptionConstraints");
            ruleParameterSeparatorMehanicalParameters.ValueString = "";
            ruleParameterSeparatorMehanicalParameters.SetDataType(typeof(string));
            ruleParameterSeparatorMehanicalParameters.ReadOnly = true;
            ruleParameterSeparatorMehanicalParameters.Separtator = true;

            ruleSetParameters.RuleParameters.Add(ruleParameterSeparatorMehanicalParameters);

            // Both branches add a row with the same key and differ only in caption, so reading the
            // value back does not depend on WallBased.
            if (!WallBased)
            {
                ruleSetParameters.AddRuleParameter(doc, "Default_Diffuser_Elevation", indent + Localization.GetString("globalCaptionDefaultElevation"), SpecTypeId.Length, defaultDiffuser_Elevation, format);
            }
            else
            {
                ruleSetParameters.AddRuleParameter(doc, "Default_Diffuser_Elevation", indent + Localization.GetString("globalCaptionDefaultFaceOffset"), SpecTypeId.Length, defaultDiffuser_Elevation, format);   
            }

            if (!WallBased)
            {
                ruleSetParameters.AddRuleParameter(doc, "Diffuser_Elevation", indent + Localization.GetString("globalCaptionElementPlacementElevation"), SpecTypeId.Length, Diffuser_Elevation, format);
            }
            else
            {
                ruleSetParameters.AddRuleParameter(doc, "Diffuser_Elevation", indent + Localization.GetString("globalCaptionElementPlacementFaceOffset"), SpecTypeId.Length, Diffuser_Elevation, format);
            }

            try
            {
                // The row is read-only when the manager reports that the element elevation can't
                // change; if the row is missing, Find returns null and the resulting exception is
                // swallowed.
                ruleSetParameters.RuleParameters.Find(x => x.Name == "Diffuser_Elevation").ReadOnly = !vgManager.CanChangeElementElevation;
            }
            catch
            {
            }


            string calculatedThrowName = "";
            string throwName = "";

            try
            {
                // Throw parameter and caption names come from string parameters of the grid family
                // symbol; a missing parameter yields null through the null-conditional.
                throwName = ParameterUtilsAc.GetParameter(vgManager.GridFs, GlobalParametersVG.VirtualGridThrowParameter)?.AsString();
                calculatedThrowName = ParameterUtilsAc.GetParameter(vgManager.GridFs, GlobalParametersVG.VirtualGridThrowParameterDisplayName)?.AsString();
            }
            catch
            {
            }

            var throwCaption = Localization.GetString("globalCaptionThrow");

            // A non-blank display name from the family replaces the localized throw caption.
            if (!string.IsNullOrWhiteSpace(calculatedThrowName))
            {
                throwCaption = calculatedThrowName;
            }

            if (!string.IsNullOrWhiteSpace(throwName))
            {
                ThrowParameterName = throwName;
            }

            // Throw is editable only for Supply grids; for Return it is neither shown nor read
            // back.
            if (gridType == VirtualGridType.Supply)
            {
                ruleSetParameters.AddRuleParameter(doc, "Throw", indent + throwCaption, SpecTypeId.Length, Throw, format);
            }

            if (gridType == VirtualGridType.Supply)
            {
                ruleSetParameters.AddRuleParameter(doc, "Calculation_Elevation", indent + Localization.GetString("globalCaptionCalculationElevation"), SpecTypeId.Length, Calculation_Elevation,
                                                       format);

                string calculatedThrowDisplayName = "";

                string calculatedThrowParameterName = "";

                try
                {
                    // Read only for Supply grids, and failures are swallowed, so the localized
                    // caption and the previous parameter name stay.
                    calculatedThrowParameterName = ParameterUtilsAc.GetParameter(vgManager.GridFs, GlobalParametersVG.VirtualGridCalculatedThrowParameter)?.AsString();
                    calculatedThrowDisplayName = ParameterUtilsAc.GetParameter(vgManager.GridFs, GlobalParametersVG.VirtualGridCalculatedThrowParameterDisplayName)?.AsString();
                }
                catch
                {
                }

                var calc_Throw_Caption = Localization.GetString("globalCaptionCalculatedThrow");

                if (!string.IsNullOrWhiteSpace(calculatedThrowDisplayName))
                {
                    calc_Throw_Caption = calculatedThrowDisplayName;
                }

                // Passes the same trailing flags as the start and end result rows, and
                // UpdateFromRuleParameters does not read this row.
                ruleSetParameters.AddRuleParameter(doc, "Calculated_Throw", indent + calc_Throw_Caption, SpecTypeId.Length, Calculated_Throw, format, false, true);

                if (!string.IsNullOrWhiteSpace(calculatedThrowParameterName))
                {
                    CalculatedThrowParameterName = calculatedThrowParameterName;
                }
            }
            

            RuleParameter ruleParameterSeparatorGridDistributionPlaning = new RuleParameter();
            ruleParameterSeparatorGridDistributionPlaning.Name = "seperatorDiffuserDistributionPlaning";
            ruleParameterSeparatorGridDistributionPlaning.Caption = Localization.GetString("globalCaptionDiffuserDistributionPlaning");
            ruleParameterSeparatorGridDistributionPlaning.ValueString = "";
            ruleParameterSeparatorGridDistributionPlaning.SetDataType(typeof(string));
            ruleParameterSeparatorGridDistributionPlaning.ReadOnly = true;
            ruleParameterSeparatorGridDistributionPlaning.Separtator = true;

            ruleSetParameters.RuleParameters.Add(ruleParameterSeparatorGridDistributionPlaning);


            RuleParameter ruleParameterForMaxNumberOfDiffusers = new RuleParameter();

            ruleParameterForMaxNumberOfDiffusers.Name = "Real_Nr_Of_DiffusersRule";
            ruleParameterForMaxNumberOfDiffusers.Caption = indent + Localization.GetString("globalCaptionRealNumberOfDiffusers");
            // The manager's real sub-component count is shown as a read-only integer.
            ruleParameterForMaxNumberOfDiffusers.ValueString = Convert.ToString(vgManager.RealSubComponentCount);
            ruleParameterForMaxNumberOfDiffusers.SetDataType(typeof(int));
            ruleParameterForMaxNumberOfDiffusers.ReadOnly = true;

            ruleSetParameters.RuleParameters.Add(ruleParameterForMaxNumberOfDiffusers);

            ruleSetParameters.AddRuleParameter(doc, "Distance_X", indent + Localization.GetString("globalCaptionDistanceX"), SpecTypeId.Length, Distance_X, format);
            ruleSetParameters.AddRuleParameter(doc, "Distance_Y", indent + Localization.GetString("globalCaptionDistanceY"), SpecTypeId.Length, Distance_Y, format);

            // With distances calculated, both distance rows become read-only; a failed lookup
            // leaves them editable.
            if (Calculate_Array_Distance)
            {
                try
                {
                    ruleSetParameters.GetRuleParameter("Distance_X").ReadOnly = true;
                    ruleSetParameters.GetRuleParameter("Distance_Y").ReadOnly = true;
                }
                catch
                {
                }
            }

            RuleParameter ruleParameterNumberX = new RuleParameter();
            ruleParameterNumberX.Name = "Number_X";
            ruleParameterNumberX.Caption = indent + Localization.GetString("globalCaptionNumberInXDirection");
            // Counts are shown as plain integers, with no unit conversion.
            ruleParameterNumberX.ValueString = Convert.ToString(Number_X);
            ruleParameterNumberX.SetDataType(typeof(int));

            ruleSetParameters.RuleParameters.Add(ruleParameterNumberX);

            RuleParameter ruleParameterNumberY = new RuleParameter();
            ruleParameterNumberY.Name = "Number_Y";
            ruleParameterNumberY.Caption = indent + Localization.GetString("globalCaptionNumberInYDirection");
            ruleParameterNumberY.ValueString = Convert.ToString(Number_Y);
            ruleParameterNumberY.SetDataType(typeof(int));

            ruleSetParameters.RuleParameters.Add(ruleParameterNumberY);

            // This boolean row is read back into Calculate_Array_Distance, and its text is flipped
            // by the dialog's Back exit.
            RuleParameter array_Distance_Rule = new RuleParameter();
            array_Distance_Rule.Name = "Calculate_Array_Distance";
            array_Distance_Rule.Caption = indent + Localization.GetString("globalCaptionDistributeByCalculatedThrow");
            array_Distance_Rule.ValueString = Convert.ToString(Calculate_Array_Distance);
            array_Distance_Rule.SetDataType(typeof(bool));

            ruleSetParameters.RuleParameters.Add(array_Distance_Rule);

            // Button row whose value text is a localized label rather than data.
            RuleParameter calculateBySpaceingButton = new RuleParameter();

            calculateBySpaceingButton.Name = "calculateBySpacingButton";
            calculateBySpaceingButton.Caption = indent + Localization.GetString("globalCaptionCalculateByThrowButton");
            calculateBySpaceingButton.ValueString = Localization.GetString("buttonCalculateFormula");
            calculateBySpaceingButton.SetDataType(typeof(DataGridViewButtonCell));

            ruleSetParameters.RuleParameters.Add(calculateBySpaceingButton);

            RuleParameter placemntParameters = new RuleParameter();

            placemntParameters.Name = "seperatorPlacementParameters";
            placemntParameters.Caption = Localization.GetString("globalCaptionPlacementParameters");
            placemntParameters.ValueString = "";
            placemntParameters.SetDataType(typeof(string));
            placemntParameters.ReadOnly = true;
            placemntParameters.Separtator = true;

            ruleSetParameters.RuleParameters.Add(placemntParameters);

            // Offsets from the origin along X and Y, read back into Default_X and Default_Y.
            ruleSetParameters.AddRuleParameter(doc, "Default_X", indent + Localization.GetString("globalCaptionOffsetFromOriginInXDirection"), SpecTypeId.Length, Default_X, format);
            ruleSetParameters.AddRuleParameter(doc, "Default_Y", indent + Localization.GetString("globalCaptionOffsetFromOriginInYDirection"), SpecTypeId.Length, Default_Y, format);

            ruleSetParameters.AddRuleParameter(doc, "Distances_Round_To", indent + Localization.GetString("globalCaptionDistancesRoundTo"), SpecTypeId.Length, Distances_Round_To, format);
            ruleSetParameters.AddRuleParameter(doc, "Min_Distance_From_Wall", indent + Localization.GetString("globalCaptionMinimumDistanceFromWall"), SpecTypeId.Length, Min_Distance_From_Wall, format);

            RuleParameter reverseXParameter = new RuleParameter();
            reverseXParameter.Name = "Reverse_X";
            reverseXParameter.Caption = indent + Localization.GetString("globalCaptionMirrorX");
            reverseXParameter.ValueString = Convert.ToString(Reverse_X);
            reverseXParameter.SetDataType(typeof(bool));

            ruleSetParameters.RuleParameters.Add(reverseXParameter);

            RuleParameter reverseYParameter = new RuleParameter();
            reverseYParameter.Name = "Reverse_Y";
            reverseYParameter.Caption = indent + Localization.GetString("globalCaptionMirrorY");
            reverseYParameter.ValueString = Convert.ToString(Reverse_Y);
            reverseYParameter.SetDataType(typeof(bool));

            ruleSetParameters.RuleParameters.Add(reverseYParameter);

            RuleParameter separatorDiffuserDistanceConfiguration = new RuleParameter();

            separatorDiffuserDistanceConfiguration.Name = "separatorConfigurationData";
            separatorDiffuserDistanceConfiguration.Caption = Localization.GetString("globalCaptionConfigurationData");
            separatorDiffuserDistanceConfiguration.SetDataType(typeof(string));
            separatorDiffuserDistanceConfiguration.ValueString = "";
            separatorDiffuserDistanceConfiguration.ReadOnly = true;
            separatorDiffuserDistanceConfiguration.Separtator = true;

            ruleSetParameters.RuleParameters.Add(separatorDiffuserDistanceConfiguration);

            RuleParameter nedded_X_number = new RuleParameter();

            nedded_X_number.Name = "X_MaxNumber_Rule";
            nedded_X_number.Caption = indent + Localization.GetString("globalCaptionMaxNumberInXDirection");
            // Maximum counts are editable here and read back inside a try, so a bad value keeps
            // the previous maximum.
            nedded_X_number.ValueString = Convert.ToString(MaximumCountX);
            nedded_X_number.SetDataType(typeof(int));

            ruleSetParameters.RuleParameters.Add(nedded_X_number);

            RuleParameter nedded_Y_number = new RuleParameter();
            nedded_Y_number.Name = "Y_MaxNumber_Rule";
            nedded_Y_number.Caption = indent + Localization.GetString("globalCaptionMaxNumberInYDirection");
            nedded_Y_number.ValueString = Convert.ToString(MaximumCountY);
            nedded_Y_number.SetDataType(typeof(int));

            ruleSetParameters.RuleParameters.Add(nedded_Y_number);

            RuleParameter resultSeparatorConfiguration = new RuleParameter();

            resultSeparatorConfiguration.Name = "separatorDiffuserDistances";
            resultSeparatorConfiguration.Caption = Localization.GetString("globalCaptionDiffuserDistancesStartEnd");
            resultSeparatorConfiguration.SetDataType(typeof(string));
            resultSeparatorConfiguration.ValueString = "";
            resultSeparatorConfiguration.ReadOnly = true;
            resultSeparatorConfiguration.Separtator = true;

            ruleSetParameters.RuleParameters.Add(resultSeparatorConfiguration);

            // Result rows use the trailing flags and are not read back by
            // UpdateFromRuleParameters.
            ruleSetParameters.AddRuleParameter(doc, "X_Start", indent + Localization.GetString("globalCaptionXDirectionStart"), SpecTypeId.Length, X_Start, format, false, true);
            ruleSetParameters.AddRuleParameter(doc, "Y_Start", indent + Localization.GetString("globalCaptionYDirectionStart"), SpecTypeId.Length, Y_Start, format, false, true);
            ruleSetParameters.AddRuleParameter(doc, "X_End", indent + Localization.GetString("globalCaptionXDirectionEnd"), SpecTypeId.Length, X_End, format, false, true);
            ruleSetParameters.AddRuleParameter(doc, "Y_End", indent + Localization.GetString("globalCaptionYDirectionEnd"), SpecTypeId.Length, Y_End, format, false, true);

            RuleParameter nedded_X_number_true = new RuleParameter();

            nedded_X_number_true.Name = "X_Number_True";
            nedded_X_number_true.Caption = indent + Localization.GetString("globalCaptionX_Number_True");
            nedded_X_number_true.ValueString = Convert.ToString(X_Number_True);
            nedded_X_number_true.SetDataType(typeof(int));
            // Actual counts are read-only and shown as integers.
            nedded_X_number_true.ReadOnly = true;

            ruleSetParameters.RuleParameters.Add(nedded_X_number_true);

            RuleParameter nedded_Y_number_true = new RuleParameter();
            nedded_Y_number_true.Name = "Y_Number_True";
            nedded_Y_number_true.Caption = indent + Localization.GetString("globalCaptionY_Number_True");
            nedded_Y_number_true.ValueString = Convert.ToString(Y_Number_True);
            nedded_Y_number_true.SetDataType(typeof(int));
            nedded_Y_number_true.ReadOnly = true;

            ruleSetParameters.RuleParameters.Add(nedded_Y_number_true);


            // Caption is the localized real-distance text plus " X" or " Y".
            ruleSetParameters.AddRuleParameter(doc, "Dx_True", indent + Localization.GetString("globalCaptionRealDistance") + " X", SpecTypeId.Length, Dx_True, format, false, true);
            ruleSetParameters.AddRuleParameter(doc, "Sy_True", indent + Localization.GetString("globalCaptionRealDistance") + " Y", SpecTypeId.Length, Sy_True, format, false, true);

            return ruleSetParameters;
        }

        /// <summary>
        /// Builds a composite format string with p optional digits after the decimal point: p = 3
        /// gives "{0:0.###}", and p = 0 or a negative p gives "{0:0.}". Optional "#" digits drop
        /// trailing zeros, so 2.50 with p = 3 displays as 2.5.
        /// </summary>
        private string GetFormat(int p)
        {
            string format = "{0:0.";

            for (int i = 0; i < p; i++)
            {
                format += "#";
            }

            format += "}";

            return format;
        }

        /// <summary>
        /// Copies dialog values into the fields. Each numeric getter receives the current field
        /// value as its fallback, so a missing row leaves that field unchanged. The boolean reads
        /// pass no fallback. Diffuser_Elevation is read before Calculation_Elevation, so a Return
        /// grid copies the newly entered elevation.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc, RuleParameterSet rezultParameters)
        {
            if (gridType == VirtualGridType.Supply)
            {
                Throw = rezultParameters.GetLenghtValueDouble(doc, "Throw", Throw);
            }

            Diffuser_Elevation = rezultParameters.GetLenghtValueDouble(doc, "Diffuser_Elevation", Diffuser_Elevation);

            if (gridType == VirtualGridType.Supply)
            {
                Calculation_Elevation = rezultParameters.GetLenghtValueDouble(doc, "Calculation_Elevation", Calculation_Elevation);
            }
            else if (gridType == VirtualGridType.Return)
            {
                // Return grids have no calculation-elevation row, so this value follows the
                // placement elevation.
                Calculation_Elevation = Diffuser_Elevation;
            }

            Distances_Round_To = rezultParameters.GetLenghtValueDouble(doc, "Distances_Round_To", Distances_Round_To);

            Width = rezultParameters.GetLenghtValueDouble(doc, "Width", Width);
            Length = rezultParameters.GetLenghtValueDouble(doc, "Length", Length);

            Min_Distance_From_Wall = rezultParameters.GetLenghtValueDouble(doc, "Min_Distance_From_Wall", Min_Distance_From_Wall);

            Default_X = rezultParameters.GetLenghtValueDouble(doc, "Default_X", Default_X);
            Default_Y = rezultParameters.GetLenghtValueDouble(doc, "Default_Y", Default_Y);


            Number_X = rezultParameters.GetValueInteger("Number_X", Number_X);

            Number_Y = rezultParameters.GetValueInteger("Number_Y", Number_Y);

            // Read with no fallback value, unlike the numeric rows.
            Calculate_Array_Distance = rezultParameters.GetValueBoolean("Calculate_Array_Distance");

            if (gridType == VirtualGridType.Supply)
            {
                // Read in HVAC velocity units to match how the row was added.
                Air_Speed_in_Space = rezultParameters.GetHVAC_VelocityValueDouble(doc, "Air_Speed_in_Space", Air_Speed_in_Space);
            }

            Distance_X = rezultParameters.GetLenghtValueDouble(doc, "Distance_X", Distance_X);
            Distance_Y = rezultParameters.GetLenghtValueDouble(doc, "Distance_Y", Distance_Y);

            Reverse_X = rezultParameters.GetValueBoolean("Reverse_X");
            Reverse_Y = rezultParameters.GetValueBoolean("Reverse_Y");

            // Read from the row that always exists, whatever the caption wording was for
            // WallBased.
            DefaultDiffuser_Elevation = rezultParameters.GetLenghtValueDouble(doc, "Default_Diffuser_Elevation", DefaultDiffuser_Elevation); 

            // Guarded so that a failure reading the maximum counts keeps the earlier values; the
            // reads above are not guarded.
            try
            {
                MaximumCountX = rezultParameters.GetValueInteger("X_MaxNumber_Rule", MaximumCountX);
                MaximumCountY = rezultParameters.GetValueInteger("Y_MaxNumber_Rule", MaximumCountY);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copies the values the grid holds after a proxy update, so the next rule set shows what
        /// the grid computed. The start, end and Dx_True/Sy_True values are not copied.
        /// </summary>
        private void UpdateFromVirtualGrid(VirtualGrid vGrid)
        {
            if (gridType == VirtualGridType.Supply)
            {
                // Only Supply grids take the grid's throw; Return grids keep their own value.
                Throw = vGrid.Throw;
            }

            Spacing = vGrid.Spacing;

            Diffuser_Elevation = vGrid.Diffuser_Elevation;

            if (gridType == VirtualGridType.Supply)
            {
                Calculation_Elevation = vGrid.Calculation_Elevation;
            }
            else
            {
                // Any grid type other than Supply mirrors the placement elevation, which is
                // broader than the Return check in UpdateFromRuleParameters.
                Calculation_Elevation = Diffuser_Elevation;
            }

            Distances_Round_To = vGrid.Distances_Round_To;
            Width = vGrid.Width;
            Length = vGrid.Length;

            Min_Distance_From_Wall = vGrid.Min_Distance_From_Wall;
            Default_X = vGrid.Default_X;
            Default_Y = vGrid.Default_Y;

            Reverse_X = vGrid.Reverse_X;
            Reverse_Y = vGrid.Reverse_Y;

            Number_X = vGrid.Number_X;
            Number_Y = vGrid.Number_Y;
            Use_Predefined_Number = vGrid.Use_Predefined_Number;

            Calculate_Array_Distance = vGrid.Calculate_Array_Distance;

            if (gridType == VirtualGridType.Supply)
            {
                Air_Speed_in_Space = vGrid.Air_Speed_in_Space;
            }

            X_Number_True = vGrid.X_Number_True;
            Y_Number_True = vGrid.Y_Number_True;

            Distance_X = vGrid.Distance_X;
            Distance_Y = vGrid.Distance_Y;

            MaximumCountX = vGrid.MaximumCountX;
            MaximumCountY = vGrid.MaximumCountY;
        }

        /// <summary>
        /// Apply handler: it pushes the dialog values to the grid without closing the form, rebinds
        /// the form to a rebuilt rule set, and sets applyPerformed so a later OK returns false
        /// instead of applying again.
        /// </summary>
        void buttonApply_Click(object sender, EventArgs e)
        {
            // Finds the owning form from the clicked control; if that is not a
            // FormExtendedRuleParameters, nothing happens.
            FormExtendedRuleParameters form = (sender as Control).FindForm() as FormExtendedRuleParameters;

            if (form != null)
            {
                form.RefreshParameterSet();

                RuleParameterSet rezultParameters = form.ParameterSet;

                // Uses the static document set by PromptUserToUpdateParameters, because the event
                // gives no document.
                UpdateFromRuleParameters(_docStatic, rezultParameters);
                
                GlobalTransaction.StartTransaction();

                try
                {
                    // Length and Width are captured before the origin change and written back
                    // afterwards.
                    double x = Length;
                    double y = Width;
                    
                    if (!WallBased)
                    {
                        Origin = new XYZ(Origin.X, Origin.Y, Diffuser_Elevation);
                    }

                    Width = y;
                    Length = x;

                    // Push, check the binding and pull back, in that order, so the values shown in
                    // the rebound form come from the updated grid.
                    vgManager.UpdateVirtualGridProxy(this, vgManager.VGridID, vgManager.Binding, true);

                    vgManager.CheckBinding(vgManager.Binding);

                    UpdateFromVirtualGrid(vgManager.VGrid);

                    // The rebuilt rule set uses vgManager.Space as its spatial element, and the
                    // grid look is set up again after rebinding.
                    form.BindData(CreateRuleParameterSet(_docStatic, vgManager.Space, vgManager));
                    form.InitalizeGridLook();
                }
                catch
                {
                }

                // Commits even when the update failed, leaving a fresh transaction open for later
                // steps.
                GlobalTransaction.CommitAndStartTransaction();
                new UIDocument(_docStatic).RefreshActiveView();

                form.applyPerformed = true;
            }
        }

        /// <summary>
        /// Copies the default-related fields into _defaults and stores them in the space or wall
        /// defaults, chosen by WallBased. DefaultDiffuser_Elevation is stored, not the current
        /// Diffuser_Elevation. It does nothing when _defaults is null.
        /// </summary>
        public void SaveVirtualGridDefaults()
        {
            if (_defaults != null)
            {
                _defaults.Distance_X = Distance_X;
                _defaults.Distance_Y = Distance_Y;
                _defaults.Distances_Round_To = distances_Round_To;
                _defaults.Min_Distance_From_Wall = min_Distance_From_Wall;
                _defaults.Diffuser_Elevation = DefaultDiffuser_Elevation;
                _defaults.MaximumCountY = MaximumCountY;
                _defaults.MaximumCountX = MaximumCountX;

                if (!WallBased)
                {
                    VirtualGridInfoDefaults.SetVirtualGridDefaultsSpace(_defaults);
                }
                else
                {
                    VirtualGridInfoDefaults.SetVirtualGridDefaultsWall(_defaults);
                }
            }
        }

        /// <summary>
        /// Reading Origin needs the origin field to have been assigned, by this setter or by
        /// deserialization; on a new object it is null.
        /// </summary>
        [XmlIgnore]
        public Autodesk.Revit.DB.XYZ Origin
        {
            get { return origin.GetXYZ(); }
            // Stores a serializable wrapper built from the Revit point, which is the form that
            // goes into the XML.
            set { origin = new Extentions.Serialization.XYZ(value); }
        }

        [XmlIgnore]
        public Autodesk.Revit.DB.XYZ XVec
        {
            // XVec and YVec follow the same pattern, and a value must be assigned before they are
            // read.
            get { return xVec.GetXYZ(); }
            set { xVec = new Extentions.Serialization.XYZ(value); }
        }

        [XmlIgnore]
        public Autodesk.Revit.DB.XYZ YVec
        {
            get { return yVec.GetXYZ(); }
            set { yVec = new Extentions.Serialization.XYZ(value); }
        }

        public bool Use_Predefined_Number
        {
            get { return use_Predefined_Number; }
            set { use_Predefined_Number = value; }
        }

        public bool OrCU
        {
            get { return orCU; }
            set { orCU = value; }
        }

        /// <summary>
        /// Spacing is refreshed from the grid in UpdateFromVirtualGrid and is not edited in the
        /// dialog.
        /// </summary>
        public double Spacing
        {
            get { return spacing; }
            set { spacing = value; }
        }

        public double Throw
        {
            get { return _throw; }
            set { _throw = value; }
        }

        /// <summary>
        /// Edited through the Default_Diffuser_Elevation row and persisted by
        /// SaveVirtualGridDefaults.
        /// </summary>
        public double DefaultDiffuser_Elevation
        {
            get { return defaultDiffuser_Elevation; }
            set { defaultDiffuser_Elevation = value; }
        }

        /// <summary>
        /// Edited through the Diffuser_Elevation row, which is read-only when the manager disallows
        /// elevation changes.
        /// </summary>
        public double Diffuser_Elevation
        {
            get { return diffuser_Elevation; }
            set { diffuser_Elevation = value; }
        }

        public double Calculation_Elevation
        {
            get { return calculation_Elevation; }
            set { calculation_Elevation = value; }
        }

        public double Distances_Round_To
        {
            get { return distances_Round_To; }
            set { distances_Round_To = value; }
        }

        public double Width
        {
            get { return width; }
            set { width = value; }
        }

        public double Length
        {
            get { return length; }
            set { length = value; }
        }

        public double Min_Distance_From_Wall
        {
            get { return min_Distance_From_Wall; }
            set { min_Distance_From_Wall = value; }
        }

        public double Default_X
        {
            get { return default_X; }
            set { default_X = value; }
        }

        public double Default_Y
        {
            get { return default_Y; }
            set { default_Y = value; }
        }

        public int Number_X
        {
            get { return number_X; }
            set { number_X = value; }
        }

        public int Number_Y
        {
            get { return number_Y; }
            set { number_Y = value; }
        }

        public double Offset
        {
            get { return _offset; }
            set { _offset = value; }
        }

        public int X_Number_True
        {
            get { return x_Number_True; }
            set { x_Number_True = value; }
        }

        public int Y_Number_True
        {
            get { return y_Number_True; }
            set { y_Number_True = value; }
        }

        public double X_Start
        {
            get { return x_Start; }
            set { x_Start = value; }
        }

        public double X_End
        {
            get { return x_End; }
            set { x_End = value; }
        }

        public double Y_Start
        {
            get { return y_Start; }
            set { y_Start = value; }
        }

        public double Y_End
        {
            get { return y_End; }
            set { y_End = value; }
        }

        public bool Middle_X
        {
            get { return middle_X; }
            set { middle_X = value; }
        }

        public bool Middle_Y
        {
            get { return middle_Y; }
            set { middle_Y = value; }
        }

        public bool Reverse_Y
        {
            get { return reverse_Y; }
            set { reverse_Y = value; }
        }

        public bool Reverse_X
        {
            get { return reverse_X; }
            set { reverse_X = value; }
        }

        public double Distance_Y
        {
            get { return distance_Y; }
            set { distance_Y = value; }
        }

        public double Distance_X
        {
            get { return distance_X; }
            set { distance_X = value; }
        }

        /// <summary>
        /// Holds the wall id in a long, and -1 means no wall.
        /// </summary>
        public long WallId { get => _wallId; set => _wallId = value; }
        /// <summary>
        /// MaximumCountX and MaximumCountY take part in the defaults, the dialog rows and the copy
        /// from the grid.
        /// </summary>
        public int MaximumCountX { get => _maximumCountX; set => _maximumCountX = value; }
        public int MaximumCountY { get => _maximumCountY; set => _maximumCountY = value; }
        public ElementUtils.WallUtils.WallEndType WallEnd { get => wallEnd; set => wallEnd = value; }
        public int ReferencePlaneId { get => referencePlaneId; set => referencePlaneId = value; }
        public bool FaceBasedReplaceWithFloor { get; set; }
    }
}
