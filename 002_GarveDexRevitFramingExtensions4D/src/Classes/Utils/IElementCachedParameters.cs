/*
 * Describes reading and writing parameter values per element and parameter name. The read takes a
 * Func<object> factory and reports through an out flag whether the parameter exists, and the write
 * takes that flag back.
 */
using Autodesk.Revit.DB;
using System;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Utils
{
    public interface IElementCachedParameters
    {
        object GetCachedParameterValue(Element element , string parameterName , Func<object> factory , out bool parameterExists);

        void SetCachedParameterValue(Element element , string parameterName , object value , bool parameterExistsOnElement);
    }
}
