using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FramingDimensioning.DataAccess.Repositories;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Views.Dimensions
{
    /// <summary>
    /// Dimensions the views of an assembly (or a host's free detail views): each view that can be dimensioned and has
    /// a dimensioning configuration chosen gets the overall dimension of the framing members across it. Tagging is
    /// the tagging manager's; with none the views stay untagged.
    /// </summary>
    public static class ViewDimensionsUpdater
    {
        private const string NoConfiguration = "-1";

        public static void CreateViewDimensionsAndTagging(List<Element> members, List<Element> assemblyElements, AssemblyInstance assembly, DefaultWorkShopmanager configuration,
            ISmartDimensionsAvailableParameterFilters documentParametersProvider, List<View> views, Document doc, List<WallAndFrames> frameHostAndFrames, UIApplication uiApp, ISmartTags taggingManager, Transaction tr)
        {
            foreach (var view in views)
            {
                var item = configuration.AssemblyViewsConfig.GetViewParameters(view);
                var guid = item?.DimensioningTemplate?.DimensioningGUID?.GUID;
                if (item != null && item.IsViewDimensionable() && !string.IsNullOrEmpty(guid) && guid != NoConfiguration)
                {
                    CreateOverallDimension(view, members, doc);
                }
            }
        }

        /// <summary>
        /// A dimension between the two members farthest apart along the view's right direction, below them all.
        /// </summary>
        private static void CreateOverallDimension(View view, List<Element> members, Document doc)
        {
            var placed = members.Select(x => new { Element = x, Box = x.get_BoundingBox(null) }).Where(x => x.Box != null)
                .Select(x => new { x.Element, Center = (x.Box.Min + x.Box.Max) / 2, Low = x.Box.Min.DotProduct(view.UpDirection) })
                .OrderBy(x => x.Center.DotProduct(view.RightDirection)).ToList();
            if (placed.Count < 2)
            {
                return;
            }

            var references = new ReferenceArray();
            references.Append(new Reference(placed.First().Element));
            references.Append(new Reference(placed.Last().Element));
            var below = view.UpDirection * (placed.Min(x => x.Low) - 1 - placed.First().Center.DotProduct(view.UpDirection));
            var line = Line.CreateBound(placed.First().Center + below, placed.Last().Center + below);
            doc.Create.NewDimension(view, line, references);
        }
    }
}
