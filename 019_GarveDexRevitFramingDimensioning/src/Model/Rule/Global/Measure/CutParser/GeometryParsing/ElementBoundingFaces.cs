/*
 * Holds an element's faces grouped by the six sides front, back, top, bottom, left and right, each
 * list starting empty.
 */
#region Autodesk.Revit.DB namespace

using GarveDex.Geometry.DataClasses;
using System.Collections.Generic;
#endregion // Autodesk.Revit.DB namespace

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.GeometryParsing
{
	/// <summary>
	/// Stores data only; callers fill the lists directly.
	/// </summary>
	public class ElementBoundingFaces
	{
		public List<FaceAndReference> FrontFaces = new List<FaceAndReference>();
		public List<FaceAndReference> BackFaces = new List<FaceAndReference>();

		public List<FaceAndReference> TopFaces = new List<FaceAndReference>();
		public List<FaceAndReference> BottomFaces = new List<FaceAndReference>();

		public List<FaceAndReference> LeftFaces = new List<FaceAndReference>();
		public List<FaceAndReference> RightFaces = new List<FaceAndReference>();
	}
}
