/*
 * Holds a Revit plane, a lengthen kind and optional serialized settings. The plane is fixed at
 * construction, either passed in or built from a normal and an origin, while the kind stays
 * writable. The static factory builds an externally lengthened instance at a shifted point.
 */
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using Autodesk.Revit.DB;
using System.Linq;
using System.Text.Json.Serialization;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;

public class EndLengthen
{
    public AdditionalSerializableSettingsBase Settings { get; set; }

    public EndLengthen(Plane plane, EndLengthenType lengthenType = EndLengthenType.AutoCalculatedFromProfile )
    {
        Plane = plane;
        LengthenType = lengthenType;
    }

    public EndLengthen(XYZ normal, XYZ origin, EndLengthenType lengthenType = EndLengthenType.AutoCalculatedFromProfile)
    {
        Plane = Plane.CreateByNormalAndOrigin(normal, origin);
        LengthenType = lengthenType;
    }

    public EndLengthenType LengthenType;
    public readonly Plane Plane;

    /// <summary>
    /// Returns a new EndLengthen whose plane lies the given distance along the normal from the origin,
    ///     marked as lengthened by other elements
    /// </summary>
    public static EndLengthen CreateOrSetToPoint(EndLengthen endLengthen, XYZ origin, XYZ normal, double distance)
    {
        // The origin moves distance units along normal: origin (0,0,0), normal (1,0,0) and
        // distance 2 give (2,0,0), and a negative distance moves the other way.
        var newOrigin = origin + normal * distance; 
        return new EndLengthen(normal, newOrigin, EndLengthenType.ExternallyLengthenedByOtherElements);
    }

    public void SetSetting<T>(string key, T value)
    {
        // Settings stays null until the first key is stored.
        if (Settings == null) Settings = new AdditionalSerializableSettingsBase();

        Settings.SetSerializedSetting(key, value);
    }
}
