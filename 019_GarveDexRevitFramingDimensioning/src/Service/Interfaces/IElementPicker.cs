using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Service.Interfaces
{
    public interface IElementPicker
    {
        /// <summary>
        /// Selects or stops programm execution and selects element
        /// </summary>
        Element PickElement();

        IEnumerable<Element> PickElements();

        IEnumerable<Element> SelectByOne();

        IEnumerable<Element> GetSelectedOrSelect();

        ICollection<Element> GetSelected();
    }
}
