using System.Collections.Generic;
using Autodesk.Revit.DB;
using Prism.Events;

namespace GarveDex.BimTreeCore.UI.Events
{
    /// <summary>
    /// Published when the cells selected in the elements grid change; the payload tells which.
    /// </summary>
    public class DataGridSelectionChangedEvent<T> : PubSubEvent<T>
    {
    }

    /// <summary>
    /// Published when the user asks to isolate these elements in the view.
    /// </summary>
    public class IsolateElementsEvent : PubSubEvent<List<Element>>
    {
    }
}
