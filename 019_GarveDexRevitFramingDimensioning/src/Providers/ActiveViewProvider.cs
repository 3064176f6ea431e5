using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Common.ValueProviders.Interfaces;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Providers
{
    /// <summary>
    /// The view active in the document when it is asked for.
    /// </summary>
    public class ActiveViewProvider : IProvider<View>
    {
        private readonly UIDocument _uiDoc;

        public ActiveViewProvider(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        public View Provide() => _uiDoc.ActiveView;
    }
}
