/*
 * View model contract that raises Close with a boolean result.
 */
using System;

namespace GarveDex.Revit.FramingDimensioning.UI.Interfaces
{
    public interface IClosableViewModel
    {
        event Action<bool> Close;
    }
}
