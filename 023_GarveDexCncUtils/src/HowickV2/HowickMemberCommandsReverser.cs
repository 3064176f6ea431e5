/*
 * Mirrors a member's command list so that distances are measured from the other end, e.g. for a
 * member fed in the opposite direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarveDex.CncUtils.ExportDestination;
using GarveDex.Revit.FramingExtensions4D.Utils;

namespace GarveDex.CncUtils.HowickV2
{
    public class HowickMemberCommandsReverser
    {
        /// <summary>
        /// Gives L − d for each distance, in reverse order. E.g. length 3000 with commands at 100
        /// and 2500 gives 500 then 2900. A null member or list gives an empty list.
        /// </summary>
        public List<Tuple<double, string>> Reverse(ElementExtentions.StorageClasses.CNC.CNCElement member)
        {
            var returnList = new List<Tuple<double, string>>();


            if (member?.RawCommandsAndDistances != null)
            {
                var length = member.memberLenght;

                var inverseRawCommandsAndDistances = member.RawCommandsAndDistances.ToList();
                // Reversing a copy keeps the result ascending and leaves the member's list
                // untouched.
                inverseRawCommandsAndDistances.Reverse();
                foreach (var tuple in inverseRawCommandsAndDistances)
                {
                    returnList.Add(new Tuple<double, string>(length - tuple.Item1, tuple.Item2));
                }

            }

            return returnList;
        }
    }
}
