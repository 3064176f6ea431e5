/*
 * Locks or unlocks the orientation of a 3D view through the Revit View3D API and reports the
 * outcome as a bool. View3DOrientationSyncer uses it to unlock a view, change the view's
 * orientation, and then lock it again.
 */
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Lock
{
    public class ViewLocker
    {
        public bool Set3DViewLock(View3D view, bool lockView)
        {
            if (lockView)
            {
                return Lock3DView(view);
            }
            else
            {
                return UnLock3DView(view);
            }
        }

        public bool UnLock3DView(View3D view)
        {
            view?.Unlock();

            // Unlocking reports true even when the view is null or was not locked.
            return true;
        }

        public bool Lock3DView(View3D view)
        {
            if (view != null)
            {
                if (view.IsLocked)
                {
                    return true;
                }

                if (view.CanBeLocked())
                {
                    view.SaveOrientationAndLock();

                    return true;
                }
            }

            // Reached for a null view or one that CanBeLocked rejects.
            return false;
        }
    }
}
