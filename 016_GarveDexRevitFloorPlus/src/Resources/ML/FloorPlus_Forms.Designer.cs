namespace GarveDex.Revit.FloorPlus.Resources.ML {
    /// <summary>
    ///   Класс ресурса со строгим типом для поиска локализованных строк и прочего.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class FloorPlus_Forms {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal FloorPlus_Forms() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, используемый этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GarveDex.Revit.FloorPlus.Resources.ML.FloorPlus_Forms", typeof(FloorPlus_Forms).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгим типом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string globalCaptionBottomPlate {
            get {
                return ResourceManager.GetString("globalCaptionBottomPlate", resourceCulture);
            }
        }
        
        internal static string globalCaptionBracing {
            get {
                return ResourceManager.GetString("globalCaptionBracing", resourceCulture);
            }
        }
        
        internal static string globalCaptionCommonSettings {
            get {
                return ResourceManager.GetString("globalCaptionCommonSettings", resourceCulture);
            }
        }
        
        internal static string globalCaptionFConnections {
            get {
                return ResourceManager.GetString("globalCaptionFConnections", resourceCulture);
            }
        }
        
        internal static string globalCaptionHeader {
            get {
                return ResourceManager.GetString("globalCaptionHeader", resourceCulture);
            }
        }
        
        internal static string globalCaptionKingStuds {
            get {
                return ResourceManager.GetString("globalCaptionKingStuds", resourceCulture);
            }
        }
        
        internal static string globalCaptionLConnection {
            get {
                return ResourceManager.GetString("globalCaptionLConnection", resourceCulture);
            }
        }
        
        internal static string globalCaptionLConnections {
            get {
                return ResourceManager.GetString("globalCaptionLConnections", resourceCulture);
            }
        }
        
        internal static string globalCaptionNoggings {
            get {
                return ResourceManager.GetString("globalCaptionNoggings", resourceCulture);
            }
        }
        
        internal static string globalCaptionObjectFraming {
            get {
                return ResourceManager.GetString("globalCaptionObjectFraming", resourceCulture);
            }
        }
        
        internal static string globalCaptionOpeningFraming {
            get {
                return ResourceManager.GetString("globalCaptionOpeningFraming", resourceCulture);
            }
        }
        
        internal static string globalCaptionSill {
            get {
                return ResourceManager.GetString("globalCaptionSill", resourceCulture);
            }
        }
        
        internal static string globalCaptionTConnection {
            get {
                return ResourceManager.GetString("globalCaptionTConnection", resourceCulture);
            }
        }
        
        internal static string globalCaptionTConnections {
            get {
                return ResourceManager.GetString("globalCaptionTConnections", resourceCulture);
            }
        }
        
        internal static string globalCaptionTopPlate {
            get {
                return ResourceManager.GetString("globalCaptionTopPlate", resourceCulture);
            }
        }
        
        internal static string globalCaptionVConnection {
            get {
                return ResourceManager.GetString("globalCaptionVConnection", resourceCulture);
            }
        }
        
        internal static string globalCaptionVerticalStuds {
            get {
                return ResourceManager.GetString("globalCaptionVerticalStuds", resourceCulture);
            }
        }
    }
}
