/*
 * Tree node linking a parent, child nodes and its Revit element in a document.
 */
namespace GarveDex.MepUtils.TraverseMep;

public interface IMepTreeNode
{
    MepTreeNode Parent { get; set; }

    List<MepTreeNode> ChildNodes { get; set; }

    Autodesk.Revit.DB.Element GetNodeElement(Autodesk.Revit.DB.Document doc);
}
