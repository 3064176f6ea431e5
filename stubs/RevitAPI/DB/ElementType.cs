// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Drawing;
using System;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ElementType : Element
    {
        private string _familyName = "";

        /// <summary>The family's name for a family type; for system types the name the host gave (stand-in setter).</summary>
        public string FamilyName
        {
            get => (this as FamilySymbol)?.Family?.Name ?? _familyName;
            set => _familyName = value ?? "";
        }

        /// <summary>Previews are rendered by Revit: the stand-in's types have none (null).</summary>
        public Bitmap GetPreviewImage(Size size) => null;

        /// <summary>
        /// A new type of the same class and family (category and parameters copied) under the name given, added to
        /// the document; a name that the family's types already use is refused.
        /// </summary>
        public ElementType Duplicate(string name)
        {
            if (string.IsNullOrWhiteSpace(name) || Document.Elements.OfType<ElementType>()
                    .Any(x => x.GetType() == GetType() && x.FamilyName == FamilyName && x.Name == name))
                throw new ArgumentException("The name is already in use for this element type.", nameof(name));

            var copy = (ElementType)CopyWith(Transform.Identity);
            copy.Name = name;
            return Document.New(copy);
        }
    }
}
