/*
 * Where stud dimensions go, with explicit values 0 to 3; OnFacingSide shows the caption Mixed.
 */
using System.ComponentModel;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop
{
    public enum StudsDimensioningType
    {
        [Description("Mixed")]
        OnFacingSide = 0,

        [Description("Left")]
        OnLeftSide = 1,

        [Description("Right")]
        OnRightSide = 2,

        [Description("Location Line")]
        OnLocationLine = 3
    }
}
