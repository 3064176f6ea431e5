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
    internal class FloorPlus {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal FloorPlus() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, используемый этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GarveDex.Revit.FloorPlus.Resources.ML.FloorPlus", typeof(FloorPlus).Assembly);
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
        
        internal static string cChangeFramingToDefault {
            get {
                return ResourceManager.GetString("cChangeFramingToDefault", resourceCulture);
            }
        }
        
        internal static string cDefaultConfig {
            get {
                return ResourceManager.GetString("cDefaultConfig", resourceCulture);
            }
        }
        
        internal static string cFrameFloors {
            get {
                return ResourceManager.GetString("cFrameFloors", resourceCulture);
            }
        }
        
        internal static string cModifyFraming {
            get {
                return ResourceManager.GetString("cModifyFraming", resourceCulture);
            }
        }
        
        internal static string cModifyJoin {
            get {
                return ResourceManager.GetString("cModifyJoin", resourceCulture);
            }
        }
        
        internal static string cModifyJoinFraming {
            get {
                return ResourceManager.GetString("cModifyJoinFraming", resourceCulture);
            }
        }
        
        internal static string messageCreatingFrame {
            get {
                return ResourceManager.GetString("messageCreatingFrame", resourceCulture);
            }
        }
        
        internal static string messageCreatingMultipleFrames {
            get {
                return ResourceManager.GetString("messageCreatingMultipleFrames", resourceCulture);
            }
        }
        
        internal static string messageSelectFloor {
            get {
                return ResourceManager.GetString("messageSelectFloor", resourceCulture);
            }
        }
        
        internal static string messageSelectSingleFloor {
            get {
                return ResourceManager.GetString("messageSelectSingleFloor", resourceCulture);
            }
        }
    }
}
