using Autodesk.Revit.DB;
using GarveDex.BimCore.Enums;
using GarveDex.BimCore.Services.Parameters;

namespace GarveDex.BimCore.Models.Parameters
{
    /// <summary>
    /// A parameter that elements of a set have in common: how to find it on an element, and how to read and write
    /// its value there.
    /// </summary>
    public interface IParamInfo
    {
        string Uid { get; }

        string Name { get; }

        /// <summary>The name with the parameter's source, to tell apart parameters of one name.</summary>
        string NameSource { get; }

        BuiltInParameter BiP { get; }

        ParameterSource Source { get; }

        StorageType ParamStorageType { get; }

        /// <summary>The parameter's spec, e.g. SpecTypeId.Boolean.YesNo.</summary>
        ForgeTypeId Type { get; }

        ParameterValueType ValueType { get; }

        /// <summary>The parameter as found on the element it was collected from.</summary>
        Parameter P { get; }

        IValueGeterAndSetter<Element, Parameter, object> ParameterProvider { get; }

        /// <summary>
        /// The value on the element. convert: through the converters between what a user sees and what the model
        /// stores; useBiPForShared: the built-in parameter where the element lacks the parameter; useTypeForInstance:
        /// the element's type where the element lacks it. A value is written only when the value checker takes it.
        /// </summary>
        object this[Element element, bool convert, bool useBiPForShared, bool useTypeForInstance] { get; set; }
    }
}
