using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical
{
    /// <summary>
    /// The settings of a vertical element added to a frame (an additional or support stud): its type, and whether an
    /// external element is selected to place it by.
    /// </summary>
    public class AdditionalVerticalInfo : CommonTypeInfoBase
    {
        public bool SelectExternalElement { get; set; }
    }
}
