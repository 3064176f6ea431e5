// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class FamilySymbol : ElementType
    {
        private bool _isActive;

        /// <summary>Stand-in: settable so the host can give the type its family.</summary>
        public Family Family { get; set; }

        public bool IsActive => _isActive;

        public void Activate()
        {
            if (_isActive) return;
            _isActive = true;
            Changed(() => _isActive = false);
        }
    }
}
