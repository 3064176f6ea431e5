using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    /// <summary>
    /// Inserts the configured detail type on frame elements at the configured origin points, hosted by the element,
    /// and keeps each detail among the additional details of the element's frame.
    /// </summary>
    public class AdditionalDetailsCreatorSimple
    {
        private readonly Document _doc;
        private readonly DetailOnVerticalConfig _config;

        public AdditionalDetailsCreatorSimple(Document doc, DetailOnVerticalConfig config)
        {
            _doc = doc;
            _config = config;
        }

        public void Create(List<FamilyInstance> studs)
        {
            if (!(_doc.GetElement(_config.RP?.GetValueString() ?? string.Empty) is FamilySymbol symbol))
                return;

            using (var transaction = new Transaction(_doc, "Add Details"))
            {
                transaction.Start();
                foreach (var stud in studs)
                {
                    var frameHost = ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(stud);
                    var frame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(stud, frameHost);
                    if (frame == null || !(stud.Location is LocationCurve location))
                        continue;

                    frame.InitAdditionalManagerIfEmpty();
                    foreach (var point in OriginPoints(location.Curve))
                        frame.AdditionalElementsManager.AdditionalDetails.Add(
                            _doc.Create.NewFamilyInstance(point, symbol, stud, null, StructuralType.NonStructural).UniqueId);
                    frame.PersistOn(frameHost, frame.LayerInfo.MainLayer);
                }
                transaction.Commit();
            }
        }

        private IEnumerable<XYZ> OriginPoints(Curve curve)
        {
            if (_config.DefaultOriginPointType != OriginPointType.EndPoint)
                yield return curve.GetEndPoint(0);
            if (_config.DefaultOriginPointType == OriginPointType.EndPoint || _config.DefaultOriginPointType == OriginPointType.StartAndEndPoint)
                yield return curve.GetEndPoint(1);
        }
    }
}
