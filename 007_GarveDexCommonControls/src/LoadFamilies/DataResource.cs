/*
 * A Freezable holding one bindable object value, BindingTarget, which defaults to null.
 */
using System;
using System.Windows;

namespace GarveDex.CommonControls.LoadFamilies
{
    public class DataResource : Freezable
    {
        public DataResource()
        {
        }

        public object BindingTarget
        {
            get => GetValue(BindingTargetProperty);
            set => SetValue(BindingTargetProperty, value);
        }

        public static readonly DependencyProperty BindingTargetProperty =
            DependencyProperty.Register(nameof(BindingTarget), typeof(object), typeof(DataResource),
                new UIPropertyMetadata(null));

        /// <summary>
        /// Creates an instance of the runtime type, so cloning a subclass yields that subclass
        /// rather than DataResource; the type needs a public parameterless constructor.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }

        protected sealed override void CloneCore(Freezable sourceFreezable)
        {
            base.CloneCore(sourceFreezable);
        }
    }
}
