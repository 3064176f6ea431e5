/*
 * Builds a frame of vectors for a host element from the largest planar face of its structural and
 * core bottom surface. If that face's normal is not vertical, the frame comes from the normal and
 * a right direction derived from the face plane and the Z basis. If the normal is vertical, or no
 * right direction is found, it uses the face's own X and Y vectors. Non-host elements, or hosts
 * without a planar bottom face, give null.
 */
using Autodesk.Revit.DB;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.GeometryAnalyzer.Models;
using GarveDex.GeometryAnalyzer.ValueObjects;
using System.Linq;
using GarveDex.ElementUtils;
using GarveDex.Geometry;

namespace GarveDex.GeometryAnalyzer.Providers.FrameVectorsProviders;

public class CeilingFrameVectorsProvider : IValueProvider<Element, FrameVectorBase>
{
    public FrameVectorBase Provide(Element item)
    {
        FrameVectorBase frameVector = null;

        if (item is HostObject)
        {
            // Sorting by descending area picks the largest planar face, so small pieces of a split
            // bottom surface do not decide the frame.
            var bottomFace = FaceInfo.GetPlanarFacesInfo(item as HostObject, LayerType.LayerStructureAndCoreBottomSurface)
                                        .Where(x => x.F is PlanarFace)
                                        .OrderByDescending(x => x.F.Area)
                                        .FirstOrDefault();

            if (bottomFace != null)
            {
                if (bottomFace?.N.IsVertical() is false)
                {
                    FaceInfo.DefineSlopeAndRightDirectionVectorsByFacePlaneAndBasisZ(bottomFace, bottomFace.P, out var _, out var rightDirection);

                    if (rightDirection is not null)
                    {
                        frameVector = FrameVectorBase.Create(bottomFace.N, rightDirection);
                    }
                }

                // Reached for flat ceilings and when no right direction came back.
                if(frameVector is null)
                {
                    var xvector = (bottomFace?.F as PlanarFace)?.XVector;
                    var yvector = (bottomFace?.F as PlanarFace)?.YVector;

                    if(xvector is not null && yvector is not null)
                    {
                        return FrameVectorBase.Create(bottomFace.N, xvector, yvector);    
                    }                   
                }
            }
        }

        return frameVector;
    }
}
