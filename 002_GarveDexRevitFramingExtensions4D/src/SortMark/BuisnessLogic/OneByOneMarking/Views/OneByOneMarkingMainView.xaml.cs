#region NameSpaces

using Mui = Ac.Mui;
using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.ViewModels;
using GarveDex.Wpf.Preload;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

#region

using GarveDex.Wpf.Extensions.Base;

#endregion

#endregion

namespace GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Views;

/// <summary>
/// Представление пошаговой маркировки элементов
/// </summary>
public partial class OneByOneMarkingMainView : Window
{
    #region Constructors

    /// <summary>
    /// Выполняет инициализацию нового представления
    /// </summary>
    /// <param name="viewModel">Модель представления.</param>
    public OneByOneMarkingMainView(OneByOneMarkingViewModel viewModel)
    {
        Preloader.Load();
        viewModel.ParentUIWindow = this;
        DataContext = viewModel;

        this.Closing += this.ViewClosing;

        // Показывает представление при загрузке представления.
        Loaded += this.MainView_Loaded;

        viewModel.Close += this.CloseView;

        InitializeComponent();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Обрабатывает событие загрузки представления.
    /// </summary>
    /// <param name="sender">Источник события.</param>
    /// <param name="e">Описатель события.</param>
    private void MainView_Loaded(object sender, RoutedEventArgs e)
    {
        ((ViewModelBaseWithUIValidation)this.DataContext).ViewLoaded();

        this.Loaded -= this.MainView_Loaded;
    }

    /// <summary>
    /// Метод обработки события закрытия представления.
    /// </summary>
    /// <param name="sender">Источник события.</param>
    /// <param name="e">Описатель события.</param>
    private void ViewClosing(object sender, CancelEventArgs e)
    {
        var viewModel = (ViewModelBaseWithUIValidation)this.DataContext;

        if (!viewModel.CanClose(null))
        {
            e.Cancel = true;
            return;
        }

        viewModel.Close -= this.CloseView;
        viewModel.CloseView(true);
    }

    /// <summary>
    /// Закрывает представление.
    /// </summary>
    private void CloseView(bool dialogResult)
    {
        (this.DataContext as ViewModelBaseWithUIValidation)?.Dispose();
        ((ViewModelBaseWithUIValidation)this.DataContext).Close -= this.CloseView;
        this.Close();
    }

    #endregion
}
