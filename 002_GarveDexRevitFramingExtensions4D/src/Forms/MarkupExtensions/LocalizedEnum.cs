using System;
using System.Linq;
using System.Windows.Markup;
using GarveDex.Wpf.Extensions.Enums;

namespace GarveDex.Revit.FramingExtensions4D.Forms.MarkupExtensions
{
    /// <summary>
    /// The values of an enum type as a list to choose from, each with its caption in the user's language.
    /// </summary>
    public class LocalizedEnum : MarkupExtension
    {
        public LocalizedEnum(Type enumType)
        {
            EnumType = Nullable.GetUnderlyingType(enumType) ?? enumType;
            if (!EnumType.IsEnum)
                throw new ArgumentException("Type must be an Enum.");
        }

        public Type EnumType { get; }

        public string GetMultilanguageString(object enumValue)
        {
            return MultilangEnumerationConv.GetMultilanguageString((Enum)Enum.ToObject(EnumType, enumValue));
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Enum.GetValues(EnumType).Cast<object>()
                .Select(x => new EnumerationMember { Value = x, Description = GetMultilanguageString(x) })
                .ToArray();
        }
    }
}
