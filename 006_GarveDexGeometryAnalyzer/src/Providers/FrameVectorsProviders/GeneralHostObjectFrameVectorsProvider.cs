/*
 * Host elements get a FrameVectorBase built from the host object itself, and every other element
 * kind gives null.
 */
using Autodesk.Revit.DB;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.GeometryAnalyzer.ValueObjects;

namespace GarveDex.GeometryAnalyzer.Providers.FrameVectorsProviders;

public class GeneralHostObjectFrameVectorsProvider : IValueProvider<Element, FrameVectorBase>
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
