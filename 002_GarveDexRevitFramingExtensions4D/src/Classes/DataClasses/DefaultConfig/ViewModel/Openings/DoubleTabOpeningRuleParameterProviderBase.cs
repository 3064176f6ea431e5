namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    /// <summary>
    /// A tab of tabs: its rows hold the tabs (a collection of providers) that it shows inside it.
    /// </summary>
    public class DoubleTabOpeningRuleParameterProviderBase : RuleParameterProviderBase
    {
    }
}
