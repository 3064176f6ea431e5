/*
 * Keeps an element's front and back cutting faces, their planes, and the solids cut out of it
 * together with the element faces belonging to each. ApplyFrontViewPlanes snaps each side plane of
 * an ElementPlanes onto the cutting plane with the same normal. AddCutedOutSolids records solids
 * and groups matching element faces into CutedSolidFaces.
 */
#region Autodesk.Revit.DB namespace

using GarveDex.Geometry.DataClasses;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using Autodesk.Revit.DB;

using System.Collections.Generic;
using System.Linq;
#endregion // Autodesk.Revit.DB namespace

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.GeometryParsing
{
	public class CuttingPlanes
	{
		public FaceAndReference FrontCuttingFace;
		public FaceAndReference BackCuttingFace;


		public Autodesk.Revit.DB.Plane FrontCuttingPlane;
		public Autodesk.Revit.DB.Plane BackCuttingPlane;
		public List<Solid> CutOutSolids;
		public List<CutedSolidFaces> CutOutSolidsFaces;
		public CuttingPlanes(FaceAndReference frontCuttingFace, FaceAndReference backCuttingFace)
		{
			CutOutSolids = new List<Solid>();
			CutOutSolidsFaces = new List<CutedSolidFaces>();
			FrontCuttingFace = frontCuttingFace;
			BackCuttingFace = backCuttingFace;

			// Planes are taken once here; later changes to the faces do not update them.
			FrontCuttingPlane = frontCuttingFace.GetPlane();
			BackCuttingPlane = backCuttingFace.GetPlane();
		}


		/// <summary>
		/// Each side is handled by the overload, which catches its own errors; a null result throws
		/// and is caught here.
		/// </summary>
		public void ApplyFrontViewPlanes(ElementPlanes result)
		{
			try
			{
				ApplyFrontViewPlanes(result.Back);
				ApplyFrontViewPlanes(result.Front);
				ApplyFrontViewPlanes(result.Left);
				ApplyFrontViewPlanes(result.Right);
				ApplyFrontViewPlanes(result.Top);
				ApplyFrontViewPlanes(result.Bottom);
			}
			catch { }
		}
		public void ApplyFrontViewPlanes(ElementSidePlane sidePlae)
		{
			try
			{
				if (sidePlae != null)
				{
					if (sidePlae.Plane.Normal.IsAlmostEqualTo(FrontCuttingPlane.Normal))
					{
						sidePlae.Plane = FrontCuttingPlane;
					}
					// If both cutting planes share the normal, the back plane wins because it is
					// checked second.
					if (sidePlae.Plane.Normal.IsAlmostEqualTo(BackCuttingPlane.Normal))
					{
						sidePlae.Plane = BackCuttingPlane;
					}
				}
			}
			catch { }
		}
		/// <summary>
		/// A solid is added to CutOutSolids even when no face matches. A CutedSolidFaces entry is
		/// made only if a face of allFaces matches one of its faces under
		/// ElementBoundingPlanes.IsCutedFacesEqual. Faces are gathered from the end of allFaces, so
		/// they come in reverse order, and they receive that entry's SolidGuid.
		/// </summary>
		public void AddCutedOutSolids(IList<Solid> cutOutSolids, List<FaceAndReference> allFaces, WorkshopDrawings.TextNote.PositionType position, bool isFloorLike, CutParser.Model.PositionVectors front)
		{
			try
			{
				foreach (var v in cutOutSolids.ToList())
				{
					List<FaceAndReference> foundSolidsFaces = new List<FaceAndReference>();
					List<Autodesk.Revit.DB.Face> allSolidFaces = Geometry.SolidUtilities.GetSolidFaces(v);
					for (int i = allFaces.Count - 1; i >= 0; i--)
					{
						var f = allFaces[i];
						if (allSolidFaces.Any(x => ElementBoundingPlanes.IsCutedFacesEqual(x, f.Face)))
						{
							foundSolidsFaces.Add(allFaces[i]);
						}
					}
					if (foundSolidsFaces.Count > 0)
					{
						CutOutSolidsFaces.Add(new CutedSolidFaces(foundSolidsFaces, position, isFloorLike, front));
					}
					CutOutSolids.Add(v);
				}
			}
			catch { }

		}
	}
}
