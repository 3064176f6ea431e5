using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils.StorageClasses
{
    /// <summary>
    /// A junction of a truss: the point where two or more members' location curves meet, and those members.
    /// </summary>
    public class ZaltezaHub
    {
        public XYZ Point { get; set; }

        public List<FamilyInstance> ElementsInHub { get; } = new List<FamilyInstance>();
    }
}
