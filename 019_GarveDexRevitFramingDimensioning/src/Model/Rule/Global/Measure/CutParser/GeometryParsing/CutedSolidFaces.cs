/*
 * Groups the faces of one cut-out solid with the position, floor-like flag and PositionVectors
 * frame they were found in, and translates that position into another frame. The constructor
 * stamps every given face with one new GUID so faces of the same solid can be recognised later.
 */
#region Autodesk.Revit.DB namespace

using GarveDex.Geometry;
using GarveDex.Geometry.DataClasses;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using Autodesk.Revit.DB;
using System.Collections.Generic;
#endregion  // Autodesk.Revit.DB namespace

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.GeometryParsing
{
	public  class CutedSolidFaces
	{


		public List<FaceAndReference> SolidFaces = new List<FaceAndReference>();
		

		private PositionVectors Front;
		public WorkshopDrawings.TextNote.PositionType Position = WorkshopDrawings.TextNote.PositionType.CENTER;
		public bool IsFloorLike = false;
		public CutedSolidFaces(List<FaceAndReference> cutedSolidFaces, WorkshopDrawings.TextNote.PositionType position, bool isFloorLike, PositionVectors front)
		{
			IsFloorLike = isFloorLike;
			Front = front;
			var solidsGuid = System.Guid.NewGuid().ToString();
			// The caller's list itself is stored, and its FaceAndReference objects are the ones
			// modified below.
			SolidFaces = cutedSolidFaces; 
			
			SolidFaces.ForEach(x => x.SolidGuid = solidsGuid);
			Position = position;
		}

		/// <summary>
		/// Compares the stored front direction with the directions of pv. Matching pv.Front returns
		/// Position unchanged. Matching another side turns CENTER into that side and any other
		/// position into its opposite, so matching pv.Top gives TOP for CENTER and BOTTOM
		/// otherwise. Matching pv.Back gives BACK for CENTER and CENTER otherwise. No match or an
		/// exception gives CENTER.
		/// </summary>
		public WorkshopDrawings.TextNote.PositionType ConvertFrontBackPositionToViewPos(CutParser.Model.PositionVectors pv)
		{
			var result = WorkshopDrawings.TextNote.PositionType.CENTER;
			try
			{
				if (Front.Front.IsAlmostEqualTo(pv.Front))
				{
					return Position;
				}
				else
				if (Front.Front.IsAlmostEqualTo(pv.Back))
				{
					if (Position == WorkshopDrawings.TextNote.PositionType.CENTER)
					{
						return WorkshopDrawings.TextNote.PositionType.BACK;
					}
					return WorkshopDrawings.TextNote.PositionType.CENTER;
				}
				else
				if (Front.Front.IsAlmostEqualTo(pv.Top))
				{
					if (Position == WorkshopDrawings.TextNote.PositionType.CENTER)
					{
						return WorkshopDrawings.TextNote.PositionType.TOP;
					}
					return WorkshopDrawings.TextNote.PositionType.BOTTOM;
				}
				else
				if (Front.Front.IsAlmostEqualTo(pv.Bottom))
				{
					if (Position == WorkshopDrawings.TextNote.PositionType.CENTER)
					{
						return WorkshopDrawings.TextNote.PositionType.BOTTOM;
					}
					return WorkshopDrawings.TextNote.PositionType.TOP;
				}
				else
				if (Front.Front.IsAlmostEqualTo(pv.Right))
				{
					if (Position == WorkshopDrawings.TextNote.PositionType.CENTER)
					{
						return WorkshopDrawings.TextNote.PositionType.RIGHT;
					}
					return WorkshopDrawings.TextNote.PositionType.LEFT;
				
				}
				else
				if (Front.Front.IsAlmostEqualTo(pv.Left))
				{
					if (Position == WorkshopDrawings.TextNote.PositionType.CENTER)
					{
						return WorkshopDrawings.TextNote.PositionType.LEFT;
					}
					return WorkshopDrawings.TextNote.PositionType.RIGHT;
				}

			}
			catch
			{ }
			return result;
		}
	}
}
