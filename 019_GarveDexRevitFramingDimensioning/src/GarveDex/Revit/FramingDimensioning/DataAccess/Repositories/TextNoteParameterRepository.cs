using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.BimCore.Models.Parameters;

namespace GarveDex.Revit.FramingDimensioning.DataAccess.Repositories
{
    /// <summary>
    /// The parameters a dimension's text note can show, of the categories of the measured elements.
    /// </summary>
    public class TextNoteParameterRepository
    {
        private readonly ISmartDimensionsAvailableParameterFilters _availableParameterFilters;

        private TextNoteParameterRepository(ISmartDimensionsAvailableParameterFilters availableParameterFilters)
        {
            _availableParameterFilters = availableParameterFilters;
        }

        /// <param name="doc">The document whose elements the text notes describe.</param>
        public static TextNoteParameterRepository GetRepository(Document doc, ISmartDimensionsAvailableParameterFilters availableParameterFilters)
        {
            return new TextNoteParameterRepository(availableParameterFilters);
        }

        /// <summary>
        /// The value of the parameter of that id on the element, as the user sees it; none where the element's
        /// category has no such parameter.
        /// </summary>
        public object EvaluateParameterAsValueString(string id, Element element)
        {
            if (element?.Category == null)
                return null;

            var parameter = _availableParameterFilters.GetForCatagory(element.Category.Id.Value)
                .FirstOrDefault(filter => filter.Guid == id) as IParamInfo;
            return parameter?[element, true, true, true];
        }
    }
}
