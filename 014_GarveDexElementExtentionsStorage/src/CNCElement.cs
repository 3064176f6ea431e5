using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses;
using GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses.Connections;
using GarveDex.ElementUtils.StorageClasses;
using GarveDex.Geometry;

namespace GarveDex.ElementExtentions.StorageClasses.CNC;

/// <summary>
/// A frame member (a family instance and its location curve) with the data that CNC export takes from it.
/// </summary>
public partial class CNCElement : FamilyInstanceCurve
{
    public CNCElement() { }

    public CNCElement(Element parentElement, FamilyInstance instanceElement, CNCElementType memberType, Curve curveOfInstance,
        XYZ pointOfInstance, CncCommand command, string commandCode, object tag)
        : base(instanceElement, curveOfInstance, null)
    {
        ParentElement = parentElement;
        MemberType = memberType;
        PointOfInstance = pointOfInstance;
        Command = command;
        CommandCode = commandCode;
        Tag = tag;
    }

    /// <summary>
    /// The member of the instance, with its host as parent; null where the instance has no location curve.
    /// </summary>
    public static CNCElement Create(FamilyInstance instance)
    {
        var curve = LocationUtils.GetLocationCurveCurve(instance);
        if (curve == null)
            return null;
        return new CNCElement(instance.Host, instance, default, curve, null, CncCommand.NONE, "", null)
        {
            CrownName = instance.Name,
            CuttingLenght = curve.Length
        };
    }

    public Element ParentElement { get; set; }

    public Element Parent => ParentElement;

    public CNCElementType MemberType { get; set; }

    public XYZ PointOfInstance { get; set; }

    public CncCommand Command { get; set; }

    public string CommandCode { get; set; } = "";

    public object Tag { get; set; }

    public string CrownName { get; set; }

    public double CuttingLenght { get; set; }

    /// <summary>
    /// The member's mark, written as its component number; a member without one is not exported.
    /// </summary>
    public string FM_SortMark { get; set; }

    public string FM_Description { get; set; }

    /// <summary>
    /// The machine commands along the member: distance from its start (internal units) and command code.
    /// </summary>
    public List<Tuple<double, string>> RawCommandsAndDistances { get; set; }

    public double memberLenght { get; set; }

    /// <summary>
    /// The member's line lengthened to its cut ends.
    /// </summary>
    public Line LenghtenedLine { get; set; }

    public Document Doc => InstanceElement?.Document;

    /// <summary>
    /// How this member meets the member that it was found from (CncElementUtils.GetIntersectingMembers).
    /// </summary>
    public CncConnectionType TypeOfConnection { get; set; }

    /// <summary>
    /// From the meeting point along the member whose end meets the other (along this member where no end meets).
    /// </summary>
    public XYZ VectorFromConnection { get; set; }

    public bool IsIntersectingEndWithOther { get; set; }

    public bool IsItersectingMidleWithMiddle { get; set; }

    public bool ThisIntersectingMemberConnectsWithEndPoint { get; set; }

    public bool HostMemberConnectsWithEndPoint { get; set; }

    /// <summary>
    /// The angle between the two members' curves.
    /// </summary>
    public double Slope { get; set; }
}
