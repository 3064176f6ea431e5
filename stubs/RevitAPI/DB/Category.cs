// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Text.RegularExpressions;

namespace Autodesk.Revit.DB
{
    /// <summary>A category of elements; a document holds one Category object per built-in category (Document.Settings.Categories).</summary>
    public class Category : APIObject
    {
        /// <summary>Stand-in: a category with the name given, or one made from the enum name ("OST_StructuralFraming" is "Structural Framing").</summary>
        public Category(BuiltInCategory builtInCategory, string name = null)
        {
            BuiltInCategory = builtInCategory;
            Id = new ElementId(builtInCategory);
            Name = name ?? Regex.Replace(builtInCategory.ToString().Replace("OST_", ""), "(?<=[a-z])(?=[A-Z])", " ");
        }

        public ElementId Id { get; }
        public string Name { get; set; }
        public BuiltInCategory BuiltInCategory { get; }
        public Category Parent { get; set; }

        /// <summary>Stand-in: settable; model categories take bound (project and shared) parameters.</summary>
        public bool AllowsBoundParameters { get; set; } = true;

        /// <summary>The subcategories (the host may add to them).</summary>
        public CategoryNameMap SubCategories { get; } = new CategoryNameMap();

        /// <summary>Whether the category shows in the view; the stand-in's views hide no category.</summary>
        public bool get_Visible(View view) => true;

        public static Category GetCategory(Document document, BuiltInCategory categoryId) => document.Settings.Categories[categoryId];

        public static Category GetCategory(Document document, ElementId categoryId) => document.Settings.Categories[(BuiltInCategory)categoryId.Value];

        /// <summary>Stand-in: the tag categories are the built-in categories named "...Tags".</summary>
        public bool IsTagCategory => BuiltInCategory.ToString().EndsWith("Tags");

        /// <summary>Stand-in: settable; a category is a model one unless set otherwise.</summary>
        public CategoryType CategoryType { get; set; } = CategoryType.Model;
    }
}
