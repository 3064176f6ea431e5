using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.InsertExtensions.Common.ExtensionMethods;
using GarveDex.Revit.InsertExtensions.Model.Base;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    /// <summary>
    /// Inserts the configured detail type on frame elements at the configured origin points, on the element's face of
    /// the stud or plate side chosen, and keeps each detail among the additional details of the element's frame.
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

                    var face = Face(stud, FaceDirection(frame, frameHost.Fv, stud));
                    if (face == null)
                        continue;

                    frame.InitAdditionalManagerIfEmpty();
                    var normal = face.GetNormal();
                    foreach (var point in OriginPoints(location.Curve))
                        frame.AdditionalElementsManager.AdditionalDetails.Add(_doc.Create.NewFamilyInstance(face.Face.Reference,
                            point + normal * normal.DotProduct(face.GetOrigin() - point), location.Curve.GetEndPoint(1) - location.Curve.GetEndPoint(0), symbol).UniqueId);
                    frame.PersistOn(frameHost, frame.LayerInfo.MainLayer);
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// The direction, in the frame's directions, of the face chosen: for a plate (a profile segment of the frame) its
        /// top or bottom, exterior or interior face; for a stud its left or right (the steel tools' left or right face
        /// too), exterior or interior face.
        /// </summary>
        private XYZ FaceDirection(TotalFrame frame, FrameVectors vectors, FamilyInstance member)
        {
            if (frame.FindAnySegmentByBeamUid(member.UniqueId, out _) is ProfileSegment)
                return _config.DefaultPlateSide switch
                {
                    InsertLocation.Top => vectors.BottomToTop,
                    InsertLocation.Bottom => vectors.BottomToTop.Negate(),
                    InsertLocation.ExternalFlangeFace => vectors.Normal,
                    _ => vectors.Normal.Negate()
                };
            return _config.DefaultStudSide switch
            {
                OffsetFromType.FromLeft or OffsetFromType.FromFrameLeft => vectors.LeftToRight.Negate(),
                OffsetFromType.FromRight or OffsetFromType.FromFrameRight => vectors.LeftToRight,
                OffsetFromType.FromExternalFlange => vectors.Normal,
                _ => vectors.Normal.Negate()
            };
        }

        /// <summary>The planar face of the member that faces the direction most nearly; null where it has none facing it.</summary>
        private static FaceAndTransfom Face(FamilyInstance member, XYZ direction) =>
            ElementHost.GetObjectHost(member, true).AllFaces.Where(x => x.Face is PlanarFace && x.GetNormal().DotProduct(direction) > 0.5)
                .OrderByDescending(x => x.GetNormal().DotProduct(direction)).FirstOrDefault();

        private IEnumerable<XYZ> OriginPoints(Curve curve)
        {
            if (_config.DefaultOriginPointType != OriginPointType.EndPoint)
                yield return curve.GetEndPoint(0);
            if (_config.DefaultOriginPointType == OriginPointType.EndPoint || _config.DefaultOriginPointType == OriginPointType.StartAndEndPoint)
                yield return curve.GetEndPoint(1);
        }
    }
}
