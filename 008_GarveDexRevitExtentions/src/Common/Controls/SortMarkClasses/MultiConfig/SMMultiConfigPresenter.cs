using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Forms;

namespace GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig
{
    /// <summary>
    /// Shows the configurations of a repository in the sorting and marking form, its default one chosen.
    /// </summary>
    public class SMMultiConfigPresenter
    {
        public SMMultiConfigPresenter(FormSortMark form, SMConfigRepository repository)
        {
            form.SetConfigurations(repository.Configurations, repository.GetDefaultConfig());
        }
    }
}
