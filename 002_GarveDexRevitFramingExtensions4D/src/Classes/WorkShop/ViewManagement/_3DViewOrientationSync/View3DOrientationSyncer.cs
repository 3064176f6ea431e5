/*
 * Turns a 3D view so that its up and forward directions match a template view's, after mapping
 * them through a given transform. The view keeps its own eye position. A locked view is unlocked
 * through ViewLocker, reoriented, and locked again.
 */
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Lock;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement._3DViewOrientationSync
{
    public class View3DOrientationSyncer
    {
        private Transform _transformToApply;
        private readonly ViewLocker _viewLocker = new ViewLocker();

        public View3DOrientationSyncer(Transform transformToApply)
        {
            _transformToApply = transformToApply;
        }

        public void Sync3DViewOrientationWithTemplate(View3D view, View3D template)
        {
            try
            {
                if (view != null && template != null)
                {
                    ViewOrientation3D templateOrien = template.GetOrientation();
                    ViewOrientation3D orienOfViewToImit = view.GetOrientation();


                    // OfVector ignores any translation in the transform. Only the up direction is
                    // normalized after mapping.
                    XYZ upDirection = _transformToApply.OfVector(templateOrien.UpDirection).Normalize();
                    XYZ forwardDirection = _transformToApply.OfVector(templateOrien.ForwardDirection);

                    ViewOrientation3D orienOfViewToImitTransformed = new ViewOrientation3D(orienOfViewToImit.EyePosition,
                        upDirection, forwardDirection);

                    bool needSetLockAfter = false;
                    if (view.IsLocked)
                    {
                        _viewLocker.UnLock3DView(view);
                        needSetLockAfter = true;
                    }


                    // Rechecked after unlocking, and a view that is still locked is left as it
                    // was.
                    if (!view.IsLocked)
                    {
                        view.SetOrientation(orienOfViewToImitTransformed);


                        if (needSetLockAfter)
                        {
                            // Relocking goes through SaveOrientationAndLock, so the lock stores
                            // the orientation that was just set.
                            _viewLocker.Set3DViewLock(view, true);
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
