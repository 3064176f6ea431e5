using System;
using System.Linq;
using GarveDex.ElementExtentions.StorageClasses.CNC;

namespace GarveDex.CncUtils.HowickV2
{
    /// <summary>
    /// Brings the additional dimples (the custom command, the code of the machine's RANDOM1 command) that lie
    /// before the start or past the end of a member back onto its start or end.
    /// </summary>
    public class HowickAdditionalStartEndDimpleOffset
    {
        private readonly string _customCommandCode;

        public HowickAdditionalStartEndDimpleOffset(string customCommandCode)
        {
            _customCommandCode = customCommandCode;
        }

        public void Offset(CNCElement member)
        {
            if (string.IsNullOrWhiteSpace(_customCommandCode) || member?.RawCommandsAndDistances == null)
                return;

            member.RawCommandsAndDistances = member.RawCommandsAndDistances
                .Select(x => x.Item2 == _customCommandCode
                    ? new Tuple<double, string>(Math.Min(Math.Max(x.Item1, 0), member.memberLenght), x.Item2)
                    : x)
                .ToList();
        }
    }
}
