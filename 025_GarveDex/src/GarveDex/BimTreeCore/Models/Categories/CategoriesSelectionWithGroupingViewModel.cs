using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Common.Model;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.ElementExtentions;
using GarveDex.Wpf.Extensions.Base;

namespace GarveDex.BimTreeCore.Models.Categories
{
    /// <summary>
    /// The choice of categories from those of the model, grouped by their kind (model, annotation, analytical).
    /// </summary>
    public class CategoriesSelectionWithGroupingViewModel : BindableBase
    {
        private List<DisplayModel<Category>> _allCategories = new List<DisplayModel<Category>>();

        /// <summary>
        /// The view model of the categories the provider gives (those the filter takes, where given), those given as
        /// selected chosen.
        /// </summary>
        public static CategoriesSelectionWithGroupingViewModel InitFull(DocumentContainer docH,
            IProvider<List<DisplayModel<Category>>> categoriesProvider, List<Category> selectedCategories, Predicate<Category> categoryFilter)
        {
            var vm = new CategoriesSelectionWithGroupingViewModel
            {
                _allCategories = categoriesProvider.Provide().FindAll(x => categoryFilter?.Invoke(x.Value) ?? true)
            };
            vm._allCategories.ForEach(x => x.IsSelected = selectedCategories?.Any(c => c.Id == x.Value.Id) == true);
            return vm;
        }

        public bool OnlyOneCategory { get; set; }

        public bool AnnotationCategoriesVisible { get; set; } = true;

        public bool AnalyticalModelCategoriesVisible { get; set; } = true;

        /// <summary>The categories offered: the annotation and analytical ones only where visible.</summary>
        public List<DisplayModel<Category>> Categories => _allCategories.FindAll(x =>
            (AnnotationCategoriesVisible || x.Value.CategoryType != CategoryType.Annotation)
            && (AnalyticalModelCategoriesVisible || x.Value.CategoryType != CategoryType.AnalyticalModel));

        public List<Category> SelectedCategories => Categories.Where(x => x.IsSelected).Select(x => x.Value).ToList();
    }
}
