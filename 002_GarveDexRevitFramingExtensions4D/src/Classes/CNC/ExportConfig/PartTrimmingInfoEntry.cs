using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using GarveDex.Revit.UnitUtilities;

namespace GarveDex.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// One csv entry in when re readin Tongue & Groove csv file
    /// </summary>
    public class PartTrimmingInfoEntry
    {
        /// <summary>
        /// The index  of the member-pair. First line starts from 1, second from 2 and so on. The member-pair must be initially sorted in this order.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// The left-side member of the respective pair.
        /// </summary>
        public string LsDesignation { get; set; }

        /// <summary>
        /// The tool data ID of the left-side member of the respective pair, used in the second nest file (cutout file).
        /// </summary>
        public uint LsToolId { get; set; }

        /// <summary>
        /// Extension from half of the depth of the respective joint side in the LS.
        /// </summary>
        public double LsExtension { get; set; }

        /// <summary>
        /// Designation of the member on the right-hand side of the respective pair.
        /// </summary>
        public string RsDesignation { get; set; }

        /// <summary>
        /// The tool data ID of the right-side member of the respective pair, used in the second nest file (cutout file).
        /// </summary>
        public uint RsToolId { get; set; }

        /// <summary>
        /// Extension from half of the depth of the respective joint side in the RS.
        /// </summary>
        public double RsExtension { get; set; }

        private PartTrimmingInfoEntry()
        {
        }


        /// <summary>
        /// Creates a new tongue groove stock entry from a line of a CSV file
        /// </summary>
        /// <param name="line">Dictionary with values read from one line of the CSV file</param>
        /// <returns>New sheathing trimming stock entry or null if one of values is missing</returns>
        public static PartTrimmingInfoEntry CreateFromLine(Dictionary<string, object> line)
        {
            try
            {
                PartTrimmingInfoEntry entry = new PartTrimmingInfoEntry()
                {
                    Index = int.Parse(line["INDEX"].ToString()),
                    LsDesignation = line["LS DESIGNATION"].ToString(),
                    LsToolId = uint.Parse(line["LS TOOL ID"].ToString()),
                    LsExtension = MyUnit.ConvertToInternalUnitsMillimeters(double.Parse(line["LS EXTENSION"].ToString(), CultureInfo.InvariantCulture)),
                    RsDesignation = line["RS DESIGNATION"].ToString(),
                    RsToolId = uint.Parse(line["RS TOOL ID"].ToString()),
                    RsExtension = MyUnit.ConvertToInternalUnitsMillimeters(double.Parse(line["RS EXTENSION"].ToString(), CultureInfo.InvariantCulture))
                };


                return entry;
            }
            catch (Exception )
            {
                //Ignore
            }

            return null;
        }
    }
}
