/*
 * Holds the IsOpeningifBiggerThan threshold, 2.0 by default, set either directly or from a
 * GlobalGeometryRule.
 */
#region Autodesk.Revit.DB namespace

using GarveDex.Geometry;
using GarveDex.Geometry.DataClasses;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

#endregion // Autodesk.Revit.DB namespace

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.GeometryParsing
{
	public class CutParserBase
	{
		public double IsOpeningifBiggerThan { get => _isOpeningifBiggerThan; set => _isOpeningifBiggerThan = value; }

		private double _isOpeningifBiggerThan = 2.0;

		public CutParserBase()
		{

		}
		public void SetSettings(double cutIsOpeningIfBiggerThen)
		{
			_isOpeningifBiggerThan = cutIsOpeningIfBiggerThen;	
		}
		/// <summary>
		/// If settings or its Global part is null, the exception is swallowed and the previous
		/// value kept.
		/// </summary>
		public void SetSettings(GlobalGeometryRule settings)
		{
			try
			{
				_isOpeningifBiggerThan = settings.Global.CutIsOpeningIfBiggerThen;
			}
			catch { }
		}
	}
}
