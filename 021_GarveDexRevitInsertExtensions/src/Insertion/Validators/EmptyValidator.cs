/*
 * Passes every insertion it gets through unchanged, whatever the host, rule or face searching
 * direction.
 */
using GarveDex.Revit.InsertExtensions.Insertion;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using GarveDex.Revit.InsertExtensions.Model.Base;
using GarveDex.Revit.InsertExtensions.Model.DTOs;
using GarveDex.Revit.InsertExtensions.Model.Interfaces;

namespace GarveDex.Revit.InsertExtensions.Insertion.Validators;

/// <summary>
/// Lets every position found be used.
/// </summary>
public class EmptyValidator : IInsertionValidator
{
    public IEnumerable<InsertInfo> GetValidInsertions(ElementHostBase host, SDRule rule, XYZ faceSearchingDirection, List<InsertInfo> insertInfos)
    {
        // Returns the very list it was given, so a caller that changes the result changes the
        // input too; a null list comes back null.
        return insertInfos;
    }
}
