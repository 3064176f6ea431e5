// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>The definition of a built-in (or project) parameter; its id is the built-in parameter's value.</summary>
    public partial class InternalDefinition : Definition
    {
        public InternalDefinition(string name, BuiltInParameter builtInParameter = BuiltInParameter.INVALID, ForgeTypeId dataType = null) : base(name, dataType)
        {
            BuiltInParameter = builtInParameter;
        }

        public BuiltInParameter BuiltInParameter { get; }
        public ElementId Id => new ElementId(BuiltInParameter);
    }
}
