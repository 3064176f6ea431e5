using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel;

/// <summary>
/// A tab that holds a row of tabs of its own (one a configuration), for the elements of one stud type.
/// </summary>
public class PlatesDoubleTab : DoubleTabOpeningRuleParameterProviderBase
{
    public PlatesDoubleTab(StudType studType)
    {
        StudsType = studType;
    }
}
