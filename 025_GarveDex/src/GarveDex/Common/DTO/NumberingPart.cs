namespace GarveDex.Common.DTO
{
    /// <summary>
    /// One part of a mark that numbering composes: the value of Parameter, cut and padded by these settings, between
    /// Prefix and Suffix.
    /// </summary>
    public class NumberingPart<T>
    {
        public NumberingPart()
        {
        }

        public NumberingPart(T parameter, string guid)
        {
            Parameter = parameter;
            Guid = guid;
        }

        public NumberingPart(T parameter, int spaces, int startNr, string prefix, string suffix, bool letters,
            string splitBy, int takeMember, int takeSymbols, int removeSymbols, bool lineBreak, bool appendUnits)
        {
            Parameter = parameter;
            Spaces = spaces;
            StartNr = startNr;
            Prefix = prefix;
            Suffix = suffix;
            Letters = letters;
            SplitBy = splitBy;
            TakeMember = takeMember;
            TakeSymbols = takeSymbols;
            RemoveSymbols = removeSymbols;
            LineBreak = lineBreak;
            AppendUnits = appendUnits;
        }

        public T Parameter { get; set; }

        public string Guid { get; set; }

        /// <summary>Width to which a number is padded with zeros.</summary>
        public int Spaces { get; set; }

        public int StartNr { get; set; } = 1;

        public string Prefix { get; set; }

        public string Suffix { get; set; }

        /// <summary>Write the number as letters.</summary>
        public bool Letters { get; set; }

        public string SplitBy { get; set; }

        /// <summary>Which piece (from 1) of the value split by SplitBy to take.</summary>
        public int TakeMember { get; set; }

        /// <summary>How many characters to take: from the start when positive, from the end when negative.</summary>
        public int TakeSymbols { get; set; }

        /// <summary>How many characters to remove: from the start when positive, from the end when negative.</summary>
        public int RemoveSymbols { get; set; }

        public bool LineBreak { get; set; }

        public bool AppendUnits { get; set; }

        public bool IsMainCalculatedPart { get; set; }
    }
}
