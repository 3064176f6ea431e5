// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.Exceptions
{
    /// <summary>Thrown when a document is changed while none of its transactions is open.</summary>
    public class ModificationOutsideTransactionException : System.InvalidOperationException
    {
        public ModificationOutsideTransactionException()
            : base("Attempt to modify the model outside of transaction.") { }
    }
}
