// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>A test of an element; an inverted filter passes the elements the test refuses.</summary>
    public abstract partial class ElementFilter : System.IDisposable
    {
        protected ElementFilter(bool inverted = false) { Inverted = inverted; }

        private bool Inverted { get; }

        public bool PassesFilter(Element element) => element != null && Test(element) != Inverted;

        public bool PassesFilter(Document document, ElementId id) => PassesFilter(document.GetElement(id));

        /// <summary>The test itself, before inversion.</summary>
        protected abstract bool Test(Element element);

        public void Dispose() { }
    }
}
