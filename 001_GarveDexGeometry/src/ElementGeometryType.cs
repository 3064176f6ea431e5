/*
 * Lists kinds of element geometry: undefined, solid or instance.
 */
namespace GarveDex.Geometry;

public enum ElementGeometryType
{
    Undefined,
    Solid,
    Instance
}
