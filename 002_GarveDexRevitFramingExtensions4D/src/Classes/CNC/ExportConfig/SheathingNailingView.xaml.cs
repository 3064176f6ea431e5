namespace GarveDex.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
	#region USING DIRECTIVES

	using System;
	using System.Windows;
	using System.Windows.Controls;

	#endregion

	/// <summary>
	/// Interaction logic for SheatingNailingView.xaml
	/// </summary>
	public  partial class SheatingNailingView
	{
		#region CONSTRUCTORS

		/// <summary>
		/// Initializes a new instance of the <see cref="SheatingNailingView"/> class.
		/// </summary>
		public SheatingNailingView()
		{
			try
			{
				InitializeComponent();
			}
			catch (Exception) { throw; }
		}

		#endregion
	}
}
