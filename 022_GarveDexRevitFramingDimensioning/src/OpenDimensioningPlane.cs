/*
 * Asks the user to pick a framed host, takes the transform of its framing plane and opens a new
 * detail view whose section box encloses the host. A cancelled pick or a host without a plane ends
 * with Cancelled and changes nothing in the document.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;
using Localization = Ac.Mui.Localization;

namespace GarveDex.Revit.FramingDimensioning.Plugin.Starts
{
    /// <summary>
    /// The dimensioning plane command's run: a detail view on the plane of a picked framed host (its frames' left to
    /// right and bottom to top, seen along their normal), cropped to the host, opened for dimensioning.
    /// </summary>
    public class OpenDimensioningPlane : ICommandStart
    {
        public Result Start(UIApplication uiApp)
        {
            var uiDoc = uiApp.ActiveUIDocument;
            var host = FramedHostObjectSelectionManager.PrompToSelectHostObject(uiDoc);
            var plane = host == null ? null : new FramingHost(host).Fv?.ToTransform();
            if (plane == null)
                return Result.Cancelled;

            var box = host.get_BoundingBox(null);
            var inverse = plane.Inverse;
            // The eight bounding box corners are moved into plane coordinates with the inverse
            // transform; their least and greatest X, Y and Z become the section box, which, placed
            // with Transform = plane, holds the whole host in a box aligned with the plane.
            var corners = new[] { box.Min.X, box.Max.X }.SelectMany(x => new[] { box.Min.Y, box.Max.Y }.SelectMany(y =>
                new[] { box.Min.Z, box.Max.Z }.Select(z => inverse.OfPoint(new XYZ(x, y, z))))).ToList();
            var sectionBox = new BoundingBoxXYZ
            {
                Transform = plane,
                Min = new XYZ(corners.Min(p => p.X), corners.Min(p => p.Y), corners.Min(p => p.Z)),
                Max = new XYZ(corners.Max(p => p.X), corners.Max(p => p.Y), corners.Max(p => p.Z))
            };

            View view;
            using (var transaction = new Transaction(uiDoc.Document, Localization.GetString("cOpenDimensioningPlane")))
            {
                transaction.Start();
                view = ViewSection.CreateDetail(uiDoc.Document, DetailViewMakeshiftAssemblyUtils.GetDetailViewTypeId(uiDoc.Document), sectionBox);
                transaction.Commit();
            }
            // The active view is switched only after the transaction has committed, because Revit
            // does not allow changing it while a transaction is open.
            uiDoc.ActiveView = view;
            return Result.Succeeded;
        }
    }
}
