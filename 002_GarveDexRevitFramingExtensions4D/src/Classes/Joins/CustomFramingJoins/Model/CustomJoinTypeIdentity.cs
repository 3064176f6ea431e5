using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    /// <summary>A kind of custom join, which tells how its cut choices are named.</summary>
    public interface CustomJoinTypeIdentity
    {
        BridgingCutTypeSubTypes GetCutSubType();
    }
}
