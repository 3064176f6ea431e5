/*
 * Bindable view model holding integer width W and height H, each raising change notification
 * through SetProperty.
 */
using GarveDex.Wpf.Extensions.Base;

namespace GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.UI.ViewModels
{
	public class ImageDimensionsViewModel : BindableBase
	{
		private int _w;

		private int _h;

		public int W
		{
			get
			{
				return _w;
			}

			set
			{
				this.SetProperty(ref _w, value, "W");
			}
		}

		public int H
		{
			get
			{
				return _h;
			}

			set
			{
				this.SetProperty(ref _h, value, "H");
			}
		}
	}
}
