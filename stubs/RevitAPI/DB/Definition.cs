// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public abstract class Definition : APIObject
    {
        private readonly ForgeTypeId _dataType;

        protected Definition(string name, ForgeTypeId dataType = null)
        {
            Name = name;
            _dataType = dataType ?? new ForgeTypeId();
        }

        public string Name { get; }

        /// <summary>The spec of the parameter's values (empty when not known).</summary>
        public ForgeTypeId GetDataType() => _dataType;

        /// <summary>Stand-in: the group the parameter shows under; the host or a test gives it.</summary>
        public ForgeTypeId Group { get; set; } = new ForgeTypeId();

        public ForgeTypeId GetGroupTypeId() => Group;
    }
}
