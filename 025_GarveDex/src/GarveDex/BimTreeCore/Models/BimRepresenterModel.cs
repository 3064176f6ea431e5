using GarveDex.Wpf.Extensions.Base;

namespace GarveDex.BimTreeCore.Models
{
    /// <summary>
    /// The view model of the BIM tree window.
    /// </summary>
    public class BimRepresenterModel : ViewModelBaseWithUIValidation
    {
    }
}
