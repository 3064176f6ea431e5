using System;
using System.Collections.Generic;
using System.Data;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.Extentions.GravityPoint
{
    /// <summary>
    /// Mass and gravity point of assemblies, and the report of the members whose mass could not be found.
    /// </summary>
    public static partial class GravityPointManager
    {
        /// <summary>
        /// What a member lacks for its mass to be found.
        /// </summary>
        public enum GravityPointMissinCommponent
        {
            Mass
        }

        /// <summary>
        /// The text that reports a member whose mass could not be found.
        /// </summary>
        public class GravityPointErroLogItemTextData
        {
            public string Text { get; set; }
        }

        /// <summary>
        /// A table of the members whose mass could not be found, a row each: the assembly's name, the member's id
        /// and name, and the text under the caption given.
        /// </summary>
        public static DataTable CreateDataTableAssmblies(List<Tuple<AssemblyInstance, List<Tuple<ElementId, Element, GravityPointMissinCommponent, GravityPointErroLogItemTextData>>>> missingComponents, string messageCaption)
        {
            var table = new DataTable();
            table.Columns.Add("Assembly");
            table.Columns.Add("Id");
            table.Columns.Add("Element");
            table.Columns.Add(messageCaption);
            foreach (var assembly in missingComponents)
            {
                foreach (var member in assembly.Item2)
                {
                    table.Rows.Add(assembly.Item1?.Name, member.Item1?.Value.ToString(), member.Item2?.Name, member.Item4?.Text);
                }
            }
            return table;
        }
    }
}
