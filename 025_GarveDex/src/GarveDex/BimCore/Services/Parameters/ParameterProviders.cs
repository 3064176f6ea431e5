using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Common.ValueProviders.Interfaces;

namespace GarveDex.BimCore.Services.Parameters
{
    /// <summary>
    /// Finds no parameter.
    /// </summary>
    public class EmptyParameterProvider : IValueProvider<Element, Parameter>
    {
        public Parameter Provide(Element item) => null;
    }

    /// <summary>
    /// The built-in parameter of the element.
    /// </summary>
    public class ParameterByBuiltInProvider : IValueProvider<Element, Parameter>
    {
        private readonly BuiltInParameter _bip;

        public ParameterByBuiltInProvider(BuiltInParameter bip)
        {
            _bip = bip;
        }

        public Parameter Provide(Element item) => item?.get_Parameter(_bip);
    }

    /// <summary>
    /// The built-in parameter of the element's type.
    /// </summary>
    public class ParameterByTypeBuiltInProvider : IValueProvider<Element, Parameter>
    {
        private readonly BuiltInParameter _bip;

        public ParameterByTypeBuiltInProvider(BuiltInParameter bip)
        {
            _bip = bip;
        }

        public Parameter Provide(Element item) => ElementTypeOf(item)?.get_Parameter(_bip);

        internal static Element ElementTypeOf(Element item) => item?.Document?.GetElement(item.GetTypeId());
    }

    /// <summary>
    /// The built-in parameter of the family of a family instance.
    /// </summary>
    public class ParameterByFamilyBuiltInProvider : IValueProvider<Element, Parameter>
    {
        private readonly BuiltInParameter _bip;

        public ParameterByFamilyBuiltInProvider(BuiltInParameter bip)
        {
            _bip = bip;
        }

        public Parameter Provide(Element item) => (item as FamilyInstance)?.Symbol?.Family?.get_Parameter(_bip);
    }

    /// <summary>
    /// The element's parameter of that name that is shared, or not shared, as asked.
    /// </summary>
    public class ParameterByParameterNameProviderAndSharedOrNot : IValueProvider<Element, Parameter>
    {
        protected readonly string Name;
        private readonly bool _isShared;

        public ParameterByParameterNameProviderAndSharedOrNot(string name, bool isShared)
        {
            Name = name;
            _isShared = isShared;
        }

        public Parameter Provide(Element item) => Source(item)?.GetParameters(Name).FirstOrDefault(x => x.IsShared == _isShared);

        protected virtual Element Source(Element item) => item;

        /// <summary>
        /// Falls back to the first parameter of that name, shared or not, when none matches.
        /// </summary>
        public IValueProvider<Element, Parameter> SearchByNameIfNone() => new ParameterByNameFallback(this);

        private class ParameterByNameFallback : IValueProvider<Element, Parameter>
        {
            private readonly ParameterByParameterNameProviderAndSharedOrNot _provider;

            public ParameterByNameFallback(ParameterByParameterNameProviderAndSharedOrNot provider)
            {
                _provider = provider;
            }

            public Parameter Provide(Element item) =>
                _provider.Provide(item) ?? _provider.Source(item)?.LookupParameter(_provider.Name);
        }
    }

    /// <summary>
    /// The parameter of that name of the element's type, shared or not as asked.
    /// </summary>
    public class ParameterByTypeParameterNameProviderAndSharedOrNot : ParameterByParameterNameProviderAndSharedOrNot
    {
        public ParameterByTypeParameterNameProviderAndSharedOrNot(string name, bool isShared) : base(name, isShared)
        {
        }

        protected override Element Source(Element item) => ParameterByTypeBuiltInProvider.ElementTypeOf(item);
    }
}
