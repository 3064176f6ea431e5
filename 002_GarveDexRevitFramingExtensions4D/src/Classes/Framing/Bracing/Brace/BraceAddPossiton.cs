namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace
{
    /// <summary>
    /// Where in the depth of the frame layer an element is added: at its centre or flush with one of its faces.
    /// </summary>
    public enum BraceAddPossiton
    {
        ToCenter,
        ToExterior,
        ToInterior,
    }
}
