/*
 * Sort orders for CNC logs; each name spells out its ascending and descending keys in order.
 */
namespace GarveDex.Revit.FramingExtensions4D.Forms.CncExporter.Forms
{
    public enum LogsSortType
    {
        AscPriorityDescCrownAscNumberInCrown,

        AscPriorityAscCrownAscNumberInCrown,

        AscHaflLogsAscTopLogsAscOpeningCutsAscLogsAngleCutAscStickingLogs
    }
}
