/*
 * Extends the frame configuration with ThicknessApi, which is XML-ignored and so is back at -1
 * after deserialization until set again. The full constructor passes no display name, so
 * DisplayName falls back to Name.
 */
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using System.Xml.Serialization;

namespace Ac.Revit.Framing4D.UI.ViewModels
{

    /// <summary>
    /// Base calss for storage of smart wall configuration
    /// </summary>
    public class FrameConfigurationBaseSmartWalls : FrameConfigurationBase
    {
        public FrameConfigurationBaseSmartWalls()
        {

        }

        public FrameConfigurationBaseSmartWalls(string name,string guid, ConfigurationType configurationType,int structuralMaterialType, double thicknessApi) :base(name,guid, configurationType,structuralMaterialType)
        {
            ThicknessApi = thicknessApi;
        }
        [XmlIgnore]
        public double ThicknessApi = -1;

    }
}
