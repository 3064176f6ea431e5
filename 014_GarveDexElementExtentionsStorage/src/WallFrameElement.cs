/*
 * Extends CNCElement with wall-frame data: the host wall, bevel angles read from instance
 * parameters, and bevel and cut angles that other code fills in. It also gives a length and a
 * location line measured from the element's solid geometry rather than from its location curve.
 * The solid-based start and end points are computed on first access and cached, and the line built
 * from them is cached too, so later geometry changes do not show on the same object. A reflection
 * constructor copies an existing CNCElement's fields into a new instance.
 */
using GarveDex.Geometry;
using Autodesk.Revit.DB;
using GarveDex.ElementUtils;
using GarveDex.ElementUtils.GeometryUtils;
using GarveDex.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using GarveDex.ElementUtils.StorageClasses;
using GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses;

namespace GarveDex.ElementExtentions.StorageClasses.CNC;
/// <summary>
/// A class that wraps needed data from FamilyInstance elements used in modular code production.
/// </summary>
public class WallFrameElement : CNCElement
{
    #region PUBLIC_FIELDS
    public Wall parent;
    public bool Analyzed { get; set; }

    #endregion
    #region PUBLIC_PROPERTIES

    /// <summary>
    /// This Parent hides the base member. Its setter also writes ParentElement so base-class code
    /// sees the same wall; assigning the public parent field directly skips that.
    /// </summary>
    public new Wall Parent {
        get
        {
            return parent;
        }
        set
        {
            parent = value;
            ParentElement= value;
        }
    }
    #region REVIT_PARAMETERS
    [System.Xml.Serialization.XmlIgnore]
    public double FM_Cut_Bevel_Start
    {
        get
        {
            try
            {
                if (InstanceElement.Symbol != null)
                {
                    return ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(InstanceElement,
                        "FM Cut Bevel_Start");
                }
            }
            catch { }
            // When the type symbol is missing or the parameter read throws, a right angle of π/2
            // radians is returned.
            return Math.PI / 2;
        }
    }
    [System.Xml.Serialization.XmlIgnore]
    public double FM_Cut_Bevel_End
    {
        get
        {
            try
            {
                if (InstanceElement.Symbol != null)
                {
                    return ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(InstanceElement,
                        "FM Cut Bevel_End");
                }
            }
            catch { }
            return Math.PI / 2;
        }
    }
    #endregion
    #region CALCULATED_PARAMETERS
    /// <summary>
    /// Calculated bevels and cut angles start at π/2 radians, the same right angle the parameter
    /// getters fall back to, until other code sets them.
    /// </summary>
    private double _calculated_Cut_Bevel_Start = Math.PI / 2;
    [System.Xml.Serialization.XmlIgnore]
    public double Calculated_Cut_Bevel_Start
    {
        get { return _calculated_Cut_Bevel_Start; }
        set { _calculated_Cut_Bevel_Start = value; }
    }
    private double _calculated_Cut_Bevel_End = Math.PI / 2;
    [System.Xml.Serialization.XmlIgnore]
    public double Calculated_Cut_Bevel_End
    {
        get { return _calculated_Cut_Bevel_End; }
        set { _calculated_Cut_Bevel_End = value; }
    }
    private double _cut_Angle_Start = Math.PI / 2;
    [System.Xml.Serialization.XmlIgnore]
    public double Cut_Angle_Start
    {
        get { return _cut_Angle_Start; }
        set { _cut_Angle_Start = value; }
    }
    private double _cut_Angle_End = Math.PI / 2;
    [System.Xml.Serialization.XmlIgnore]
    public double Cut_Angle_End
    {
        get { return _cut_Angle_End; }
        set { _cut_Angle_End = value; }
    }
    /// <summary>
    /// Length calculated from solid dimensions of element. Has to be modified, if the element is cut, or has angle -degree bevels.
    /// </summary>
    public double Length_by_Solids
    {
        get
        {
            XYZ most0 = null;
            XYZ most1 = null;
            XYZ axis = LocationUtils.GetVectorOfElementLocationLine(InstanceElement);
            ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(InstanceElement,
                   axis, out most0, out most1);
            if (most0 != null && most1 != null)
            {
                // Projecting the span onto the normalised axis keeps only the length along the
                // member. Example: extreme points (0,0,0) and (3,0.2,0) with axis (2,0,0) give
                // |(3,0.2,0)·(1,0,0)| = 3.
                return Math.Abs((most1 - most0).DotProduct(axis.Normalize()));
            }
            // If the extreme points cannot be found, the length falls back to CuttingLenght.
            return CuttingLenght;
        }
    }
    [System.Xml.Serialization.XmlIgnore]
    private Line _locationLineBySolids = null;
    public Line LocationLineBySolids
    {
        get
        {
            // The line is built once from the cached solid points and reused on later reads.
            CalculateStartEndPointsBySolidsIfNull();
            if (_locationLineBySolids == null)
            {
                _locationLineBySolids =
                    LineUtils.NewLine(_start_P_by_Solids, _end_P_by_Solids);
            }
            return _locationLineBySolids;
        }
    }
    private XYZ _start_P_by_Solids = null;
    [System.Xml.Serialization.XmlIgnore]
    public XYZ Start_P_by_Solids
    {
        get
        {
            CalculateStartEndPointsBySolidsIfNull();
            return _start_P_by_Solids;
        }
    }
    private XYZ _end_P_by_Solids = null;
    [System.Xml.Serialization.XmlIgnore]
    public XYZ End_P_by_Solids
    {
        get
        {
            CalculateStartEndPointsBySolidsIfNull();
            return _end_P_by_Solids;
        }
    }
    [System.Xml.Serialization.XmlIgnore]
    public XYZ LoctionLineDirection
    {
        get
        {
            return VectorUtils.GetVectorOfCurve(LocationLineBySolids);
        }
    }
    #endregion
    #region OTHER_PARAMETERS
    public bool IsElementCutted
    {
        get
        {
            // The element counts as cut when any element copes it or any solid cuts it; either
            // non-empty collection is enough.
            ICollection<ElementId>? isCopedInOthers = InstanceElement.GetCopingIds();
            ICollection<ElementId>? cutByOthers = SolidSolidCutUtils.GetCuttingSolids(InstanceElement);
            return !CollectionUtils.IsNullOrEmpty(isCopedInOthers)
                || !CollectionUtils.IsNullOrEmpty(cutByOthers);
        }
    }
    #endregion
    #endregion
    #region CONSTRUCTORS
    public WallFrameElement() { }
    /// <summary> 
    /// Constructor, makes clone of a given element.
    /// </summary>
    public WallFrameElement(CNCElement member)
    {
        // Uses the runtime type of member, so subclass fields are found too. Each field declared
        // on WallFrameElement or one of its base types is copied by assignment, so reference-type
        // fields end up shared by both objects. Private fields declared only in a base class are
        // not listed by GetFields on a derived type and keep their defaults.
        Type t = member.GetType();
        foreach (var f in t.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance))
        {
            if (f.DeclaringType != null && f.DeclaringType.IsAssignableFrom(GetType()))
            {
                f.SetValue(this, f.GetValue(member));
            }
        }
    }    
    #endregion
    private void CalculateStartEndPointsBySolidsIfNull()
    {
        // Computes only while either point is still null, so a failed computation is retried on
        // the next read and a successful one is kept.
        if (_start_P_by_Solids == null || _end_P_by_Solids == null)
        {
            XYZ most0 = null;
            XYZ most1 = null;
            ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(InstanceElement,
                      LocationUtils.GetVectorOfElementLocationLine(InstanceElement), out most0, out most1);
            if (most0 != null && most1 != null)
            {
                Line? locationCurve = LocationUtils.GetLocationCurveLine(InstanceElement);
                if (locationCurve != null)
                {
                    locationCurve = LineUtils.MakeLineUnbound(locationCurve);
                    // Both extreme points are dropped at right angles onto the unbound location
                    // line. Start and end therefore lie on the member's axis but span the full
                    // solid, which can reach past the ends of the location curve.
                    _start_P_by_Solids = ProjectionUtils.GetPointProjectedWith90Deg(locationCurve, most0);
                    _end_P_by_Solids = ProjectionUtils.GetPointProjectedWith90Deg(locationCurve, most1);
                }
            }
        }
    }

#region OVERRIDE_METHODS
public override string ToString()
    {
        // ToString returns CrownName, so lists and debug views show that name.
        return CrownName;
    }
#endregion OVERRIDE_METHODS
}
