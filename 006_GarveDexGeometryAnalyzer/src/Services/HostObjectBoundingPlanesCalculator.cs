/*
 * Computes bounding planes for a host element from its faces and caches the result by element
 * UniqueId. Roofs and floors give their structural and core top and bottom surfaces. Other hosts
 * give their side and bottom faces. The collected faces go, together with the given position
 * vectors, to BoundingPlanesParser. The cache lasts as long as the calculator instance. A later
 * call for the same element returns the stored planes even if it passes different position
 * vectors.
 */
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.GeometryAnalyzer.Models;
using GarveDex.GeometryAnalyzer.ValueObjects;
using GarveDex.Utilities;
using GarveDex.ElementExtentions;
using GarveDex.ElementUtils;
using System;
using System.Collections.Generic;
using GarveDex.Geometry.Comparers;
using GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using static GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BoundingPlanesParser;

namespace GarveDex.GeometryAnalyzer.Services;

public class HostObjectBoundingPlanesCalculator
{
    private DocumentContainer _docH;
    /// <summary>
    /// A null value counts as missing, so an element whose parse gave null is parsed again on the
    /// next call.
    /// </summary>
    private Dictionary<string, BoundingPlanes> _cachedBoundingPlanes = new Dictionary<string, BoundingPlanes>();

    public HostObjectBoundingPlanesCalculator(DocumentContainer docH)
    {
        _docH = docH;
    }

    public BoundingPlanes Provide( Element e, PositionVectors pv)
    {
        BoundingPlanes result = null;

        try
        {
            if (_cachedBoundingPlanes.ContainsKey(e.UniqueId) && _cachedBoundingPlanes[e.UniqueId] is not null)
            {
                return _cachedBoundingPlanes[e.UniqueId];
            }

            var allFaces = this.CollectFaces(e);
            // No faces means null is returned and nothing is cached.
            if (CollectionUtils.IsNullOrEmptyIList(allFaces))
            { 
                return result;
            }

            result = new BoundingPlanesParser().Parse(pv, allFaces);

            if (!_cachedBoundingPlanes.ContainsKey(e.UniqueId))
            {
                _cachedBoundingPlanes.Add(e.UniqueId, result);
            }
            else
            {
                // Reached when the key exists with a null value left by an earlier parse.
                _cachedBoundingPlanes[e.UniqueId] =  result;
            }
        }
        catch (Exception)
        { 
            throw;
        }
        
        return result;
    }

    private List< FaceInfo> CollectFaces(Element e)
    {
        List<FaceInfo> allFaces = new List<FaceInfo>();

        // Both queries finish before anything is added. An exception in either one is swallowed
        // and leaves the list empty, which makes Provide return null.
        try
        {
            List<FaceInfo> rawTopFaces = null;
            List<FaceInfo> rawBottomFaces = null;

            if (e is RoofBase or Floor)
            {
                rawTopFaces = FaceInfo.GetFacesInfo(e as HostObject, LayerType.LayerStructureAndCoreTopSurface);
                rawBottomFaces = FaceInfo.GetFacesInfo(e as HostObject, LayerType.LayerStructureAndCoreBottomSurface);
            }
            else
            {
                rawTopFaces = FaceInfo.GetFacesInfo(e as HostObject, LayerType.SideFaces);
                rawBottomFaces = FaceInfo.GetFacesInfo(e as HostObject, LayerType.BottomFaces);
            }

            if (CollectionUtils.IsNullOrEmptyIList(rawTopFaces) is false)
            {
                allFaces.AddRange(rawTopFaces);
            }

            if (CollectionUtils.IsNullOrEmptyIList(rawBottomFaces) is false)
            {
                allFaces.AddRange(rawBottomFaces);
            }
        }
        catch (Exception) 
        {
        }

        return allFaces;
    }
}
