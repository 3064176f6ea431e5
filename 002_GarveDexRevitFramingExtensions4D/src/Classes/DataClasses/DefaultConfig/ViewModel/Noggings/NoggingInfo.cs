using System.Reflection;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

/// <summary>
/// The stored settings of one row of noggings in a frame configuration: their type, whether they are inserted and in
/// which bays.
/// </summary>
public class NoggingInfo : CommonTypeInfoBase
{
    public bool InsertNoggings { get; set; }

    public bool UseShortNoggings { get; set; }

    public BayType BayType { get; set; }

    public int NumberOfBays { get; set; }

    public bool RotateBySlope { get; set; }

    public ExternalInternalType ExternalInternalType { get; set; }

    public bool ThisElementsSplitsOtherNoggings { get; set; }

    public bool OtherElementsSplitsThisNogging { get; set; }

    /// <summary>The noggings are placed as siding is.</summary>
    public bool ActAsSiding { get; set; }

    public NoggingInfo() { }

    /// <summary>Takes every setting of <paramref name="fromBase"/>.</summary>
    protected void CopyFields(NoggingInfo fromBase)
    {
        foreach (var property in typeof(NoggingInfo).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            property.SetValue(this, property.GetValue(fromBase));
    }

    /// <summary>The two arrays that place the noggings.</summary>
    public ArrayNoggings Array1 { get; set; } = new ArrayNoggings();

    public ArrayNoggings Array2 { get; set; } = new ArrayNoggings();
}
