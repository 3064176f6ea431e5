/*
 * Holds one named frame configuration with its identifier, configuration type and structural
 * material, in a shape XmlSerializer can read and write. Name, Guid, Ct and the public
 * StrMaterialType field are serialized. DisplayName is XML-ignored and falls back to Name when no
 * display name was given. GetNone builds the placeholder entry, whose name is the description of
 * ConfigurationType.NONE.
 */
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using System.Xml.Serialization;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using Autodesk.Revit.DB.Structure;

namespace Ac.Revit.Framing4D.UI.ViewModels
{
    
    /// <summary>
    /// Base class for frame configuration
    /// </summary>
    public class FrameConfigurationBase
    {
        private string _name;
        private string _displayName;
        private string _guid;
        private ConfigurationType _ct;

        /// <summary>
        /// Parameterless constructor needed by XmlSerializer; it leaves StrMaterialType at its Wood
        /// initializer and all strings null.
        /// </summary>
        public FrameConfigurationBase()
        {

        }
        public FrameConfigurationBase(string name, string guid, ConfigurationType configurationType,int structuralMaterialType,string displayName = null)
        {
            _name = name;
            _guid = guid;
            Ct = configurationType;
            try
            {
                // An int cast to the enum keeps its numeric value even when no member matches, so
                // such codes are stored as they are.
                StrMaterialType = (StructuralMaterialType)structuralMaterialType;
            }
            catch
            {

            }
            _displayName = displayName;
        }

        public ConfigurationType Ct
        {
            get
            {
                return this._ct;
            }
            set
            {
                this._ct = value;
            }
        }

        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }

        /// <summary>
        /// Property which return name if displayname is not set
        /// </summary>
        [XmlIgnore]
        public string DisplayName
        {
            get
            {
             
                // A null, empty or whitespace display name falls back to Name. For example, Name
                // "Wall A" with display name "  " yields "Wall A".
                if (string.IsNullOrWhiteSpace(_displayName))
                {
                    return this.Name;
                }
                
                return _displayName;
            }
            set
            {
                this._displayName = value;
            }
        }
        public string Guid
        {
            get
            {
                return this._guid;
            }
            set
            {
                this._guid = value;
            }
        }

        public StructuralMaterialType StrMaterialType = StructuralMaterialType.Wood;

        public static FrameConfigurationBase GetNone()
        {
            // Guid "-1" and type NONE mark the placeholder; no display name is passed, so
            // DisplayName shows the NONE description.
            return new FrameConfigurationBase(GetNoneString(),"-1",
                ConfigurationType.NONE,0);
        }

        public static string GetNoneString()
        {
            return EnumHellper.GetDescription(ConfigurationType.NONE);
        }
    }

   
}
