// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class View
    {
        /// <summary>The view's type and name, as the project browser shows them ("DetailSection: Detail Section A 1").</summary>
        public string Title => ViewType + ": " + Name;

        /// <summary>Moves the view's frame (and so its crop box) as its viewer is rotated or moved.</summary>
        internal void Move(Transform transform)
        {
            var old = Frame;
            Frame = transform.Multiply(Frame);
            Changed(() => Frame = old);
        }
    }
}
