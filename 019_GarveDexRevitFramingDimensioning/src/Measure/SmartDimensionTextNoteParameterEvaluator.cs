/*
 * Resolves a text note parameter by id for an element, returning its value as a string through a
 * per-document repository.
 */
using GarveDex.Revit.FramingDimensioning.DataAccess.Repositories;
using Autodesk.Revit.DB;
using System.Linq;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure
{
    /// <summary>
    /// Contains methods for getting dimension parameter from text note
    /// </summary>
    public class SmartDimensionTextNoteParameterEvaluator
    {
        private readonly TextNoteParameterRepository _textNoteParametersRepository;

        public SmartDimensionTextNoteParameterEvaluator(Document doc, ISmartDimensionsAvailableParameterFilters documentParameterProvider)
        {
            // The repository is fetched per document and filter provider when the evaluator is
            // built, and is reused by every Evaluate call.
            _textNoteParametersRepository = TextNoteParameterRepository.GetRepository(doc, documentParameterProvider);
        }

        public object Evaluate(string id, Element element)
        {
            // Returns the parameter value as its display string, not as a raw number.
            return _textNoteParametersRepository.EvaluateParameterAsValueString(id, element);
        }
    }
}
