/*
 * Holds the company catalog rows with browse buttons and the caption for their column, which
 * defaults to the non-empty company catalog caption.
 */
using System.Collections.Generic;
using Ac.Mui;

namespace GarveDex.CommonControls.LoadFamilies
{
    public class CustomItems
    {
        public string DisplayColumnCaption { get; set; } =
            Localization.GetString("globalCaptionCompanyCatalogName");

        public List<MultiSelectItemWithBrowseCommandModel> Items { get; set; } =
            new List<MultiSelectItemWithBrowseCommandModel>();
    }
}
