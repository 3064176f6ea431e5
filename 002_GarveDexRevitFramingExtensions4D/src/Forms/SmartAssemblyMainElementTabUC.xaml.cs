/*
 * Code-behind for two XAML views: a window that exposes one frame end type property and raises a
 * change notification when it is set, and a plain user control with only its generated component
 * setup.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;


namespace GarveDex.Revit.FramingExtensions4D.Forms
{
    public partial class UserControl1 : Window, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            // Copying the handler first means a listener unsubscribing between the null check and
            // the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        FramingJoins.FrameEndType _endType = FramingJoins.FrameEndType._0Y2X;
        public FramingJoins.FrameEndType EndType
        {
            get { return _endType; }
            // Raises the notification on every assignment, even when the value is unchanged.
            set
            {
                _endType = value;
                RaisePropertyChanged("EndType");
            }
        }


        public UserControl1()
        {
            InitializeComponent();
        }
    }

    public partial class UserControl2 : System.Windows.Controls.UserControl
    {
        public UserControl2()
        {
            InitializeComponent();
        }
    }
}
