/*
 * Holds which views (front, side, back) to create for a section, keeping front selected whenever
 * side or back is chosen. SettingsChangeed reacts to a change notification by recomputing
 * IsMainGeomentryFrontReadOnly and forcing Front on. Copies come from either the copy constructor
 * or GetCopy, which differ in what they carry over.
 */
using System.ComponentModel;
using System.Xml.Serialization;

/// <summary>
/// VM for visibility creation in views
/// </summary>
public class VisibilityVM : INotifyPropertyChanged
{
    private bool _back;
    private bool _front = true;
    private bool _side = true;
    /// <summary>
    /// VM construtor
    /// </summary>
    public VisibilityVM()
    {
    }
    private bool _isMainGeomentryFrontEnabled = true;
    /// <summary>
    /// Copy VM constructo
    /// </summary>
    /// <param name="from"></param>
    public VisibilityVM(VisibilityVM from)
    {
        // Copies the three views and the precast flag but not IsMainGeomentryFrontReadOnly, which
        // keeps its default true. No handler has subscribed yet, so the events these setters raise
        // reach no one.
        this.Back = from.Back;
        this.Front = from.Front;
        this.Side = from.Side;
        this.IncludePrecastConcreateToConreate = from.IncludePrecastConcreateToConreate;
    }

    public bool Front
    {
        get
        {
            return this._front;
        }
        set
        {
            this._front = value;
            this.OnPropertyChanged("Front");
        }
    }
    public bool Side
    {
        get
        {
            return this._side;
        }
        set
        {
            this._side = value;
            this.OnPropertyChanged("Side");
        }
    }
    public bool Back
    {
        get
        {
            return this._back;
        }
        set
        {
            this._back = value;
            this.OnPropertyChanged("Back");
        }
    }
    public bool IncludePrecastConcreateToConreate { get; set; }
    public event PropertyChangedEventHandler PropertyChanged;
    protected void OnPropertyChanged(string name)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
    [XmlIgnore]
    public bool IsMainGeomentryFrontReadOnly
    {
        get
        {
            return _isMainGeomentryFrontEnabled;
        }
        set
        {
            _isMainGeomentryFrontEnabled = value;
            OnPropertyChanged("IsMainGeomentryFrontReadOnly");
        }
    }

    /// <summary>
    /// Chnage section settings
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void SettingsChangeed(object sender, PropertyChangedEventArgs e)
    {
        try
        {
            // With neither side nor back chosen, the front choice is unlocked. Otherwise, for
            // example with Side false, Back true and Front false, the flag becomes true and Front
            // is set true. The guards raise each event only on a real change, so if this handler
            // listens to its own PropertyChanged, the second pass changes nothing and the
            // recursion stops.
            if (!Side && !Back)
            {
                if (IsMainGeomentryFrontReadOnly)
                {
                    IsMainGeomentryFrontReadOnly = false;
                }
            }
            else
            {
                if (!IsMainGeomentryFrontReadOnly)
                {
                    IsMainGeomentryFrontReadOnly = true;
                }
                if (!Front)
                {
                    Front = true;
                }

            }
        }
        catch
        {
        }
    }
    /// <summary>
    /// Method which return new instance of visibility VM
    /// </summary>
    /// <returns></returns>
    public VisibilityVM GetCopy()
    {
        // The shallow clone copies every field, including the read-only flag. Clearing
        // PropertyChanged stops the copy from notifying the original's subscribers.
        var copy = (VisibilityVM)this.MemberwiseClone();
        copy.PropertyChanged = null;
        return copy;
    }
}
