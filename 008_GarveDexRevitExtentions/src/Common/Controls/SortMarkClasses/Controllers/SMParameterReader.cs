using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.ElementExtentions;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Config;

namespace GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers
{
    /// <summary>
    /// The shape signature of an element (SMLineScanShapeSignatureCalculator), for the shape parameter.
    /// </summary>
    public class SMShapeCalculator
    {
        private readonly SMLineScanShapeSignatureCalculator _calculator = new SMLineScanShapeSignatureCalculator();

        public SMShapeCalculator(DocumentContainer docH)
        {
        }

        public string Compute(Element element)
        {
            return _calculator.Compute(element);
        }
    }

    /// <summary>
    /// Reads the values of sort and mark parameters as the numbering table holds them (DBNull where there is none).
    /// </summary>
    public class SMParameterReader
    {
        private SMShapeCalculator _shapeCalculator;
        private Element _element;
        private string _shape;

        public static SMParameterReader Create()
        {
            return new SMParameterReader();
        }

        public SMParameterReader SetShapeCalculator(SMShapeCalculator shapeCalculator)
        {
            _shapeCalculator = shapeCalculator;
            return this;
        }

        /// <summary>
        /// The element whose values are read next; its shape signature is computed once.
        /// </summary>
        public void SetElement(Element element)
        {
            _element = element;
            _shape = null;
        }

        /// <summary>
        /// The value of the element's parameter; the linked documents given are those of its DocumentContainer, which
        /// reads the active document alone, so the value is the element's own.
        /// </summary>
        public object GetParameterValueAsDBValue(Element element, SMParameter parameter, SMConfig config, List<Document> linkedDocuments = null)
        {
            if (parameter.Type == SMParameter.ParameterType.shape)
            {
                if (element != _element)
                {
                    SetElement(element);
                }
                _shape = _shape ?? _shapeCalculator?.Compute(element);
                return (object)_shape ?? DBNull.Value;
            }
            if (parameter.ValueProvider != null)
            {
                return parameter.ValueProvider.GetValue(element) ?? DBNull.Value;
            }
            var revitParameter = parameter.Find(element);
            if (revitParameter == null || !revitParameter.HasValue)
            {
                return DBNull.Value;
            }
            switch (revitParameter.StorageType)
            {
                case StorageType.Double:
                    return revitParameter.AsDouble();
                case StorageType.Integer:
                    return revitParameter.AsInteger();
                case StorageType.String:
                    return (object)revitParameter.AsString() ?? DBNull.Value;
                case StorageType.ElementId:
                    return (object)revitParameter.AsValueString() ?? DBNull.Value;
                default:
                    return DBNull.Value;
            }
        }
    }
}
