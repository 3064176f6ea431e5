using GarveDex.Revit.InsertExtensions.Insertion;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using GarveDex.Revit.InsertExtensions.Model.Base;
using GarveDex.Revit.InsertExtensions.Model.DTOs;

namespace GarveDex.Revit.InsertExtensions.Model.Interfaces;

/// <summary>
/// Picks, of the positions found on one side of a host, those where details may go.
/// </summary>
public interface IInsertionValidator
{
    IEnumerable<InsertInfo> GetValidInsertions(ElementHostBase host, SDRule rule, XYZ faceSearchingDirection, List<InsertInfo> insertInfos);
}
