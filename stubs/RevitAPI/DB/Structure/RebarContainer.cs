// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Structure
{
    /// <summary>A container of rebar sets (items); the host gives the items (Items, a stand-in member).</summary>
    public partial class RebarContainer : Element, IEnumerable<RebarContainerItem>
    {
        private readonly RebarViewSettings _views = new RebarViewSettings();

        public List<RebarContainerItem> Items { get; } = new List<RebarContainerItem>();

        public void SetUnobscuredInView(View view, bool unobscured) => _views.SetUnobscured(view, unobscured);

        public IEnumerator<RebarContainerItem> GetEnumerator() => Items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
