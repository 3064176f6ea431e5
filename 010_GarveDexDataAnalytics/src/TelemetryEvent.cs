/*
 * Holds a telemetry record that is immutable except for Value, built only through two factory
 * methods. CreateCommand normalizes the name through the formatter and maps a textual result to a
 * numeric status.
 */
using System;

namespace GarveDex.DataAnalytics
{
    public class TelemetryEvent
    {
        public string Name { get; }
        public string Source { get; }
        public string AdditionalInfo { get; }
        public int Status { get; }
        public int Value { get; set; } = 1;

        private TelemetryEvent() { }

        private TelemetryEvent(string name, string source, string additionalInfo, int status, int value)
        {
            Name = name;
            Source = source;
            // Null, empty or whitespace info is stored as "None", so AdditionalInfo is never
            // blank.
            AdditionalInfo = string.IsNullOrWhiteSpace(additionalInfo) ? "None" : additionalInfo;
            Status = status;
            Value = value;
        }

        public static TelemetryEvent Create(string name, string additionalInfo, int status = 1)
            => new TelemetryEvent(name, string.Empty, additionalInfo, status, 1);

        /// <summary>
        /// Only "Succeeded", in any letter case, gives Status 1; any other result gives 0.
        /// </summary>
        public static TelemetryEvent CreateCommand(string name, string result, string additionalInfo = "None")
                    => new TelemetryEvent(TelemetryTextValueFormatter.FormatCommandName(name),
                        string.Empty,
                        additionalInfo,
                        result.Equals("Succeeded", StringComparison.OrdinalIgnoreCase) ? 1 : 0,
                        1);
    }
}
