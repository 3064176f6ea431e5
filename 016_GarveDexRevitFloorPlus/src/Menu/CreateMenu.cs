/*
 * Builds the add-in's Revit ribbon. A static constructor reads the component's FramingType
 * parameter into the IsSteel, IsSip and IsConcrete flags. Those flags then choose the icon
 * resource set used by GetImageFromResource and the menu items added by CreateNewStyleMenu. Create
 * is the entry point: it skips LT products, makes a MenuBuilder that calls back into
 * GetLocalizedString, GetLocalizedBitmap and GetEHelpLink, and builds the menu under tab and panel
 * names read from package and component parameters. Helpers for the update check and for disabling
 * commands or ribbon items in a light version sit beside it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using Ac.Mui;
using GarveDex.Revit.Extentions;
using GarveDex.Revit.Extentions.AppVerCheckUtils;
using GarveDex.Revit.Extentions.Licensing;
using GarveDex.Revit.FloorPlus.Properties;
using GarveDex.Revit.MenuBuilder;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using GarveDex.Revit.SmartTags;

namespace GarveDex.Revit.FloorPlus.Menu
{
    class CreateMenu
    {
        public static bool IsSteel { get; } = false;
        public static bool IsSip { get; } = false;
        public static bool IsConcrete { get; } = false;

        public static bool EnableCopyAssemblyMenus = false;
        /// <summary>
        /// Set from outside this class. CheckUpdateAvailability runs its version check only when
        /// this is true.
        /// </summary>
        public static bool InitializedFromRevitStartUp = false;
        /// <summary>
        /// Runs once, before the class is first used. Both "steel" and "concrete" set IsSteel, so
        /// concrete also gets the metal icons, while "sip" sets only IsSip. Matching ignores case
        /// because of ToLower. If reading the parameter throws, or returns null so that ToLower
        /// throws, the exception is swallowed and all three flags stay false, which gives the
        /// default menu.
        /// </summary>
        static CreateMenu()
        {
            try
            {
                string currFType = CurrentComponent.Component.Parameters.GetValue("FramingType").ToLower();
                IsSteel = currFType == "steel" || currFType == "concrete";
                IsSip = currFType == "sip";
                IsConcrete = currFType == "concrete";
            }
            catch
            {
                // ignored
            }
        }
        public static string GetLocalizedString(string key)
        {
            return Localization.GetString(key);
        }

        public static Bitmap GetLocalizedBitmap(string key)
        {
            return GetImageFromResource(key);
        }

        public static string GetEHelpLink()
        {
            return Commands.cEHelp.GetHelpUrl();
        }
        /// <summary>
        /// Looks the name up in the metal resources when IsSteel is true, and in the default
        /// resources otherwise. Returns null when the name is missing or when the object is not a
        /// Bitmap, because "as" yields null for a wrong type.
        /// </summary>
        static Bitmap GetImageFromResource(string name)
        {
            object resourceImage;
            if (IsSteel)
            {
                resourceImage = ResourcesMetal.ResourceManager.GetObject(name);
            }
            else
            {
                resourceImage = Properties.Resources.ResourceManager.GetObject(name);
            }

            if (resourceImage != null)
            {
                return resourceImage as Bitmap;
            }
            return null;
        }

        public const string ViewPanelName = "View";
        private static GarveDex.Revit.MenuBuilder.Ribbon.MenuBuilder _menuBuilder;
        /// <summary>
        /// Does nothing on Revit LT. The inner catch writes errors from building the menu to the
        /// trace log, and the outer catch swallows anything else, so no exception leaves this
        /// method.
        /// </summary>
        public static void Create(UIControlledApplication application)
        {
            try
            {
                if (application.ControlledApplication.Product == ProductType.LT)
                    return;

                try
                {
                    // The builder is kept in _menuBuilder because CreateNewStyleMenu reads it from
                    // there. It receives the assembly path and the three callbacks used for
                    // labels, icons and the help link.
                    _menuBuilder = new GarveDex.Revit.MenuBuilder.Ribbon.MenuBuilder(
                        application,
                        Assembly.GetExecutingAssembly().Location,
                        GetLocalizedString, GetLocalizedBitmap, GetEHelpLink);
                    CreateNewStyleMenu(GetTabName(), GetPanelName());
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceError(ex.ToString());
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// The package's RibbonTabName takes priority. The component's value is used only when the
        /// package value is null, empty or whitespace.
        /// </summary>
        public static string GetTabName()
        {
            var tabName = CurrentPackage.Package.Parameters.GetValue("RibbonTabName");
            if (string.IsNullOrWhiteSpace(tabName))
            {
                tabName = CurrentComponent.Component.Parameters.GetValue("RibbonTabName");
            }
            return tabName;
        }

        /// <summary>
        /// Adds items in display order, with separators between groups, and then BuildMenu places
        /// them on the given tab and panel. With all flags false, the items after the modify groups
        /// are: select, split parts, numbering, assembly, configurations. For SIP, the early select
        /// group is skipped and select moves after numbering, followed by the SIP assembly item.
        /// For concrete (IsSteel and IsConcrete true, IsSip false), select is kept but split parts,
        /// numbering and assembly are all left out.
        /// </summary>
        static void CreateNewStyleMenu(string tabName, string panelName)
        {
            var cre = new CreateRibbon(_menuBuilder);
            var m = new GarveDex.Revit.MenuBuilder.Ribbon.Menu(_menuBuilder);
            _menuBuilder.AddMenuItem(cre.CreateFrameWallMenuItem());
            _menuBuilder.AddMenuItem(m.CreateSeparator("FirstSeparator"));
            _menuBuilder.AddMenuItem(cre.CreateAddModifyElementsMenuItem());
            _menuBuilder.AddMenuItem(m.CreateSeparator());
            _menuBuilder.AddMenuItem(cre.CreateModifyFrameEditElementsMenuItem());
            _menuBuilder.AddMenuItem(cre.CreateModifyOtherStackMenuItem());
            _menuBuilder.AddMenuItem(m.CreateSeparator());

            if (!IsSip)
            {
                _menuBuilder.AddMenuItem(cre.CreateSelectElementsMenuItem());
                _menuBuilder.AddMenuItem(m.CreateSeparator());
            }
            if (!IsConcrete)
            {
                _menuBuilder.AddMenuItem(cre.CreateSplitPartsMenuItem());
                _menuBuilder.AddMenuItem(m.CreateSeparator());
                _menuBuilder.AddMenuItem(cre.CreateNumberingMenuItem());
                _menuBuilder.AddMenuItem(m.CreateSeparator());
                if (IsSip)
                {
                    _menuBuilder.AddMenuItem(cre.CreateSelectElementsMenuItem());
                    _menuBuilder.AddMenuItem(m.CreateSeparator());
                    _menuBuilder.AddMenuItem(cre.CreateSipAssemblyMenuItem());
                }
                else
                {
                    _menuBuilder.AddMenuItem(cre.CreateAssemblyMenuItem());
                }
                _menuBuilder.AddMenuItem(m.CreateSeparator());
            }
            _menuBuilder.AddMenuItem(cre.CreateConfigurationsStackMenuItem());

            _menuBuilder.BuildMenu(tabName, panelName);
        }

        /// <summary>
        /// Returns false without checking unless InitializedFromRevitStartUp is set. The app short
        /// name stays an empty string if reading it throws. The version check fills updateUrl
        /// through ref, and that URL is stored on cUpdate even when no update is required.
        /// </summary>
        static bool CheckUpdateAvailability()
        {
            bool isCurrentUpdateRequired = false;

            //perform update availbility check if only on RVT startup
            if (InitializedFromRevitStartUp)
            {
                string updateUrl = string.Empty;
                var appShortName = string.Empty;
                try
                {
                    appShortName = CurrentComponent.Component.Parameters.GetValue("AppShortName");
                }
                catch { }

                isCurrentUpdateRequired = VersionCheck.IsUpdateRequiredForCurrentBuild(appShortName,
                    ref updateUrl, CurrentPackage.Package.Definition.Id, CurrentPackage.Package.VersionMinor,
                    CurrentPackage.Package.Definition.VersionMajor, CurrentPackage.Package.VersionBuild);
                Commands.cUpdate.UpdateUrl = updateUrl;
            }

            return isCurrentUpdateRequired;
        }

        /// <summary>
        /// Disables the command in a light version and enables it otherwise. A null command is left
        /// untouched.
        /// </summary>
        static void DisableIfLightVersion(Command command)
        {
            if (command != null)
            {
                var isLt = IsLightVersion();
                command.Enabled = !isLt;
            }
        }

        static bool IsLightVersion()
        {
            return FramingExtensions4D.GLOBAL_STATE.IsLTVersion();
        }
        /// <summary>
        /// Applies the single-item rule to each ribbon item and asks for the light-version state
        /// again for every one. That overload skips null entries.
        /// </summary>
        static void DisableIfLightVersion(IList<RibbonItem> panelItems)
        {
            foreach (var ribbonItem in panelItems)
            {
                DisableIfLightVersion(ribbonItem);
            }
        }

        static void DisableIfLightVersion(RibbonItem item)
        {
            if (item != null)
            {
                var isLt = IsLightVersion();
                item.Enabled = !isLt;
            }
        }

        /// <summary>
        /// The panel takes the component's display name.
        /// </summary>
        public static string GetPanelName()
        {
            return CurrentComponent.Component.DisplayName;
        }
    }
}
