/*
 * Records type replacements in configurations, either by UID or from a serialized type to a
 * replacement, with PersistChanges as a separate step.
 */
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using System.Linq;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingMissingTypes.FixTypes
{
    public interface IReplaceTypesInConfigurations
    {
        void TypeIsChangingFromTo(string fromUid, string toUid);

        void TypeIsChangingFromTo(SerializedType from , ITypeUIDAndUpdate to);

        void PersistChanges();
    }
}
