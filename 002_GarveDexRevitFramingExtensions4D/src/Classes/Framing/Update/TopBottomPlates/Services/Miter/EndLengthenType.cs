namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;

/// <summary>
/// Where the plane that a segment's end is lengthened to comes from.
/// </summary>
public enum EndLengthenType
{
    AutoCalculatedFromProfile,
    ExternallyLengthenedByOtherElements
}
