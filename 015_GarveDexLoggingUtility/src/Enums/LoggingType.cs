/*
 * Log categories, each with an uppercase label in a DescriptionAttribute; SoftError's label
 * contains a space.
 */
using System.ComponentModel;

namespace GarveDex.LoggingUtility.Enums;

public enum LoggingType
{
    /// <summary>
    /// Value zero, so an unassigned LoggingType defaults to Empty.
    /// </summary>
    [Description("EMPTY")]
    Empty = 0,

    [Description("DEBUG")]
    Debug = 1,

    [Description("ERROR")]
    Error = 2,

    [Description("SOFT ERROR")]
    SoftError = 3,

    [Description("HARD ERROR")]
    HardError = 4
}
