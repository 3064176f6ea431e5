/*
 * Wraps a host element in a FrameVectorBase built from the host object. Any other element gives
 * null.
 */
using Autodesk.Revit.DB;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.GeometryAnalyzer.ValueObjects;
using GarveDex.GeometryAnalyzer.Utils;

namespace GarveDex.GeometryAnalyzer.Providers.FrameVectorsProviders;

public class FloorFrameVectorsProvider : IValueProvider<Element, FrameVectorBase>
{
    public FrameVectorBase Provide(Element item)
    {
        if (item is HostObject)
        {
            return new FrameVectorBase(item as HostObject);   
        }

        return null;
    }
}
