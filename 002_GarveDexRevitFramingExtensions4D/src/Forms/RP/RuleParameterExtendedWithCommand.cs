using System.Windows.Input;
using System.Xml.Serialization;

namespace GarveDex.Revit.FramingExtensions4D.Forms.RP;

/// <summary>
/// It adds a button at the end of validation error caption
/// </summary>
public class RuleParameterExtendedWithCommand : RuleParameterExtended
{
    private string _commandCaption; 
    /// <summary>
    /// Not serialized; it must be set again after deserialization.
    /// </summary>
    [XmlIgnore]
    public ICommand Command { get; set; }
        
    public string CommandCaption
    {
        get => _commandCaption;
        set
        {
            _commandCaption = value;
            OnPropertyChanged(nameof(CommandCaption));
        }
    }
        
}
