/*
 * WPF user control whose code-behind only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.UI.Views
{

	public partial class NumberingPartSelectionView : UserControl
	{
		public NumberingPartSelectionView()
		{
			this.InitializeComponent();
		}
	}
}
