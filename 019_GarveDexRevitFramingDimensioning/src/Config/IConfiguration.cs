/*
 * Contract for a named configuration, exposing only a read-only Name.
 */
namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Config
{
    public interface IConfiguration
    {
        string Name { get; }
    }
}
