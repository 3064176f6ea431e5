/*
 * A XAML markup extension that turns an enum type into an array of value/description pairs sorted
 * by description, for use as bindable items. The type is validated once in the constructor.
 * ProvideValue builds the pairs, taking each label from GetDescription.
 */
using System;
using System.Linq;
using System.Windows.Markup;
using GarveDex.Wpf.Extensions.Enums;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WallLink.MarkupExtensions
{
    public class EnumerationExtension : MarkupExtension
    {
        private Type _enumType;
        public EnumerationExtension(Type enumType)
        {
            if (enumType == null)
                throw new ArgumentNullException("enumType");

            EnumType = enumType;
        }

        public Type EnumType
        {
            get { return _enumType; }
            // A nullable enum passes because its underlying type is tested. The stored value,
            // however, is the type exactly as passed in.
            private set
            {
                if (_enumType == value)
                    return;

                var enumType = Nullable.GetUnderlyingType(value) ?? value;

                if (enumType.IsEnum == false)
                    throw new ArgumentException("Type must be an Enum.");

                _enumType = value;
            }
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // The sort is by description text with the default string comparer, not by the enum's
            // numeric order.
            return Enum.GetValues(EnumType)
                .Cast<object>()
                .Select(enumValue => new EnumerationMember
                {
                    Value = enumValue,
                    Description = GetDescription(enumValue)
                })
                .OrderBy(x => x.Description)
                .ToArray();
        }

        private string GetDescription(Object enumValue)
        {


            // The field is found by the value's name. Without a DescriptionAttribute the name
            // itself is returned, so an undecorated value Foo is listed as "Foo".
            var descriptionAttribute =
                EnumType
                    .GetField(enumValue.ToString())
                    .GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false)
                    .FirstOrDefault() as System.ComponentModel.DescriptionAttribute;


            return descriptionAttribute != null
                ? descriptionAttribute.Description
                : enumValue.ToString();
        }
    }
}
