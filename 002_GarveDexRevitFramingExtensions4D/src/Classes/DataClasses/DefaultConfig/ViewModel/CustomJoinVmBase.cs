using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using GarveDex.Wpf.Extensions.EventsHandlers.WeakAction;
using Prism.Events;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// A configuration tab whose elements a custom connection (a block of frame elements) builds: its row
    /// "customJoinRuleParameter" holds the connection the user edits.
    /// </summary>
    public class CustomJoinVmBase : RuleParameterProviderBase
    {
        protected const string CustomJoinRuleParameterName = "customJoinRuleParameter";

        protected WallJoinType _connectionType;
        protected Document dvo;

        public CustomJoinVmBase(CustomConnectionBase customConnection, bool extendEndsEnabled, StudType studType,
            bool isInstanceConfiguration, TypesFilter typesFilter, Document doc, bool isReadOnly,
            IEventAggregator eventAggregator, WeakFunc<string, bool> elementBelongsPredicate,
            FrameOpeningType openingType, WallJoinType connectionType, bool isWindowToWindow)
        {
            CustomConnection = customConnection;
            StudsType = studType;
            IsInstanceConfiguration = isInstanceConfiguration;
            dvo = doc;
            ElementBelongsPredicate = elementBelongsPredicate;
            _connectionType = connectionType;
        }

        /// <summary>The connection the tab edits.</summary>
        public CustomConnectionBase CustomConnection { get; protected set; }

        /// <summary>True where the tab edits one frame's instance rather than the configuration.</summary>
        public bool IsInstanceConfiguration { get; protected set; }

        /// <summary>Tells whether an element (by its unique id) belongs to the frame being edited.</summary>
        public WeakFunc<string, bool> ElementBelongsPredicate { get; private set; }

        /// <summary>The name under which the tab's preview picture is found.</summary>
        public string ViewTagName { get; private set; }

        public void SetElementBelongsPredicate(WeakFunc<string, bool> elementBelongsPredicate)
        {
            ElementBelongsPredicate = elementBelongsPredicate;
        }

        public void SetViewTagName(string viewTagName)
        {
            ViewTagName = viewTagName;
        }

        public virtual void CreateCustomJoinRuleParameters(BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt, bool isReadOnly = true)
        {
            _ruleParameters.Remove(_ruleParameters.FindParameter(CustomJoinRuleParameterName));
            _ruleParameters.Add(new RuleParameterExtended
            {
                Name = CustomJoinRuleParameterName,
                Caption = Localization.GetString("globalCaptionCustomJoin"),
                ValueObject = CustomConnection,
                ReadOnly = isReadOnly,
                Group = GroupName
            });
        }

        /// <summary>Takes the connection the row holds now.</summary>
        public void UpdateCustomJoinParameters()
        {
            if (_ruleParameters.FindParameter(CustomJoinRuleParameterName)?.ValueObject is CustomConnectionBase connection)
                CustomConnection = connection;
        }
    }
}
