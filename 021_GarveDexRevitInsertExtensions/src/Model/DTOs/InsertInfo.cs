using GarveDex.Revit.InsertExtensions.Insertion;
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using GarveDex.Revit.InsertExtensions.Model.Base;
using Location = GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace GarveDex.Revit.InsertExtensions.Model.DTOs;

/// <summary>
/// Where a detail is to be placed: the face of the host, the point on it and the line the face was found along.
/// </summary>
public class InsertInfo
{
    private readonly Func<FaceAndTransfom> _findFace;

    public InsertInfo(PointDetailInsertion insertion, FaceAndTransfom insertFace, XYZ insertLocation, Line faceSearchingLine,
        Location? locationDeterminedFromSearchDirection = null, Func<FaceAndTransfom> findFace = null)
    {
        Insertion = insertion;
        InsertFace = insertFace;
        InsertLocation = insertLocation;
        FaceSearchingLine = faceSearchingLine;
        LocationDeterminedFromSearchDirection = locationDeterminedFromSearchDirection;
        _findFace = findFace;
    }

    public PointDetailInsertion Insertion { get; }

    public FaceAndTransfom InsertFace { get; private set; }

    public XYZ InsertLocation { get; }

    public Line FaceSearchingLine { get; }

    public Location? LocationDeterminedFromSearchDirection { get; }

    /// <summary>
    /// Finds the face again (after the model changed); whether a face was found.
    /// </summary>
    public bool RefreshFace()
    {
        var face = _findFace?.Invoke();
        if (face == null)
            return false;
        InsertFace = face;
        return true;
    }

    /// <summary>
    /// The face lies in another document (a link): the reference direction the instance gets is not the one
    /// given, and is set by rotating it after it was placed.
    /// </summary>
    public bool InsertDetailReferenceDirectionIsBuged()
    {
        return InsertFace?.T != null && !InsertFace.T.IsIdentity;
    }

    /// <summary>
    /// The face the detail stands on is not across the searching line: the rotation is taken on the detail's own plane.
    /// </summary>
    public bool UseDetailPlaneForRotate()
    {
        var normal = InsertFace?.Face is PlanarFace planar ? planar.FaceNormal : null;
        return normal != null && !normal.CrossProduct(FaceSearchingLine.Direction).IsZeroLength();
    }
}

/// <summary>
/// The positions found on one side of a host, checked together before their details are placed.
/// </summary>
public class HostInsertInfo
{
    public HostInsertInfo(ElementHostBase host, SDRule rule, XYZ faceSearchingDirection)
    {
        Host = host;
        Rule = rule;
        FaceSearchingDirection = faceSearchingDirection;
    }

    public ElementHostBase Host { get; }

    public SDRule Rule { get; }

    public XYZ FaceSearchingDirection { get; }

    public List<InsertInfo> InsertInfos { get; } = new List<InsertInfo>();
}
