using System.Windows;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base
{
    /// <summary>
    /// A view model that is made with its view and shows it: ShowView shows the view as a dialog and gives its
    /// result; raising Close (CloseView) closes it.
    /// </summary>
    public class ViewModelFirstBase<TView> : ViewModelBaseForDetails where TView : Window
    {
        public ViewModelFirstBase(TView view)
        {
            View = view;
        }

        public TView View { get; }

        public bool ShowResult { get; set; }

        public virtual bool ShowView()
        {
            ShowResult = View.ShowDialog() == true;
            return ShowResult;
        }
    }
}
