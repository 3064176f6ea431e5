#region Namespaces

using System.Linq;
using GarveDex.ElementUtils;
using GarveDex.Geometry;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using GarveDex.Revit.FramingExtensions4D.Migrate2014;
using Autodesk.Revit.DB;

#endregion

namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.SheetAlignment
{
    public class SheetViewAlignmentUtils
    {
        /// <summary>
        /// Sets the center.
        /// </summary>
        /// <param name="viewportOnNewSheet">The viewport on new sheet.</param>
        /// <param name="topLeftsAlignedCenter">The top lefts aligned center.</param>
        public static void SetCenter(Viewport viewportOnNewSheet, UV topLeftsAlignedCenter)
        {
            viewportOnNewSheet.SetBoxCenter(new XYZ(topLeftsAlignedCenter.U, topLeftsAlignedCenter.V, 0));
        }



        /// <summary>
        /// Converts to uv.
        /// </summary>
        /// <param name="p">The p.</param>
        /// <returns>UV.</returns>
        public static UV ToUV(XYZ p)
        {
            return new UV(p.X, p.Y);
        }



        /// <summary>
        /// Gets the bounding box top left.
        /// </summary>
        /// <param name="bBox">The b box.</param>
        /// <returns>UV.</returns>
        public static UV GetBoundingBoxTopLeft(BoundingBoxXYZ bBox)
        {
            return new UV(bBox.Min.X, bBox.Max.Y);
        }



        /// <summary>
        /// Gets the bounding box top right.
        /// </summary>
        /// <param name="bBox">The b box.</param>
        /// <returns>UV.</returns>
        public static UV GetBoundingBoxTopRight(BoundingBoxXYZ bBox)
        {
            return new UV(bBox.Max.X, bBox.Max.Y);
        }



        /// <summary>
        /// Gets the bounding box top center.
        /// </summary>
        /// <param name="bBox">The b box.</param>
        /// <returns>UV.</returns>
        public static UV GetBoundingBoxTopCenter(BoundingBoxXYZ bBox)
        {
            return new UV((bBox.Min.X + bBox.Max.X) / 2, bBox.Max.Y);
        }



        /// <summary>
        /// Gets the bounding box center.
        /// </summary>
        /// <param name="uvBox">The uv box.</param>
        /// <returns>UV.</returns>
        public static UV GetBoundingBoxCenter(BoundingBoxXYZ uvBox)
        {
            return new UV((uvBox.Max.X - uvBox.Min.X) / 2 + uvBox.Min.X, (uvBox.Max.Y - uvBox.Min.Y) / 2 + uvBox.Min.Y);
        }



        /// <summary>
        /// Gets the difference between two UVs.
        /// </summary>
        /// <param name="to">To.</param>
        /// <param name="from">From.</param>
        /// <returns>UV.</returns>
        public static UV GetDelta(UV to, UV from)
        {
            return to - from;
        }



        /// <summary>
        /// Draws the specified new sheet.
        /// </summary>
        /// <param name="newSheet">The new sheet.</param>
        /// <param name="recalculatedTopLeft">The recalculated top left.</param>
        public static void Draw(ViewSheet newSheet, UV recalculatedTopLeft)
        {
            DrawUtils.DrawCurveInView(newSheet, LineUtils.NewLineBound(new XYZ(recalculatedTopLeft.U, recalculatedTopLeft.V, 0), new XYZ(recalculatedTopLeft.U + 3, recalculatedTopLeft.V, 0)));
            DrawUtils.DrawCurveInView(newSheet, LineUtils.NewLineBound(new XYZ(recalculatedTopLeft.U, recalculatedTopLeft.V, 0), new XYZ(recalculatedTopLeft.U, recalculatedTopLeft.V + 3, 0)));
        }






        /// <summary>
        /// Changes the type of the view port and copy view port parameters.
        /// </summary>
        /// <param name="newViewPort">The view port.</param>
        /// <param name="templateViewPort">The template view port.</param>
        public static void ChangeViewPortTypeAndCopyViewPortParameters(Element newViewPort, Element templateViewPort, Element viewPortView)
        {
            try
            {
                CopyViewPortType(newViewPort, templateViewPort);
                CopyViewScaleAndOtherParameters(newViewPort, templateViewPort);
                TransformationUtils.MoveElementToRefresh(viewPortView);
            }
            catch
            {

                // ignored
            }
        }



        /// <summary>
        /// Copies the view port ty.
        /// </summary>
        /// <param name="viewPort">The view port.</param>
        /// <param name="viewPortFromTemplate">The view port from template.</param>
        private static void CopyViewPortType(Element viewPort, Element viewPortFromTemplate)
        {
            try
            {
                if (viewPort != null && viewPortFromTemplate != null)
                {
                    if (viewPort.Document.IsDocumentsEqual(viewPortFromTemplate.Document))
                    {
                        viewPort.ChangeTypeId(viewPortFromTemplate.GetTypeId());
                    }
                    else
                    {
                        Element templateViewPortType = GarveDex.ElementUtils.CollectorUtils.GetElement(viewPortFromTemplate.Document, viewPortFromTemplate.GetTypeId());
                        if (templateViewPortType != null)
                        {
                            Element destViewPortType = viewPort.Document.GetViewPortTypes().Find(x => x.Name == templateViewPortType.Name);
                            if (destViewPortType != null)
                            {
                                viewPort.ChangeTypeId(destViewPortType.Id);
                            }
                        }
                    }
                }
            }
            catch
            {


                // ignored
            }
        }



        /// <summary>
        /// Copies the view scale and other parameters.
        /// </summary>
        /// <param name="newViewPort">The new view port.</param>
        /// <param name="viewPort">The view port.</param>
        private static void CopyViewScaleAndOtherParameters(Element newViewPort, Element viewPort)
        {

            //View Scale
#pragma warning disable CS0618
            try { newViewPort.SetParameterValue(BuiltInParameter.VIEW_SCALE, viewPort.GetParameterValueAsInteger(BuiltInParameter.VIEW_SCALE, 20)); } catch { }
#pragma warning restore CS0618

            //Detail Number
#pragma warning disable CS0618
            try { newViewPort.SetParameterValue(BuiltInParameter.VIEWPORT_DETAIL_NUMBER, viewPort.GetParameterValueAsInteger(BuiltInParameter.VIEWPORT_DETAIL_NUMBER, 3)); } catch { }
#pragma warning restore CS0618

            //Rotation angle
            try
            {
                Viewport vpFrom = viewPort as Viewport;
                Viewport vpTo = newViewPort as Viewport;
                if (vpFrom != null && vpTo != null)
                {
                    vpTo.Rotation = vpFrom.Rotation;
                }
            }
            catch
            {
            }
        }



        /// <summary>
        /// Gets the center when shown as 3D views in hidden line.
        /// </summary>
        /// <param name="sheet">The sheet.</param>
        /// <param name="viewOnSheet">The view on sheet.</param>
        /// <returns>XYZ.</returns>
        public static XYZ GetCenterWhenCropBoxesAndViewportBoundariesAreAligned(ViewSheet sheet, View viewOnSheet)
        {
            XYZ returnCenter = null;
            SubTransaction tr = new SubTransaction(sheet.Document);
            tr.Start();
            try
            {
                BoundingBoxXYZ cropBoxOriginal = viewOnSheet.CropBox;
                viewOnSheet.CropBox = GetTMpCropBox(cropBoxOriginal);
                DocumentRefreshUtils.RegenerateDocument(viewOnSheet.Document);
                viewOnSheet.CropBoxActive = true;
                DocumentRefreshUtils.RegenerateDocument(viewOnSheet.Document);
                Viewport workingViewPort = SheetUtilities.GetViewport(viewOnSheet, sheet);
                if (workingViewPort != null)
                {
                    returnCenter = workingViewPort.GetBoxCenter();
                }
            }
            catch
            {
            }
            finally
            {
                tr.RollBack();
            }
            return returnCenter;
        }



        /// <summary>
        /// Gets the tm CropBox.
        /// </summary>
        /// <param name="savedBox">CropBox</param>
        /// <returns>BoundingBoxXYZ.</returns>
        private static BoundingBoxXYZ GetTMpCropBox(BoundingBoxXYZ savedBox)
        {


            BoundingBoxXYZ bbox = new BoundingBoxXYZ
            {
                Transform = savedBox.Transform
            };

            bbox.set_MinEnabled(0, true);
            bbox.set_MinEnabled(1, true);
            bbox.set_MinEnabled(2, true);
            int bbExtremeSize = 2000;
            bbox.Min = new XYZ(-bbExtremeSize, -bbExtremeSize, 0);
            bbox.set_MaxEnabled(0, true);
            bbox.set_MaxEnabled(1, true);
            bbox.set_MaxEnabled(2, true);
            bbox.Max = new XYZ(bbExtremeSize, bbExtremeSize, 0);
            return bbox;
        }
    }
}
