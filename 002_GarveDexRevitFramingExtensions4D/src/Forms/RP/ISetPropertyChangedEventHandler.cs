using System.ComponentModel;

namespace GarveDex.Revit.FramingExtensions4D.Forms.RP
{
    /// <summary>
    /// A rule parameter that holds nested parameters and passes one property-changed handler on to all of them.
    /// </summary>
    public interface ISetPropertyChangedEventHandler
    {
        void SetPropertyChangedEventHandler(PropertyChangedEventHandler handler);
    }
}
