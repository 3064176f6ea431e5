/*
 * Stores string settings as named data slots on the current AppDomain, so code loaded into the
 * same domain shares them without passing objects around. SetValue and GetValue wrap
 * AppDomain.SetData and GetData and swallow exceptions. GetValue falls back to the caller's
 * default when a slot is empty or reading throws. The typed getters and setters only fix a key
 * name and a default. InitAppDomain seeds the product and sub-product names that ApplicationData's
 * path resolvers read, and the Is... checks compare those names with fixed strings.
 */
using System;

namespace GarveDex.Utilities.AppDomainUtils
{
    using GarveDex.ProgressBar;
    using Ac.Products;
    using GarveDex.Utilities.WebUtils;

    /// <summary>
    /// Has only static members; all state lives in the AppDomain slots and lasts as long as the
    /// domain.
    /// </summary>
    public class ConfigAppDomain
    {
        /// <summary>
        /// Public and writable, so reassigning it moves where both SetDesiredLanguage and
        /// GetDesiredLanguage store the value.
        /// </summary>
        public static string DesiredLanguageDomainKey = "SmartDockDesiredLanguage";

        /// <summary>
        /// Reads the LibraryPathFull slot, which no method here writes; an empty slot gives "".
        /// </summary>
        public static String GetComponentLibaryPathToMetricOrImperial()
        {
            return GetValue("PelreLiaRevitBidExtentionsH40.LibraryPathFull", "").ToString();
        }
        public static void SetComponentLibaryPath(string path)
        {
            try
            {
                SetValue("PelreLiaRevitBidExtentionsH40.LibraryPath", path);
            }
            catch
            {
            }
        }
        public static String GetComponentLibaryPath()
        {
            return GetValue("PelreLiaRevitBidExtentionsH40.LibraryPath","").ToString();
        }

        public static void SetComponentLibaryPathDomain(string path)
        {
            try
            {
                SetValue("GarveDex.Domain.LibraryPath", path);
            }
            catch
            {
            }
        }
        public static String GetComponentLibaryPathDomain()
        {
            try
            {
                return GetValue("GarveDex.Domain.LibraryPath", "").ToString();
            }
            catch
            {
            }
            return "";
        }

        public static String GetComponentDataFolderPathDomain()
        {
            try
            {
                return GetValue("Ac.Domain.DataFolderPath", "").ToString();
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// Storing null leaves the slot empty, after which GetValue returns the caller's default.
        /// </summary>
        public static void SetValue(String code, String value)
        {
            try
            {
                AppDomain.CurrentDomain.SetData(code, value);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Any non-null slot value is turned into text with ToString, so non-string data stored
        /// elsewhere is also returned as a string. An empty slot and a failed read both give
        /// defaulValue, which is null when omitted.
        /// </summary>
        public static String GetValue(String code, String defaulValue = null)
        {
            try
            {
                var obj = AppDomain.CurrentDomain.GetData(code);
                if (null != obj)
                {
                    return obj.ToString();
                }
                return defaulValue;
            }
            catch
            {
            }
            return defaulValue;
        }


     

        /// <summary>
        /// Exact, case-sensitive comparison with DOCUMENTATION under either sub-product key.
        /// </summary>
        public static bool IsSmartDocumentation()
        {
            if (ConfigAppDomain.GetValue("ApplicationData_SubProductH40", "") == "DOCUMENTATION")
                return true;
            if (ConfigAppDomain.GetValue("ApplicationData_SubProductH40CLT", "") == "DOCUMENTATION")
                return true;
            return false;
        }

        /// <summary>
        /// Checks only the main sub-product key, for exactly CLT or OAK.
        /// </summary>
        public static bool IsWoodFramingClt()
        {
            if (ConfigAppDomain.GetValue("ApplicationData_SubProductH40", "") == "CLT" || ConfigAppDomain.GetValue("ApplicationData_SubProductH40", "") == "OAK")
                return true;

            return false;
        }

        /// <summary>
        /// ApplicationData.GetFileName uses this to read its sub-product from the StaticFolder slot
        /// instead.
        /// </summary>
        public static bool IsWoodFramingCltOrSmartDocumentation()
        {
            if (IsWoodFramingClt())
                return true;

            if (IsSmartDocumentation())
                return true;

            return false;
        }

       

        /// <summary>
        /// Writes the language, help URL, product and sub-product slots, hides the progress cancel
        /// button, then clears the active function. SetValue already swallows errors, so a throw
        /// here most likely comes from Progress.HideCancelButton, which would skip clearing the
        /// active function.
        /// </summary>
        public static void InitAppDomain(String LocalizationLanguage, String ApplicationData_ProductH40, String ApplicationData_SubProductH40,String HelpURL)
        {
            try
            {
                ConfigAppDomain.SetValue("PelreLiaRevitBidExtentionsH40.LocalizationLanguage", LocalizationLanguage);
                ConfigAppDomain.SetValue("PelreLiaRevitBidExtentionsH40.HelpURL", HelpURL);
                ConfigAppDomain.SetValue("ApplicationData_ProductH40", ApplicationData_ProductH40);
                ConfigAppDomain.SetValue("ApplicationData_SubProductH40", ApplicationData_SubProductH40);
                
                Progress.HideCancelButton();
                ConfigAppDomain.SetValue("PelreLiaRevitBidExtentionsH40.ActiveFunction", "");
            }
            catch (Exception)
            {
            }
        }

        public static void InitAppDomain(String LocalizationLanguage, String ApplicationData_ProductH40, String ApplicationData_SubProductH40, String HelpURL, String ComponentDisplayName)
        {
            // The display name is set after the try-wrapped initialisation and is written even if
            // that part failed.
            ConfigAppDomain.InitAppDomain(LocalizationLanguage, ApplicationData_ProductH40, ApplicationData_SubProductH40,HelpURL);
            SetComponentDisplayName(ComponentDisplayName);
        }

        public static void SetComponentDisplayName(string ComponentDisplayName)
        {
            SetValue("PelreLiaRevitBidExtentionsH40.ComponentDisplayName", ComponentDisplayName);
        }

        public static void SetComponentName(string componentName)
        {
            SetValue("PelreLiaRevitBidExtentionsH40.ComponentName", componentName);
        }



        public static String GetComponentDisplayName()
        {
            return GetValue("PelreLiaRevitBidExtentionsH40.ComponentDisplayName", "").ToString();
        }

        public static void SetActiveFunction(string value)
        {
            SetValue("PelreLiaRevitBidExtentionsH40.ActiveFunction", value);
        }

        public static String GetActiveFunction()
        {
            return GetValue("PelreLiaRevitBidExtentionsH40.ActiveFunction", "").ToString();
        }

        public static String GetComponentName()
        {
            return GetValue("PelreLiaRevitBidExtentionsH40.ComponentName", "tools4revit").ToString();
        }

        public static void SetDisplayVersion(string displayVersion)
        {
            SetValue("PelreLiaRevitBidExtentionsH40.DisplayVersion", displayVersion);
        }

        public static String GetDisplayVersion()
        {
            return GetValue("PelreLiaRevitBidExtentionsH40.DisplayVersion", "").ToString();
        }

        public static void SetComponentProgramDataForlder(string programDataForlder)
        {
            SetValue("PelreLiaRevitBidExtentionsH40.ProgramDataForlder", programDataForlder);
        }
        public static String GetComponentProgramDataForlder()
        {
            return GetValue("PelreLiaRevitBidExtentionsH40.ProgramDataForlder", "").ToString();
        }
        /// <summary>
        /// Opens the stored help URL through HttpLinkLauncher; any failure is swallowed.
        /// </summary>
        public static void ShowHelp()
        {
            try
            {
                var helpUrl = GetHelpUrl();
                if (null != helpUrl)
                {
                    HttpLinkLauncher.OpenLink(helpUrl);
                }
            }
            catch (Exception)
            {
            }
        }

        public static string GetHelpUrl(string defaultValue="")
        {
            return GetValue("PelreLiaRevitBidExtentionsH40.HelpURL", defaultValue);
        }

        public static void SetComponentLibraryUnitType(string unitType)
        {
            try
            {
                SetValue("Ac.RevitTRME.Extentions.LibraryUnitType", unitType);
            }
            catch
            {
            }
        }

        public static String GetComponentLibraryUnitType()
        {
            try
            {
                return GetValue("Ac.RevitTRME.Extentions.LibraryUnitType", "");
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// Looks up a help URL per component: the value of its AppGuid parameter plus "HelpUrl"
        /// forms the slot key, so AppGuid X reads slot XHelpUrl. A missing parameter, a blank
        /// value, a blank slot or any exception all give string.Empty.
        /// </summary>
        public static string GetHelpAdress(Component component)
        {
            try
            {
                Parameter parameter = component.Parameters.Find(x => x.Key == "AppGuid");
                if (null != parameter)
                {
                    if (!string.IsNullOrWhiteSpace(parameter.Value))
                    {
                        var value = ConfigAppDomain.GetValue(parameter.Value + "HelpUrl", "");
                        if (!string.IsNullOrWhiteSpace(value))
                        {
                            return value;
                        }
                    }

                }
            }
            catch
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// Blank or whitespace input is stored as en, so a stored language is never blank.
        /// </summary>
        public static void SetDesiredLanguage(string twoLetterIsoLanguage)
        {
            if (string.IsNullOrWhiteSpace(twoLetterIsoLanguage))
            {
                twoLetterIsoLanguage = "en";
            }
            ConfigAppDomain.SetValue(DesiredLanguageDomainKey, twoLetterIsoLanguage);
        }
        public static string GetDesiredLanguage(string defaultValue = "en")
        {
            return GetValue(DesiredLanguageDomainKey, defaultValue);
        }


        /// <summary>
        /// Public, writable slot keys for the vendor panel name and vendor value;
        /// GetPanelNameBySmartDock falls back to a fixed panel name when unset.
        /// </summary>
        public static string SmartDockVendorPanelNameDomainKey = "SmartDockVendorPanelName";
        public static string SmartDockVendorDomainKey= "SmartDockVendorDomainValue";


        public static string GetDockVendorDomainValue(string defaultValue)
        {
            return GetValue(SmartDockVendorDomainKey, defaultValue);
        }
        
        public static string GetPanelNameBySmartDock()
        {
            return GetValue(SmartDockVendorPanelNameDomainKey, "TOOLS 4 BIM");
        }
    }
}
