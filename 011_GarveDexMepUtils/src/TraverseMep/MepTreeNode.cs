using Autodesk.Revit.DB;

namespace GarveDex.MepUtils.TraverseMep;

/// <summary>
/// An element of an MEP system, with the node it was reached from and the nodes reached from it.
/// </summary>
public class MepTreeNode : IMepTreeNode
{
    public MepTreeNode(ElementId elementId)
    {
        ElementId = elementId;
    }

    public ElementId ElementId { get; }

    public MepTreeNode Parent { get; set; }

    public List<MepTreeNode> ChildNodes { get; set; } = new List<MepTreeNode>();

    public Element GetNodeElement(Document doc)
    {
        return doc.GetElement(ElementId);
    }
}
