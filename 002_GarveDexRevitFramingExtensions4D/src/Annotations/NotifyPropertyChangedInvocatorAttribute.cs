using System;

namespace GarveDex.Revit.FramingExtensions4D.Annotations
{
    /// <summary>
    /// Marks a method that raises PropertyChanged for the property it is given (a code-analysis annotation).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
    {
    }
}
