using System;
using System.Xml.Serialization;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Rebar.Helpper
{
    /// <summary>
    /// All four flags default to true, so a new filter lets every bar kind through Allow.
    /// </summary>
    public class RebarTypeFilter : System.ComponentModel.INotifyPropertyChanged
    {
        bool _structuralRebarStandart = true, _structuralRebarStirrupTie = true, _structuralAreaReinforcement = true, _structuralPathReinforcement = true;

        public RebarTypeFilter()
        {
        }
        /// <summary>
        /// Gets or sets if the measurement has to consider the standard structural rebars.
        /// </summary>
        public bool StructuralRebarStandart
        {
            get
            {
                return _structuralRebarStandart;
            }
            set
            {
                _structuralRebarStandart = value;

                // Turning standard rebars off also turns area and path off. Turning it back on
                // does not restore them.
                if (!value)
                    StructuralAreaAndPathReinforcement = false;

                OnPropertyChanged(nameof(StructuralRebarStandart));
                // ISStructuralAreaAndPathReinforcementEnabled mirrors this flag, so its binding
                // must be refreshed too.
                OnPropertyChanged(nameof(ISStructuralAreaAndPathReinforcementEnabled));
            }
        }
        /// <summary>
        /// Gets or sets if the measurement has to consider the stirrup tie rebars.
        /// </summary>
        public bool StructuralRebarStirrupTie
        {
            get
            {
                return _structuralRebarStirrupTie;
            }
            set
            {
                _structuralRebarStirrupTie = value;

                OnPropertyChanged(nameof(StructuralRebarStirrupTie));
            }
        }
        /// <summary>
        /// Gets or sets if the measurement has to consider the rebar in structural area system.
        /// </summary>
        public bool StructuralAreaReinforcement
        {
            get
            {
                return _structuralAreaReinforcement;
            }
            set
            {
                _structuralAreaReinforcement = value;

                OnPropertyChanged(nameof(StructuralAreaReinforcement));
            }
        }
        /// <summary>
        /// Gets or sets if the measurement has to consider the rebar in structural path system.
        /// </summary>
        public bool StructuralPathReinforcement
        {
            get
            {
                return _structuralPathReinforcement;
            }
            set
            {
                _structuralPathReinforcement = value;

                OnPropertyChanged(nameof(StructuralPathReinforcement));
            }
        }
        /// <summary>
        /// Gets or sets if the measurement has to consider the Structural Area and Path reinforcement.
        /// </summary>
        [XmlIgnore]
        public bool StructuralAreaAndPathReinforcement
        {
            get
            {
                // True if either flag is set. Example: area true and path false reads true, and
                // assigning false then clears both.
                return StructuralAreaReinforcement || StructuralPathReinforcement;
            }
            set
            {
                // Each of the two setters raises its own event before this one does, so listeners
                // see three notifications.
                StructuralAreaReinforcement = StructuralPathReinforcement = value;

                OnPropertyChanged(nameof(StructuralAreaAndPathReinforcement));
            }
        }
        /// <summary>
        /// <see langword="true"/> if the measurement has to consider the Structural Area and Path reinforcement, otherwise <see langword="false"/>.<br></br>
        /// If the <see cref="StructuralRebarStandart"/> is disabled this it is disabled as well.
        /// </summary>
        [XmlIgnore]
        public bool ISStructuralAreaAndPathReinforcementEnabled
        {
            get
            {
                return StructuralRebarStandart;
            }
        }
        /// <summary>
        /// Changed event invokes as soon as some property changes it's value. NOTE: Double invoke possibility.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            // Copying the handler to a local means an unsubscribe between the null check and the
            // call cannot leave a null delegate.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }
        public RebarTypeFilter GetCopy()
        {
            // MemberwiseClone also copies the PropertyChanged delegate, so it is cleared on the
            // copy to keep it from notifying the original's subscribers.
            RebarTypeFilter copy = (RebarTypeFilter)this.MemberwiseClone();
            copy.PropertyChanged = null;
            return copy;
        }
    }
}
