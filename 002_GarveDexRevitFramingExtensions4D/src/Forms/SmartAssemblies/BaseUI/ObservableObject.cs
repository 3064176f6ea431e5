/*
 * A minimal INotifyPropertyChanged base: CallerMemberName fills the name, so calling
 * OnPropertyChanged() inside a setter reports that property.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.BaseUI;

public class ObservableObject : INotifyPropertyChanged
{
  public event PropertyChangedEventHandler PropertyChanged;
  public void OnPropertyChanged([CallerMemberName] string propertyName = null)
  {
    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
  }
}
