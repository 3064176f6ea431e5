// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Drawing;

namespace Autodesk.Revit.DB
{
    public partial class ElementType : Element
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
    }
}
