/*
 * Describes one view position for dimensioning: whether dimensions are created there, whether they
 * are joined between positions, and a localized label derived from Position.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Revit.FramingExtensions4D.Annotations;

public class DimensionSideAndJoinBetweenItem : INotifyPropertyChanged
{
    /// <summary>
    /// Public field without change notification; Name is computed from it, so setting a new
    /// Position raises no PropertyChanged for Name.
    /// </summary>
    public DimensionElementsInViewPosition Position;

    private bool _createDimensions;
    public bool CreateDimensions
    {
        get
        {
            return this._createDimensions;
        }
        set
        {
            this._createDimensions = value;
            this.OnPropertyChanged(nameof(CreateDimensions));
        }
    }
    /// <summary>
    /// Auto-property that raises no PropertyChanged, unlike CreateDimensions.
    /// </summary>
    public bool JoinDimensionsBetweenPositions { get; set; }

    //ak je nastaveny name v konstruktore, tak pri deserializacii je nacitane aj XML name
    [System.Xml.Serialization.XmlIgnore]
    public string Name
    {
        get
        {
            switch (Position)
            {
                case DimensionElementsInViewPosition.Front:
                    {
                        return Ac.Mui.Localization.GetString("labelFrontElementsInView");

                    }

                case DimensionElementsInViewPosition.Back:
                    {
                        return Ac.Mui.Localization.GetString("labelBackElementsInView");

                    }
                case DimensionElementsInViewPosition.Side:
                    {
                        return Ac.Mui.Localization.GetString("labelSideElementsInView");

                    }

                default:

                    {
                        // Positions without a localized label show the enum member name.
                        return Position.ToString();
                    }
            }
        }
    }

    public DimensionSideAndJoinBetweenItem()
    {

    }

    public event PropertyChangedEventHandler PropertyChanged;
    [NotifyPropertyChangedInvocator]
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        // Raised only from the CreateDimensions setter, which passes the property name explicitly.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
