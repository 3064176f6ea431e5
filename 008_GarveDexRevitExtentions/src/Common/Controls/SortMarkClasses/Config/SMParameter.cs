using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using GarveDex.BimCore.Services.Parameters;

namespace GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    /// <summary>
    /// A parameter that sorting and marking reads or writes: a Revit parameter of the element or of its type (by
    /// built-in id or by name), or a value the numbering itself computes (the number, the shape signature).
    /// </summary>
    public class SMParameter
    {
        public enum ParameterSource { invalid, instance, SHARED, type, typeSHARED, project, global, bip, family }

        public enum ParameterStorageType { noneType, doubleType, integerType, stringType, elementIdType }

        /// <summary>
        /// How the parameter is found: by name, by built-in id (InternalName holds its name), or computed.
        /// </summary>
        public enum ParameterType { name, bip, calculated, shape }

        public string InternalName { get; set; }

        public string DisplayName { get; set; }

        public string InternalDisplayName => string.IsNullOrEmpty(DisplayName) ? InternalName : DisplayName;

        public string FullGuid { get; set; }

        public BuiltInParameter BiP { get; set; } = BuiltInParameter.INVALID;

        public ParameterSource Source { get; set; } = ParameterSource.instance;

        public ParameterStorageType StorageType { get; set; } = ParameterStorageType.stringType;

        public ParameterType Type { get; set; } = ParameterType.name;

        public string UnitTypeId { get; set; }

        public string DefinitionTypeId { get; set; }

        [XmlIgnore]
        public ForgeTypeId ParameterUnitType
        {
            get => new ForgeTypeId(UnitTypeId);
            set => UnitTypeId = value?.TypeId;
        }

        [XmlIgnore]
        public ForgeTypeId DefinitionParameterType
        {
            get => new ForgeTypeId(DefinitionTypeId);
            set => DefinitionTypeId = value?.TypeId;
        }

        /// <summary>
        /// Whether the elements analysed have the parameter (SMConfig.FixAndRemoveNonAvailableParams sets it).
        /// </summary>
        [XmlIgnore]
        public bool Exists { get; set; }

        [XmlIgnore]
        public IValueGeterAndSetter<Element, Parameter, object> ValueProvider { get; set; }

        public bool IsCalculated => Type == ParameterType.calculated || Type == ParameterType.shape;

        public bool IsTypeParameter => Source == ParameterSource.type || Source == ParameterSource.typeSHARED;

        /// <summary>
        /// The key of the parameter: its source, and as Value the name of its column in the numbering table.
        /// </summary>
        public KeyValuePair<ParameterSource, string> ID()
        {
            string key = BiP != BuiltInParameter.INVALID ? ((long)BiP).ToString() : InternalName;
            return new KeyValuePair<ParameterSource, string>(Source, Type + ":" + Source + ":" + key);
        }

        /// <summary>
        /// The type of the values the numbering table holds for the parameter.
        /// </summary>
        public Type DisplaySystemType()
        {
            switch (StorageType)
            {
                case ParameterStorageType.doubleType:
                    return typeof(double);
                case ParameterStorageType.integerType:
                    return typeof(int);
                default:
                    return typeof(string);
            }
        }

        /// <summary>
        /// The Revit parameter on the element, or on its type for a type parameter; null where there is none.
        /// </summary>
        public Parameter Find(Element element)
        {
            if (element == null || IsCalculated)
            {
                return null;
            }
            Element owner = element;
            if (IsTypeParameter)
            {
                owner = element.Document?.GetElement(element.GetTypeId());
                if (owner == null)
                {
                    return null;
                }
            }
            if (BiP != BuiltInParameter.INVALID)
            {
                return owner.get_Parameter(BiP);
            }
            if (!string.IsNullOrEmpty(FullGuid) && Guid.TryParse(FullGuid, out var guid))
            {
                return owner.get_Parameter(guid) ?? owner.LookupParameter(InternalName);
            }
            return owner.LookupParameter(InternalName);
        }

        /// <summary>
        /// The parameter as the elements hold it.
        /// </summary>
        public static SMParameter FromParameter(Parameter parameter, ParameterSource source)
        {
            var bip = (parameter.Definition as InternalDefinition)?.BuiltInParameter ?? BuiltInParameter.INVALID;
            return new SMParameter
            {
                InternalName = bip != BuiltInParameter.INVALID ? bip.ToString() : parameter.Definition?.Name,
                DisplayName = parameter.Definition?.Name,
                BiP = bip,
                Type = bip != BuiltInParameter.INVALID ? ParameterType.bip : ParameterType.name,
                FullGuid = parameter.IsShared ? parameter.GUID.ToString() : null,
                Source = parameter.IsShared ? (source == ParameterSource.type ? ParameterSource.typeSHARED : ParameterSource.SHARED) : source,
                StorageType = ToStorageType(parameter.StorageType),
                Exists = true,
            };
        }

        /// <summary>
        /// The parameter a configuration writes its marks to, named as MarkingController names it: the name of a
        /// built-in parameter, or the parameter's name.
        /// </summary>
        public static SMParameter FromName(string parameterName)
        {
            var parameter = new SMParameter { InternalName = parameterName, DisplayName = parameterName };
            if (Enum.TryParse(parameterName, out BuiltInParameter bip) && bip != BuiltInParameter.INVALID)
            {
                parameter.BiP = bip;
                parameter.Type = ParameterType.bip;
            }
            return parameter;
        }

        private static ParameterStorageType ToStorageType(Autodesk.Revit.DB.StorageType storageType)
        {
            switch (storageType)
            {
                case Autodesk.Revit.DB.StorageType.Double:
                    return ParameterStorageType.doubleType;
                case Autodesk.Revit.DB.StorageType.Integer:
                    return ParameterStorageType.integerType;
                case Autodesk.Revit.DB.StorageType.String:
                    return ParameterStorageType.stringType;
                case Autodesk.Revit.DB.StorageType.ElementId:
                    return ParameterStorageType.elementIdType;
                default:
                    return ParameterStorageType.noneType;
            }
        }
    }

    /// <summary>
    /// Parameters without repeats (by ID).
    /// </summary>
    public class SMParameters : List<SMParameter>
    {
        public bool ContainsParameter(SMParameter parameter)
        {
            return parameter != null && this.Any(x => x.ID().Value == parameter.ID().Value);
        }

        /// <summary>
        /// The parameter of the list that is the same Revit parameter: the same built-in id, or the same name, of
        /// the element or of its type alike.
        /// </summary>
        public SMParameter FindSame(SMParameter parameter)
        {
            return parameter == null ? null : this.FirstOrDefault(x => x.IsTypeParameter == parameter.IsTypeParameter
                && (parameter.BiP != BuiltInParameter.INVALID ? x.BiP == parameter.BiP : x.BiP == BuiltInParameter.INVALID && x.InternalName == parameter.InternalName));
        }

        public void AddIfNotContains(SMParameter parameter)
        {
            if (parameter != null && !ContainsParameter(parameter))
            {
                Add(parameter);
            }
        }

        public void AddRangeIfNotContains(IEnumerable<SMParameter> parameters)
        {
            foreach (var parameter in parameters ?? Enumerable.Empty<SMParameter>())
            {
                AddIfNotContains(parameter);
            }
        }
    }
}
