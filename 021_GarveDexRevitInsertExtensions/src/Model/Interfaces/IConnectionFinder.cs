using System.Collections.Generic;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using GarveDex.Revit.InsertExtensions.Model.DataObjects;

namespace GarveDex.Revit.InsertExtensions.Model.Interfaces;

/// <summary>
/// Finds the elements joined to a host: along its sides, and at its ends.
/// </summary>
public interface IConnectionFinder
{
    IEnumerable<ConnectionData> GetConnectedElements(ConnectionDirection connectionDirection);

    IEnumerable<EndConnectionData> GetConnectionEnds(ConnectionDirection connectionDirection);
}
