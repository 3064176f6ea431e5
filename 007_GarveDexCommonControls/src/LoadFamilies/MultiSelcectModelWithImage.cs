/*
 * Selection view model that adds an image string to the base.
 */
namespace GarveDex.CommonControls.LoadFamilies
{
    public class MultiSelcectModelWithImage<T> : MultiSelcectModel<T>
    {
        public string Image { get; set; }
    }
}
