/*
 * Holds the Revit AddInId under which the derived FramingAddinInfo registers and unregisters its
 * updater.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers
{
    public class ToolAddinInfo
    {
        AddInId _currentAddInId;

        public AddInId CurrentAddInId
        {
            get { return _currentAddInId; }
            set { _currentAddInId = value; }
        }
        public ToolAddinInfo(AddInId addinId)
        {
            CurrentAddInId = addinId;


        }
    }
}
