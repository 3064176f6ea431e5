/*
 * Decides which columns and options the assemblies window shows for the current product mode.
 * Visibility fields without an initializer start as Visible, because Visible is the zero value of
 * the WPF Visibility enum; the fields set to Collapsed start hidden. GetColumnVisibility builds a
 * fresh instance and sets it in three stages: SmartTags is turned on, then one branch runs for the
 * framing mode or for the smart-assemblies mode, and then a truss block runs. The truss block
 * comes last, so what it collapses stays collapsed whichever branch ran. The caption for the
 * rotate-views column is localized when the instance is created and replaced in floor/roof framing
 * mode. Each property stores its value through SetProperty from BindableBase.
 */
using Ac.Mui;
using Localization = Ac.Mui.Localization;
using GarveDex.Revit.FramingExtensions4D.Forms;
using GarveDex.Wpf.Extensions.Base;
using System.Windows;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers
{
public class SmartAssembliesWindowColumnVisibility : BindableBase
{
    /// <summary>
    /// This field and the unset ones below it start as Visible because they have no initializer;
    /// for example, DimensionsVisibility stays Visible in framing mode because nothing there
    /// assigns it.
    /// </summary>
    Visibility _viewTypeVisibility;
    Visibility _tagElementsVisibility;
    Visibility _gravityPointisVisibleVisibility;
    Visibility _updateViewsVisibility;
    Visibility _viewsAreVisibleVisibility;
    Visibility _insertGravityPointVisibility;
    Visibility _lengthenSectionViewVisibility;
    Visibility _allignAssemblyFrontViewVisibility;
    Visibility _leaveAssemblyOriginAsItIsVisibility;
    Visibility _rotateViews90Visibility;
    Visibility _createDetailViewVisibility;
    Visibility _createDetailViewLaterVisibility;
    Visibility _dimensionsVisibility;
    /// <summary>
    /// Fields that have an initializer start Collapsed, so a column tied to one of them stays
    /// hidden unless GetColumnVisibility turns it on.
    /// </summary>
    Visibility _tagOtherCategoriesVisibility = Visibility.Collapsed;
    Visibility _layerNumberVisibility = Visibility.Collapsed;

    Visibility _framingLayerVisibility = Visibility.Collapsed;
    public Visibility FramingLayerVisibility
    {
        get { return _framingLayerVisibility; }
        set { SetProperty(ref _framingLayerVisibility, value); }
    }
    Visibility _tagFirstVisibility = Visibility.Collapsed;
    Visibility _smartTagsVisibility = Visibility.Collapsed;
    public Visibility TagFirstVisibility
    {
        get { return _tagFirstVisibility; }
        set { SetProperty(ref _tagFirstVisibility, value); }
    }
    public Visibility SmartTagsVisibility
    {
        get { return _smartTagsVisibility; }
        set { SetProperty(ref _smartTagsVisibility, value); }
    }
    public Visibility SmartDimensionsVisibility
    {
        get { return _smartDimensionsVisibility; }
        set { SetProperty(ref _smartDimensionsVisibility, value); }
    }
    public Visibility DimensionsVisibility
    {
        get { return _dimensionsVisibility; }
        set { SetProperty(ref _dimensionsVisibility, value); }
    }
    Visibility _tagSecondVisibility = Visibility.Collapsed;
    public Visibility TagSecondVisibility
    {
        get { return _tagSecondVisibility; }
        set { SetProperty(ref _tagSecondVisibility, value); }
    }
    public Visibility ViewTypeVisibility
    {
        get { return _viewTypeVisibility; }
        set { SetProperty(ref _viewTypeVisibility, value); }
    }
    public Visibility TagElementsVisibility
    {
        get { return _tagElementsVisibility; }
        set { SetProperty(ref _tagElementsVisibility, value); }
    }
    public Visibility TagOtherCategoriesVisibility
    {
        get { return _tagOtherCategoriesVisibility; }
        set { SetProperty(ref _tagOtherCategoriesVisibility, value); }
    }
    public Visibility LayerNumberVisibility
    {
        get { return _layerNumberVisibility; }
        set { SetProperty(ref _layerNumberVisibility, value); }
    }
    public Visibility GravityPointisVisibleVisibility
    {
        get { return _gravityPointisVisibleVisibility; }
        set { SetProperty(ref _gravityPointisVisibleVisibility, value); }
    }
    public Visibility UpdateViewsVisibility
    {
        get { return _updateViewsVisibility; }
        set { SetProperty(ref _updateViewsVisibility, value); }
    }
    public Visibility ViewsAreVisibleVisibility
    {
        get { return _viewsAreVisibleVisibility; }
        set { SetProperty(ref _viewsAreVisibleVisibility, value); }
    }
    public Visibility InsertGravityPointVisibility
    {
        get { return _insertGravityPointVisibility; }
        set { SetProperty(ref _insertGravityPointVisibility, value); }
    }
    public Visibility LengthenSectionViewVisibility
    {
        get { return _lengthenSectionViewVisibility; }
        set { SetProperty(ref _lengthenSectionViewVisibility, value); }
    }
    public Visibility AllignAssemblyFrontViewVisibility
    {
        get { return _allignAssemblyFrontViewVisibility; }
        set { SetProperty(ref _allignAssemblyFrontViewVisibility, value); }
    }
    public Visibility LeaveAssemblyOriginAsItIsVisibility
    {
        get { return _leaveAssemblyOriginAsItIsVisibility; }
        set { SetProperty(ref _leaveAssemblyOriginAsItIsVisibility, value); }
    }
    Visibility _tagWithLeadersVisibility = Visibility.Collapsed;

    Visibility _tagThirdVisibility = Visibility.Collapsed;
    
    public Visibility TagWithLeadersVisibility
    {
        get { return _tagWithLeadersVisibility; }
        set { SetProperty(ref _tagWithLeadersVisibility, value); }
    }
    public Visibility TagThirdVisibility
    {
        get { return _tagThirdVisibility; }
        set { SetProperty(ref _tagThirdVisibility, value); }
    }
    Visibility _reverseFrontBackWallViewsVisibility = Visibility.Collapsed;
    Visibility _rotateViews90ColumnVisibility = Visibility.Collapsed;
    /// <summary>
    /// Read from the localization table when the instance is built, so it reflects the language
    /// active at that moment; GetColumnVisibility replaces it only in floor/roof framing mode.
    /// </summary>
    string _rotate90Caption = Localization.GetString("globalCaptionRotateViews");
    public Visibility RotateViews90Visibility
    {
        get { return _rotateViews90Visibility; }
        set { SetProperty(ref _rotateViews90Visibility, value); }
    }
    public Visibility CreateDetailViewVisibility
    {
        get { return _createDetailViewVisibility; }
        set { SetProperty(ref _createDetailViewVisibility, value); }
    }
    public Visibility CreateDetailViewLaterVisibility
    {
        get { return _createDetailViewLaterVisibility; }
        set { SetProperty(ref _createDetailViewLaterVisibility, value); }
    }
    public Visibility ReverseFrontBackWallViewsVisibility
    {
        get { return _reverseFrontBackWallViewsVisibility; }
        set { SetProperty(ref _reverseFrontBackWallViewsVisibility, value); }
    }
    public Visibility RotateViews90ColumnVisibility
    {
        get { return _rotateViews90ColumnVisibility; }
        set { SetProperty(ref _rotateViews90ColumnVisibility, value); }
    }
    public string Rotate90Caption
    {
        get { return _rotate90Caption; }
        set { SetProperty(ref _rotate90Caption, value); }
    }

    Visibility _numberOfVisibleViewsVisibility=Visibility.Collapsed;
    public Visibility NumberOfVisibleViewsVisibility
    {
        get { return _numberOfVisibleViewsVisibility; }
        set { SetProperty(ref _numberOfVisibleViewsVisibility, value); }
    }



    Visibility _insertGridsVisibility = Visibility.Collapsed;
    public Visibility InsertGridsVisibility
    {
        get { return _insertGridsVisibility; }
        set { SetProperty(ref _insertGridsVisibility, value); }
    }



    Visibility _transferAnnotationsFromTemplateSheetVisibility = Visibility.Collapsed;
    public Visibility TransferAnnotationsFromTemplateSheetVisibility
    {
        get { return _transferAnnotationsFromTemplateSheetVisibility; }
        set { SetProperty(ref _transferAnnotationsFromTemplateSheetVisibility, value); }
    }
    /// <summary>
    /// Although it is declared after its property, this initializer still runs before any
    /// constructor code, so SmartDimensionsVisibility starts Collapsed.
    /// </summary>
    Visibility _smartDimensionsVisibility = Visibility.Collapsed;

    /// <summary>
    /// Always returns a new instance; nothing is cached, so the result reflects the global mode
    /// flags at the moment of the call.
    /// </summary>
    public static SmartAssembliesWindowColumnVisibility GetColumnVisibility()
    {
        SmartAssembliesWindowColumnVisibility result = new SmartAssembliesWindowColumnVisibility();

        // Set before the branches, and neither branch nor the truss block changes it, so the smart
        // tags column is visible in every mode.
        result.SmartTagsVisibility = Visibility.Visible;
        // Framing mode: the framing layer, layer number, view count and template-sheet annotation
        // columns are shown, and most tag and view-alignment columns are hidden.
        if (!GLOBAL_SETTINGS.IsSmartAssemblies)
        {

            result.RotateViews90ColumnVisibility = Visibility.Visible;
            result.FramingLayerVisibility = Visibility.Visible;
            result.TagFirstVisibility = Visibility.Collapsed;
            result.TagSecondVisibility = Visibility.Collapsed;
            // Both branches of this check leave TagSecondVisibility Collapsed, because the line
            // above has already set it.
            if (!TreeNodesInfoVM.IsConcreteVisible()) result.TagSecondVisibility = Visibility.Collapsed;
            result.TagThirdVisibility = Visibility.Collapsed;
            result.ViewTypeVisibility = Visibility.Collapsed;
            result.TagElementsVisibility = Visibility.Collapsed;
            result.TagOtherCategoriesVisibility = Visibility.Collapsed;
            result.LayerNumberVisibility = Visibility.Visible;
            result.UpdateViewsVisibility = Visibility.Collapsed;
            result.TagWithLeadersVisibility = Visibility.Collapsed;
            result.LengthenSectionViewVisibility = Visibility.Collapsed;
            result.AllignAssemblyFrontViewVisibility = Visibility.Collapsed;
            result.LeaveAssemblyOriginAsItIsVisibility = Visibility.Collapsed;
            // A floor/roof host keeps the reverse-wall and grids columns at their initial
            // Collapsed value and only changes the rotate caption. Any other host, such as a wall,
            // shows both columns.
            if (GLOBAL_STATE.IsFloorRoof())
            {
                result.Rotate90Caption = Localization.GetString("globalCaptionRotateViewsRoof");
            }
            else
            {

                result.ReverseFrontBackWallViewsVisibility = Visibility.Visible;
                result.InsertGridsVisibility = Visibility.Visible;
            }
            result.CreateDetailViewLaterVisibility = Visibility.Collapsed;
            result.NumberOfVisibleViewsVisibility = Visibility.Visible;
            result.TransferAnnotationsFromTemplateSheetVisibility = Visibility.Visible;
        }
        else
        {
            // Smart-assemblies mode shows the smart dimensions column in place of the plain one:
            // SmartDimensions is set Visible and Dimensions is set Collapsed, so only one of the
            // two shows.
            result.SmartDimensionsVisibility = Visibility.Visible;
            result.DimensionsVisibility = Visibility.Collapsed;
            result.RotateViews90Visibility = Visibility.Visible;
            result.RotateViews90ColumnVisibility = Visibility.Visible;
            result.ReverseFrontBackWallViewsVisibility = Visibility.Visible;
            result.InsertGridsVisibility = Visibility.Visible;
            result.TagWithLeadersVisibility = Visibility.Visible;
            result.TagOtherCategoriesVisibility = Visibility.Collapsed;
            result.TagFirstVisibility = Visibility.Collapsed;
            result.TagThirdVisibility = Visibility.Collapsed;
            // Example: in smart mode with a truss, TagElementsVisibility is set Visible here and
            // then set Collapsed by the truss block below, so the column ends hidden.
            result.TagElementsVisibility = Visibility.Visible;
            result.TransferAnnotationsFromTemplateSheetVisibility = Visibility.Visible;
        }
        // The truss override runs after both branches, so it wins. For example, framing mode on a
        // wall host makes ReverseFrontBackWallViewsVisibility Visible, but a truss resets it to
        // Collapsed.
        if (GLOBAL_PARAMETERS.IsTruss)
        {
            result.TagElementsVisibility = Visibility.Collapsed;
            result.ViewsAreVisibleVisibility = Visibility.Collapsed;
            result.LengthenSectionViewVisibility = Visibility.Collapsed;
            result.ReverseFrontBackWallViewsVisibility = Visibility.Collapsed;
            result.CreateDetailViewVisibility = Visibility.Collapsed;
            result.TagFirstVisibility = Visibility.Collapsed;
            result.TagSecondVisibility = Visibility.Collapsed;
            result.TagWithLeadersVisibility = Visibility.Collapsed;
            result.TagThirdVisibility = Visibility.Collapsed;
        }
        return result;
       

    }

}
}
