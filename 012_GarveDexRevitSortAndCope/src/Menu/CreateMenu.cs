using System.Drawing;
using System.Reflection;
using Ac.Mui;
using GarveDex.Revit.MenuBuilder;
using GarveDex.Revit.SortAndCope.Commands;
using GarveDex.Revit.SortAndCope.Properties;
using GarveDex.Revit.SortAndCope.UpdaterControl;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.SortAndCope.Menu
{
    /// <summary>
    /// SortAndCope's menu: one drop-down button of its commands, on its panel of the package's tab.
    /// </summary>
    class CreateMenu
    {
        /// <summary>
        /// Set by the start: only then is the update server asked.
        /// </summary>
        public static bool InitializedFromRevitStartUp = false;

        public static void Create(UIControlledApplication application)
        {
            var menuBuilder = new GarveDex.Revit.MenuBuilder.Ribbon.MenuBuilder(application, Assembly.GetExecutingAssembly().Location,
                Localization.GetString, key => Resources.ResourceManager.GetObject(key) as Bitmap, EHelpWeb.GetHelpURL);
            var menu = new GarveDex.Revit.MenuBuilder.Ribbon.Menu(menuBuilder);
            var panel = menuBuilder.BuildMenu(GetTabName(), CurrentComponent.Component.DisplayName);

            var mainButton = new DropDownButton("SortAndCope", CurrentComponent.Component.DisplayName)
            {
                Items =
                [
                    menu.CreatePushItem<CommadCope>(),
                    menu.CreatePushItem<CommandcCopingSelected>(),
                    menu.CreatePushItem<CommandCopingBetween>(),
                    menu.CreatePushItem<CommandCopingAlong>(),
                    menu.CreatePushItem<CommandCopingAlong1>(),
                    menu.CreatePushItem<CommandCopingAlong2>(),
                    menu.CreatePushItem<CommandCopingTruss>(),
                    menu.CreateSeparator(),
                    menu.CreatePushItem<CommandCopingColumns>(),
                    menu.CreatePushItem<CommandCoping2Columns>(),
                    menu.CreatePushItem<CommandCopingColumns2Beams>(),
                    menu.CreateSeparator(),
                    menu.CreatePushItem<CommandChangeCopingDistance>(),
                    menu.CreatePushItem<CommandRemoveCopings>(),
                    menu.CreateSeparator(),
                    menu.CreatePushItem<EHelpWeb>(),
                    menu.CreatePushItem<commandUpdate>(),
                    menu.CreatePushItem<About>(),
                    menu.CreatePushItem<cDevelop>()
                ]
            };
            CurrentComponent.SetBitmapForMainButton(mainButton, InitializedFromRevitStartUp && UpdateCheck.IsUpdateRequired());
            mainButton.AddTo(panel);
        }

        static string GetTabName()
        {
            var tabName = CurrentPackage.Package.Parameters.GetValue("RibbonTabName");
            return string.IsNullOrWhiteSpace(tabName) ? CurrentComponent.Component.Parameters.GetValue("RibbonTabName") : tabName;
        }
    }
}
