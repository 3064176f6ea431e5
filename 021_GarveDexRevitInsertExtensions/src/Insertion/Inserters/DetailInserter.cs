using GarveDex.Revit.InsertExtensions.Insertion;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Revit.InsertExtensions.Model.Base;
using GarveDex.Revit.InsertExtensions.Model.DTOs;
using GarveDex.Revit.InsertExtensions.Model.Interfaces;

namespace GarveDex.Revit.InsertExtensions.Insertion.Inserters;

/// <summary>
/// Places the details of a rule on the faces of one host.
/// </summary>
public class DetailInserter : DetailInserterBase
{
    protected ElementHost _elementHost;

    public DetailInserter(ElementHost elementHost, IDetailsLayouter detailLayouter)
        : base(elementHost, elementHost?.CurrentProjectDocument, detailLayouter)
    {
        _elementHost = elementHost;
    }

    /// <summary>
    /// A line-based detail on each face the directions find from the line's middle: the line moved onto the face.
    /// </summary>
    public override IEnumerable<LineDetailInsertion> InsertDetail(Line line, FamilySymbol familySymbol, IEnumerable<XYZ> faceSearchingDirections)
    {
        var insertions = new List<LineDetailInsertion>();
        var center = LineUtils.GetCenter(line);
        foreach (var direction in faceSearchingDirections)
        {
            var faceSearchingLine = _elementHostBase.GetFaceSearchingLine(center, direction);
            if (faceSearchingLine == null)
                continue;
            var face = _elementHostBase.GetFarestFace(faceSearchingLine, out var pointOnFace);
            if (face == null)
                continue;
            var insertion = InsertLineDetail(familySymbol, face, LineUtils.MoveLine(line, pointOnFace - center), faceSearchingLine);
            if (insertion != null)
                insertions.Add(insertion);
        }

        return insertions;
    }

    protected override ElementHost GetElementHost(XYZ insertionPoint)
    {
        return _elementHost;
    }
}
