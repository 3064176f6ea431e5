// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A sheet: its number, unique in the document, and the viewports placed on it.</summary>
    public partial class ViewSheet : View
    {
        private string _sheetNumber = "";

        public ViewSheet() { ViewType = ViewType.DrawingSheet; }

        public string SheetNumber
        {
            get => _sheetNumber;
            set
            {
                if (Document != null && Document.Elements.OfType<ViewSheet>().Any(s => s != this && s.SheetNumber == value))
                    throw new ArgumentException("The sheet number is already in use.");
                var old = _sheetNumber;
                _sheetNumber = value;
                Changed(() => _sheetNumber = old);
            }
        }

        public ICollection<ElementId> GetAllViewports() =>
            Document.Elements.OfType<Viewport>().Where(v => v.SheetId == Id).Select(v => v.Id).ToList();

        public ISet<ElementId> GetAllPlacedViews() =>
            new HashSet<ElementId>(Document.Elements.OfType<Viewport>().Where(v => v.SheetId == Id).Select(v => v.ViewId));

        /// <summary>A new sheet, numbered with the first whole number no sheet of the document has.</summary>
        internal static ViewSheet Create(Document document)
        {
            var numbers = new HashSet<string>(document.Elements.OfType<ViewSheet>().Select(s => s.SheetNumber));
            int number = 1;
            while (numbers.Contains(number.ToString())) number++;
            var sheet = new ViewSheet { _sheetNumber = number.ToString() };
            return Create(document, sheet, ViewType.DrawingSheet, ElementId.InvalidElementId, Transform.Identity, null, "Sheet");
        }
    }
}
