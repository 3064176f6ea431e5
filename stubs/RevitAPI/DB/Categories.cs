// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>The categories of a document, made on first use, one per built-in category.</summary>
    public partial class Categories : APIObject, IEnumerable
    {
        private readonly Dictionary<BuiltInCategory, Category> _items = new Dictionary<BuiltInCategory, Category>();

        public Category this[BuiltInCategory categoryId]
        {
            get
            {
                if (categoryId == BuiltInCategory.INVALID || !Enum.IsDefined(typeof(BuiltInCategory), categoryId)) return null;
                if (!_items.TryGetValue(categoryId, out var category)) _items[categoryId] = category = new Category(categoryId);
                return category;
            }
        }

        public int Size => _items.Count;

        public IEnumerator GetEnumerator() =>
            Enum.GetValues(typeof(BuiltInCategory)).Cast<BuiltInCategory>().Where(c => c != BuiltInCategory.INVALID).Select(c => this[c]).GetEnumerator();
    }
}
