namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly
{
    /// <summary>
    /// The kind of elements an assembly is made of: a host's frames.
    /// </summary>
    public enum FrameAssemblyType
    {
        Frame
    }
}
