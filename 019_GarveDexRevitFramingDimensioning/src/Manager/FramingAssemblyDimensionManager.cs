using Autodesk.Revit.DB;
using GarveDex.Revit.FramingDimensioning.DataAccess.DimensionRepositories;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Manager
{
    /// <summary>
    /// The smart dimensions of the views of framing assemblies.
    /// </summary>
    public static class FramingAssemblyDimensionManager<T> where T : View
    {
        /// <summary>
        /// Forgets every group of tags the view keeps, as the dimensions and text notes are forgotten before the
        /// view is measured again.
        /// </summary>
        public static void DeleteTags(TagEntityRepository tagRepository)
        {
            try
            {
                foreach (var tagGroup in tagRepository.Get())
                {
                    tagRepository.Delete(tagGroup.ID);
                }
            }
            catch { }
        }
    }
}
