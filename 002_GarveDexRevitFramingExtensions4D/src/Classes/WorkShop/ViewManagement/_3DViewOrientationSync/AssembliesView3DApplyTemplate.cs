/*
 * Copies 3D view orientations from the assembly on a template sheet onto the matching 3D views of
 * another assembly. The constructor reaches the template assembly through the sheet's associated
 * assembly id and gathers both sets of 3D views. ApplyView3DTemplates then pairs each current view
 * with a template view through UniqueComparer.GetEqualView. It hands each pair to a
 * View3DOrientationSyncer, whose transform is built by TransformUtils.GetTransformToXYZPlane from
 * the basis vectors of both assembly transforms.
 */
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.ElementUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement._3DViewOrientationSync
{
    public class AssembliesView3DApplyTemplate
    {
        private List<View3D> _currentViews;
        private List<View3D> _templateViews;
        private Transform _templateAssemblieTransform;
        private readonly AssemblyInstance _currentAssemblie;
        private Transform _forwardDirectionTransform;
        private Transform _upDirectionTransform;

        public AssembliesView3DApplyTemplate(AssemblyInstance currentAssemblie, IEnumerable<View> currentAssemblieViews, ViewSheet templateSheet)
        {
            _currentAssemblie = currentAssemblie;

            // A null sheet, or an id that does not resolve to an AssemblyInstance, skips Init. The
            // view lists then stay null and ApplyView3DTemplates does nothing.
            if (templateSheet?.Document.GetElement(templateSheet.AssociatedAssemblyInstanceId) is AssemblyInstance templateAssemblie)
            {
                Init(currentAssemblieViews.Where(x => x is View3D).Cast<View3D>().ToList(), 
                    CollectorUtils.GetAllAssemblyViews(templateAssemblie).Where(x => x is View3D).Cast<View3D>().ToList(), 
                    templateAssemblie.GetTransform());
            }
        }

        private void Init(List<View3D> currentViews, List<View3D> templateViews, Transform templateAssemblieTransform)
        {
            _templateViews = templateViews;
            _currentViews = currentViews;
            _templateAssemblieTransform = templateAssemblieTransform;
        }

        public void ApplyView3DTemplates()
        {
            // One try wraps the whole loop, so an exception on one view leaves the remaining views
            // unprocessed and goes unreported.
            try
            {
                if (_templateViews != null && _currentViews != null)
                {
                    foreach (View3D currentView in _currentViews)
                    {
                        View3D template = UniqueComparer.GetEqualView(_templateViews, currentView);

                        // Current views with no matching template view keep their orientation.
                        if (template != null)
                        {
                            Transform currentAssemblieTransform = _currentAssemblie.GetTransform();

                            // Passing XYZ.Zero as the origin keeps translation out of the mapping,
                            // and the syncer only maps direction vectors with it.
                            new View3DOrientationSyncer(TransformUtils.GetTransformToXYZPlane(_templateAssemblieTransform.BasisX, _templateAssemblieTransform.BasisY,
                                _templateAssemblieTransform.BasisZ, currentAssemblieTransform.BasisX, currentAssemblieTransform.BasisY, currentAssemblieTransform.BasisZ, XYZ.Zero))
                                .Sync3DViewOrientationWithTemplate(currentView, template);
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
}
