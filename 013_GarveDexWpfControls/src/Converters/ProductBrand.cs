/*
 * Numbers product brands, with zero meaning no brand.
 */
namespace GarveDex.Wpf.Controls.Converters
{
    public enum ProductBrand
    {
        None = 0,
        ModelingAndDesign = 1,
        DraftingAndDocumentation = 2,
        DesignDataAndExchange = 3,
        Platforms = 4
    }
}
