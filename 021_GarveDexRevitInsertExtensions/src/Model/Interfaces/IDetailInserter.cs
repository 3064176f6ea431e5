using GarveDex.Revit.InsertExtensions.Insertion;
using System.Collections.Generic;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using GarveDex.Revit.InsertExtensions.Model.DTOs;

namespace GarveDex.Revit.InsertExtensions.Model.Interfaces;

/// <summary>
/// Places the details of a rule on its host.
/// </summary>
public interface IDetailInserter
{
    IEnumerable<DetailInsertion> InsertDetails(SDRule rule);
}
