/*
 * View-model pairing a sheet config item with the title block choices for a document. The
 * constructor labels every non-null title block symbol by its family and type name, adds a
 * localized "no titleblock" entry with InvalidElementId, and sorts the list by name. Any exception
 * is swallowed and leaves whatever entries were already added.
 */
using System.Collections.Generic;
using System.Linq;
using GarveDex.ElementUtils;
using Autodesk.Revit.DB;


namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM
{
    public class AssemblyViewSheetConfigItemVM
    {
        private AssemblyViewSheetConfigItem _config;
        public AssemblyViewSheetConfigItem Config
        {
            get { return _config; }
            set { _config = value; }
        }

        private List<ElementIdAndName> _allTitleBlocks = new List<ElementIdAndName>();
        public List<ElementIdAndName> AllTitleBlocks
        {
            get { return _allTitleBlocks; }
            set { _allTitleBlocks = value; }
        }


        public AssemblyViewSheetConfigItemVM(Document doc, AssemblyViewSheetConfigItem config)
        {
            _config = config;
            try
            {
                config.GetTitleBlockId(doc);

                var allTb = AssemblyViewSheetConfigItem.GetTitleBlocksFamilySymbols(doc);
                // The "no titleblock" entry is added only when the document has at least one title
                // block; otherwise the list stays empty.
                if (doc != null && allTb != null && allTb.Count > 0)
                {
                    foreach (var fs in allTb)
                    {
                        if (fs != null)
                        {
                            AllTitleBlocks.Add(new ElementIdAndName(fs, x => x.GetFamilyAndTypeName()));
                        }
                    }
                    AllTitleBlocks.Add(new ElementIdAndName(ElementId.InvalidElementId,
                        Ac.Mui.Localization.GetString("globalListItemNoTitleblock", "-- No Titleblock --")));

                    // Sorting by Name places the "no titleblock" entry according to its localized
                    // text rather than first, and replaces the list instance.
                    AllTitleBlocks = AllTitleBlocks.OrderBy(x => x.Name).ToList();
                }
            }
            catch
            {
            }
        }
    }
}
