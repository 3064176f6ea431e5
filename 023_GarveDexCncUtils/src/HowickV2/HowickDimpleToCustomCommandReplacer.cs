using System;
using System.Linq;
using GarveDex.ElementExtentions.StorageClasses.CNC;

namespace GarveDex.CncUtils.HowickV2
{
    /// <summary>
    /// Writes the custom command (the code of the machine's RANDOM1 command) in place of each dimple of a member;
    /// with no custom command set, the dimples stay.
    /// </summary>
    public class HowickDimpleToCustomCommandReplacer
    {
        public const string DimpleCommand = "DIMPLE";

        private readonly string _customCommandCode;

        public HowickDimpleToCustomCommandReplacer(string customCommandCode)
        {
            _customCommandCode = customCommandCode;
        }

        public void Replace(CNCElement member)
        {
            if (string.IsNullOrWhiteSpace(_customCommandCode) || member?.RawCommandsAndDistances == null)
                return;

            member.RawCommandsAndDistances = member.RawCommandsAndDistances
                .Select(x => string.Equals(x.Item2, DimpleCommand, StringComparison.OrdinalIgnoreCase)
                    ? new Tuple<double, string>(x.Item1, _customCommandCode)
                    : x)
                .ToList();
        }
    }
}
