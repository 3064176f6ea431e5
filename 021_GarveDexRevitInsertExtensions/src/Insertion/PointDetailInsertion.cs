using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using GarveDex.Revit.InsertExtensions.Intersections.Validators;
using GarveDex.Revit.InsertExtensions.Model.Base;
using GarveDex.Revit.InsertExtensions.Model.DTOs;
using Location = GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace GarveDex.Revit.InsertExtensions.Insertion;

/// <summary>
/// A point-based detail: the point the layout found for it and how its face is to be searched from there;
/// once placed, the point it was placed at.
/// </summary>
public class PointDetailInsertion : DetailInsertion
{
    public PointDetailInsertion(XYZ layoutLocation, bool doNotPlaceDetailInPointIfAnotherDetailExists)
    {
        LayoutLocation = layoutLocation;
        DoNotPlaceDetailInPointIfAnotherDetailExists = doNotPlaceDetailInPointIfAnotherDetailExists;
    }

    public XYZ LayoutLocation { get; private set; }

    public XYZ InsertLocation { get; private set; }

    /// <summary>
    /// The face of the host the detail looks for; where null, the rule's own location.
    /// </summary>
    public Location? SearchingDirection { get; set; }

    public Location? LocationDeterminedFromFaceSearchDirection { get; private set; }

    /// <summary>
    /// The detail's face is searched from the layout point in this direction alone (a zero vector: nowhere).
    /// </summary>
    public XYZ DefaultSearchingDirection { get; set; }

    public double DefaultSearchingDistance { get; set; }

    /// <summary>
    /// Directions the detail's face is searched in, each with the distance to search.
    /// </summary>
    public List<Tuple<XYZ, double>> DefaultSearchingDirections { get; set; }

    public XYZ ConnectedElementDirectionFromConnection { get; set; }

    public IPlaceOnHostSideValidator PlaceOnHostSideValidator { get; set; }

    public DetailsHostEndPointConnectionData HostConnectionEndData { get; set; }

    /// <summary>
    /// The detail goes on the top face as the project sees it, whichever way its host is turned.
    /// </summary>
    public bool TopByProject { get; set; }

    public void SetLayoutLocation(XYZ layoutLocation)
    {
        LayoutLocation = layoutLocation;
    }

    /// <summary>
    /// The line from the layout point along the default searching direction, the default distance long.
    /// </summary>
    public Line GetDefaultFaceSearchingLine()
    {
        var distance = DefaultSearchingDistance > 0 ? DefaultSearchingDistance : 1;
        return Line.CreateBound(LayoutLocation, LayoutLocation + DefaultSearchingDirection.Normalize() * distance);
    }

    /// <summary>
    /// The line from the layout point along the default searching direction closest to the given one, as far
    /// as that direction searches; null where it searches nowhere.
    /// </summary>
    public Line GetDefaultFaceSearchingLine(XYZ faceSearchingDirection)
    {
        var searching = DefaultSearchingDirections?
            .OrderByDescending(x => x.Item1.Normalize().DotProduct(faceSearchingDirection.Normalize()))
            .FirstOrDefault();
        if (searching == null || searching.Item2 <= 0)
            return null;
        return Line.CreateBound(LayoutLocation, LayoutLocation + searching.Item1.Normalize() * searching.Item2);
    }

    /// <summary>
    /// Keeps the placed detail; a reference direction or link transform that a caller gives besides is not kept.
    /// </summary>
    public void SetInsertedDetail(Element detail, ElementHost host, SDRule rule, XYZ insertLocation, Face face, Line faceSearchingLine,
        XYZ referenceDirection = null, Location? locationDeterminedFromFaceSearchDirection = null, Transform linkTransform = null)
    {
        SetInsertedDetail(detail, host, rule, face, faceSearchingLine);
        InsertLocation = insertLocation;
        LocationDeterminedFromFaceSearchDirection = locationDeterminedFromFaceSearchDirection;
    }

    /// <summary>
    /// Ties the placed detail to the element it connects: the distances to it, the attachment and, where the
    /// rule asks for it, the cut of that element's geometry.
    /// </summary>
    public void ConnectToElements(ElementHost host, ConnTypeSettings connectionSettings, bool cutGeometry, SDRule rule)
    {
        if (Detail == null || ConnectToElement?.ConnectTo == null || !connectionSettings.ConnectionType.IsValidConnection())
            return;

        ConnectToElement.InitializeConnectionToElement(host, this, connectionSettings.ConnectionType);
        if (cutGeometry && InstanceVoidCutUtils.CanBeCutWithVoid(ConnectToElement.ConnectTo))
        {
            InstanceVoidCutUtils.AddInstanceVoidCut(Detail.Document, ConnectToElement.ConnectTo, Detail);
        }
    }
}
