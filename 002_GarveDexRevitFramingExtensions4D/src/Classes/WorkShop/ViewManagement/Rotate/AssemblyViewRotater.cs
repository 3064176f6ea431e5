/*
 * Rotates assembly section views to a configured orientation and, for smart assemblies, first
 * undoes an earlier 90 or 180 degree turn, judged against the stored assembly transform.
 * RotateViewSection picks the rotation type with PickRotationType, then chooses between rotating
 * directly, restoring the view first, or leaving it alone, based on the update flag, the global
 * smart-assembly setting and whether a transform was saved. The rotation itself and the candidate
 * turn transforms come from a ViewSectionRotater that the instance owns. RotateViewSection returns
 * that rotater's transform, or Identity when nothing was rotated.
 */
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate
{
    /// <summary>
    /// Holds the view type and per-view config for one assembly view, so one instance serves one
    /// view kind.
    /// </summary>
    public class AssemblyViewRotater
    {
        readonly RevitAssemblyViewType _viewType;
        /// <summary>
        /// Per-view rotation setting, used only when the assembly-level config gives None or is
        /// null.
        /// </summary>
        readonly AssemblyViewConfigItem _viewConfig;

        readonly ViewSectionRotater _viewSectionRotater = new ViewSectionRotater();

        public AssemblyViewRotater(RevitAssemblyViewType viewType, AssemblyViewConfigItem viewConfig)
        {
            _viewType = viewType;
            _viewConfig = viewConfig;
        }

        /// <summary>
        /// The result is the transform from ViewSectionRotater.RotateViewSection, or Identity on
        /// every path that skips rotation. This includes a null config, a makeshift assembly, a
        /// view that is not a ViewSection, null assemblyData, and an update whose AssemblyTransform
        /// is null.
        /// </summary>
        public Transform RotateViewSection(View view, AssemblyViewConfig config, AssemblyData assemblyData, bool isUpdate, bool isMakeshifAssembly = false)
        {
            // Worked case: assembly config None and view config with a 90 degree turn gives the
            // view config's value.
            var rotateType = PickRotationType(_viewConfig, config);

            if (config is not null && !isMakeshifAssembly && view is ViewSection section && assemblyData is not null)
            {
                // Special smart assemblies are always restored and then rotated, whatever
                // rotateType, isUpdate or the global setting say.
                if (assemblyData.SpecialCaseSmartAssemblies())
                {
                    UnrotateSectionViewToNormalState(view, assemblyData);
                    return _viewSectionRotater.RotateViewSection(view, rotateType);
                }

                if (rotateType != ViewSectionRotation.None)
                {
                    if (GLOBAL_SETTINGS.IsSmartAssemblies)
                    {
                        //ako je update, vidi jel postoji info
                        if (isUpdate)
                        {
                            // With a null stored transform, an update does nothing and falls
                            // through to Identity.
                            if (assemblyData.AssemblyTransform is not null)
                            {
                                //ako je tranformacija ok ostavi nek se takva i vrati
                                if (AssemblyViewTypeUtiltes.FromAssemblyTransformToView(_viewType, assemblyData.AssemblyTransform).IsTwoTransformsEqual(view.CropBox.Transform, false))
                                {
                                    return _viewSectionRotater.RotateViewSection(view, rotateType);
                                }
                                else
                                {
                                    // The crop box differs from the stored orientation, so the
                                    // view is brought back to the assembly's base orientation
                                    // before rotating again. Without this, turns would stack.
                                    UnrotateSectionViewToNormalState(view, assemblyData);
                                    return _viewSectionRotater.RotateViewSection(view, rotateType);
                                }
                            }
                        }
                        else
                        {
                            //ako nije samo rotiraj
                            return _viewSectionRotater.RotateViewSection(view, rotateType);
                        }
                    }
                    else
                    {
                        // Without smart assemblies, an update never re-rotates, because the view
                        // keeps its earlier turn.
                        if (!isUpdate) return _viewSectionRotater.RotateViewSection(view, rotateType);
                    }
                }
                else
                {
                    if (GLOBAL_SETTINGS.IsSmartAssemblies)
                    {
                        // With rotation None, a smart-assembly update only removes a previous turn
                        // and returns Identity.
                        if (isUpdate && assemblyData.AssemblyTransform is not null)
                        {
                            UnrotateSectionViewToNormalState(view, assemblyData);
                        }
                    }
                }
            }

            return Transform.Identity;
        }

        /// <summary>
        /// Compares the current crop box with the stored assembly orientation combined with each
        /// candidate turn, and applies the inverse turn on a match. Each candidate is computed
        /// after any earlier correction, so the later checks test the already changed crop box.
        /// With a null AssemblyTransform nothing is skipped here, so callers check it first.
        /// </summary>
        void UnrotateSectionViewToNormalState(View view, AssemblyData assemblyData)
        {
            //od globalne u lokalnu
            var oldTrans = AssemblyViewTypeUtiltes.FromAssemblyTransformToView(_viewType, assemblyData.AssemblyTransform);

            var rotateB90Trans = _viewSectionRotater.GetRotateSectionView90Transform(view, false);

            if (oldTrans.TransformTransform(rotateB90Trans).IsTwoTransformsEqual(view.CropBox.Transform, false))
            {
                // A crop box equal to base plus a clockwise 90 degree turn is undone with the
                // opposite-direction 90 degree turn.
                _viewSectionRotater.RotateSectionViewer90(view as ViewSection, true);
            }

            var rotateB90ccTrans = _viewSectionRotater.GetRotateSectionView90Transform(view, true);
            if (oldTrans.TransformTransform(rotateB90ccTrans).IsTwoTransformsEqual(view.CropBox.Transform, false))
            {
                _viewSectionRotater.RotateSectionViewer90(view as ViewSection, false);
            }

            // The same pairing holds for 180 degrees: a match on one direction applies the
            // rotation with that direction flag.
            var rotateA180Trans = _viewSectionRotater.GetRotateSectionView180Transform(view, false);
            if (oldTrans.TransformTransform(rotateA180Trans).IsTwoTransformsEqual(view.CropBox.Transform, false))
            {
                _viewSectionRotater.RotateSectionViewer180(view as ViewSection, false);
            }

            var rotateA180CCTrans = _viewSectionRotater.GetRotateSectionView180Transform(view, true);

            if (oldTrans.TransformTransform(rotateA180CCTrans).IsTwoTransformsEqual(view.CropBox.Transform, false))
            {
                _viewSectionRotater.RotateSectionViewer180(view as ViewSection, true);
            }
        }

        /// <summary>
        /// The assembly-level rotation overrides the per-view one unless the assembly config is
        /// null or set to None. viewConfig must not be null when that fallback is taken.
        /// </summary>
        public static ViewSectionRotation PickRotationType(AssemblyViewConfigItem viewConfig, AssemblyViewConfig assemblyConfig)
        {
            if (assemblyConfig is null || assemblyConfig.ViewSectionRotationType == ViewSectionRotation.None)
            {
                return viewConfig.ViewSectionRotationType;
            }
            else
            {
                return assemblyConfig.ViewSectionRotationType;
            }
        }

        /// <summary>
        /// Passes straight through to the owned rotater, without the smart-assembly checks.
        /// </summary>
        public void FlipSectionViewer180(ViewSection view)
        {
            _viewSectionRotater.FlipSectionViewer180(view);
        }
    }
}
