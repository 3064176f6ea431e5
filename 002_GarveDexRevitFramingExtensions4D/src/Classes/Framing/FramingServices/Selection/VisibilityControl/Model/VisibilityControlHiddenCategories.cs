/*
 * Keeps a user-editable, persisted list of Revit built-in categories and temporarily hides the
 * checked ones in a view. Create loads the XML settings, seeding six default categories when none
 * exist, and each entry becomes an item whose IsSelected change reapplies hiding through the main
 * model and saves again. OnMainModelChanged supplies that main model, enables the picker command
 * and applies the current selection at once. ToggleCategoryVisibility is the action run by the
 * main model, passing the checked categories to its temporary-hide coordinator.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using GarveDex.BimTreeCore.ViewModels.BIM;
using GarveDex.CollectionExtensions;
using GarveDex.Revit.FramingExtensions4D.Classes.Library;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Wpf.Extensions.Base;
using GarveDex.Wpf.Extensions.EventsHandlers;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Selection.VisibilityControl.Model;

/// <summary>
/// Serialized state: the category entries with their checked flags, plus whether the panel is
/// expanded.
/// </summary>
public class VisibilityControlHiddenCategories
{
    public List<MultiSelectItemModel<BuiltInCategory>> Categories { get; set; } = new();

    public bool IsExpandedInUi { get; set; }
}

public class VisibilityControlHiddenCategoriesViewModel :
    MultiSelectItemsWithColumnCaptionsObservable<BuiltInCategory>
{
    private readonly VisibilityControlHiddenCategories _model;
    private QuickHideRepresenterModel _mainModel;
    /// <summary>
    /// Source key under which this list's categories are registered with the temporary-hide
    /// coordinator.
    /// </summary>
    private const string TemporaryHideSourceCategories = "VisibilityCategories";

    public bool IsExpandedInUi
    {
        // Without a model the panel reads as collapsed, and setting the value does nothing.
        get => _model?.IsExpandedInUi ?? false;
        set
        {
            if (_model != null)
            {
                _model.IsExpandedInUi = value;
                OnPropertyChanged(nameof(IsExpandedInUi));
            }
        }
    }

    // Loads the persisted settings and wraps them in a view model.
    public static VisibilityControlHiddenCategoriesViewModel Create()
    {
        return new VisibilityControlHiddenCategoriesViewModel(GetSettings());
    }

    public ICommand SelectCategoriesCommand { get; set; } = new RelayCommand(o => { });

    public VisibilityControlHiddenCategoriesViewModel(VisibilityControlHiddenCategories model)
    {
        _model = model;

        _model.Categories.ForEach(x =>
        {
            // Display names are recomputed from each category with LabelUtils on every load.
            x.DisplayName = LabelUtils.GetLabelFor(x.Item);
        });

        DisplayColumnCaption = string.Empty;
        SelectColumnCaption = Utils.FramingLocalizationUtils.GetString("labelMeasure");
        Items = new ObservableCollection<MultiSelectItemModel<BuiltInCategory>>(_model.Categories);

        // Subscribes through a weak handler with its own unsubscribe callback, so from then on
        // every selection change reapplies hiding and saves.
        Items.ForEachExt(item => { item.PropertyChanged += EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(IsSelectedChanged, h => item.PropertyChanged -= h); });
    }

    private void IsSelectedChanged(object sender, PropertyChangedEventArgs e)
    {
        // Only IsSelected changes act; any other property change of an item is ignored.
        if (e.PropertyName == nameof(MultiSelectItemModel<BuiltInCategory>.IsSelected) &&
            sender is MultiSelectItemModel<BuiltInCategory>)
        {
            _mainModel.Execute("Hide Category", ToggleCategoryVisibility);

            PersistSettings();
        }
    }

    /// <summary>
    /// Se utiliza para sobreescribir el MainModel(Llamar a la ventana de seleccion de categorias, etc)
    /// </summary>
    /// <param name="mainModel"></param>
    public void OnMainModelChanged(QuickHideRepresenterModel mainModel)
    {
        _mainModel = mainModel;

        // Replaces the no-op placeholder command once a main model exists, and raises a change
        // notification so bindings pick up the new instance.
        SelectCategoriesCommand = new RelayCommand(OnSelectCategories);
        OnPropertyChanged(nameof(SelectCategoriesCommand));

        _mainModel.Execute("Hide Category", ToggleCategoryVisibility);
    }

    private void OnSelectCategories(object obj)
    {
        if (_mainModel != null)
        {

            // The picker receives the current categories as long ids and returns the list of
            // categories to keep.
            var currentCategories = Items.Select(x => (long)x.Item).ToList();

            var newCategories = _mainModel.ExecuteSelectCategoriesCommand(currentCategories);

            OnCategoriesCollectionEdit(newCategories);


        }
    }

    private void OnCategoriesCollectionEdit(List<BuiltInCategory> categoriesToMaintain)
    {
        // Removed entries are deselected first, so their change handlers reapply hiding without
        // them before they leave Items; new categories are then appended unselected with the same
        // weak handler. Example: Items {Doors checked, Walls} and keep {Walls, Floors} gives Doors
        // unchecked and removed, Floors added, and Items {Walls, Floors}, which is copied to the
        // model and saved.
        Items.Where(x => !categoriesToMaintain.Contains(x.Item) && x.IsSelected).ForEachExt(x => x.IsSelected = false);
        foreach (var item in Items.Where(x => !categoriesToMaintain.Contains(x.Item)).ToList())
        {
            Items.Remove(item);
        }

        categoriesToMaintain.Where(x => Items.All(y => y.Item != x)).ForEachExt(x =>
        {

            var newItem = new MultiSelectItemModel<BuiltInCategory>(false, LabelUtils.GetLabelFor(x), x);
            newItem.PropertyChanged += EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(IsSelectedChanged, h => newItem.PropertyChanged -= h);
            Items.Add(newItem);
        });

        OnPropertyChanged(nameof(Items));
        _model.Categories = Items.ToList();
        PersistSettings();
    }

    private void PersistSettings()
    {
        // Entries with the same category are collapsed before writing.
        _model.Categories = _model.Categories.DistinctByExt(x => x.Item).ToList();
        ApplicationData.SerializeXml(_model, "VisibilityControlHiddenCategories.xml");
    }

    #region GetSettings
    private static VisibilityControlHiddenCategories GetSettings()
    {
        // If deserialization gives nothing of this type, a fresh empty model is used; duplicates
        // are then removed.
        var result = ApplicationData.DeserializeXml(typeof(VisibilityControlHiddenCategories), "VisibilityControlHiddenCategories.xml") as
            VisibilityControlHiddenCategories ?? new VisibilityControlHiddenCategories();
        result.Categories = result.Categories.DistinctByExt(x => x.Item).ToList();

        // An empty list, as on first use, is seeded with six common categories, all unselected.
        if (result.Categories.Any() == false)
        {
            result.Categories.AddRange(new MultiSelectItemModel<BuiltInCategory>[]
            {
                new(false, LabelUtils.GetLabelFor(BuiltInCategory.OST_Doors), BuiltInCategory.OST_Doors),
                new(false, LabelUtils.GetLabelFor(BuiltInCategory.OST_StructuralFraming), BuiltInCategory.OST_StructuralFraming),
                new(false, LabelUtils.GetLabelFor(BuiltInCategory.OST_Walls), BuiltInCategory.OST_Walls),
                new(false, LabelUtils.GetLabelFor(BuiltInCategory.OST_Windows), BuiltInCategory.OST_Windows),
                new(false, LabelUtils.GetLabelFor(BuiltInCategory.OST_Floors), BuiltInCategory.OST_Floors),
                new(false, LabelUtils.GetLabelFor(BuiltInCategory.OST_Roofs), BuiltInCategory.OST_Roofs),

            });
        }

        return result;
    }
    #endregion

    public void ToggleCategoryVisibility(Autodesk.Revit.DB.View view)
    {
        try
        {
            if (view == null) return;

            // Distinct drops duplicate ids; the whole checked set is handed over under this list's
            // source key, and any exception is swallowed here.
            var categories = Items
                .Where(x => x.IsSelected)
                .Select(x => new ElementId(x.Item))
                .Distinct()
                .ToList();

            _mainModel?.TemporaryHideCoordinator.SetHiddenCategories(view, TemporaryHideSourceCategories, categories);
        }
        catch
        {
            // ignore
        }

    }

    #region ResetTemporaryHidden
    private RelayCommand _resetTemporaryHiddenCommand;

    /// <summary>
    /// Created once on first access and always executable.
    /// </summary>
    public RelayCommand ResetTemporaryHiddenCommand
        => _resetTemporaryHiddenCommand ??= new RelayCommand(
            param => ResetTemporaryHidden(),
            param => CanResetTemporaryHidden());

    public void ResetTemporaryHidden()
    {
        try
        {
            // Each deselection fires IsSelectedChanged, which reapplies hiding and saves; the main
            // model's reset still runs if this loop throws.
            foreach (var item in Items.Where(x => x.IsSelected).ToList())
            {
                item.IsSelected = false;
            }
        }
        catch (System.Exception)
        {
        }

        try
        {
            _mainModel.ResetTemporaryHidden(true);
        }
        catch
        {
            // ignore
        }
    }

    private bool CanResetTemporaryHidden()
    {
        return true;
    }
    #endregion
}
