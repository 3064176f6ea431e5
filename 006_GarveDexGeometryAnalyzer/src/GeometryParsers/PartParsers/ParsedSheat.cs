/*
 * Holds the parsed state of one element. The document and unique id are captured from the element
 * when the object is built. Several variants of bounding planes are stored alongside faces, cuts,
 * corner points and the profile contour. Every size property reads BPOriginal and falls back to BP
 * when BPOriginal is null.
 */
using GarveDex.Geometry;
using GarveDex.Geometry.Extensions;
using GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using GarveDex.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using GarveDex.GeometryAnalyzer.Models;
using GarveDex.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;
using Element = Autodesk.Revit.DB.Element;

namespace GarveDex.GeometryAnalyzer.GeometryParsers.PartParsers;

public class ParsedSheat : IParsedSheat, IParsedElement
{
	private Element _e;

	/// <summary>
	/// A null element is accepted, and Doc and ElementUID are then null. Setting E later does not
	/// refresh Doc or ElementUID.
	/// </summary>
	public ParsedSheat( Element e )
	{
		Doc = e?.Document;
		ElementUID = e?.UniqueId;
		E = e;
	}

	public string ElementUID { get; set; }

	public Document Doc { get; set; }

	public Element E
	{
		get => _e;
		set => _e = value;
	}

	public PositionVectors ElementPv { get; set; }

	public PositionVectors PV { get; set; }

	public BoundingPlanes BPInitial { get; set; }

	public List<CutInfo> InitialCutouts { get; set; } = [];

	public BoundingPlanes BP { get; set; }

	public BoundingPlanes BPOriginal { get; set; }

	public BoundingPlanes BpByElementPv { get; set; }

	public bool UseBpOriginalGeometry { get; set; }

	public BoundingPlanes BpOriginalGeometry { get; set; }

	/// <summary>
	/// Gets or sets the joined solid.
	/// </summary>
	/// <remarks>
	/// Gets or sets the joined solid.
	/// </remarks>
	public Solid JoinedSolid { get; set; }

	/// <summary>
	/// Gets or sets the faces.
	/// </summary>
	/// <remarks>
	/// Gets or sets the faces.
	/// </remarks>
	public List<FaceInfo> Faces { get; set; }

	public BoundingFaces BF { get; set; }

	/// <summary>
	/// L_by_Solids is the approximate length of this centre line, and it is 0 when both BPOriginal
	/// and BP are null.
	/// </summary>
	public Curve LC_by_Solids => ( BPOriginal ?? BP )?.CenterL;

	public double L_by_Solids => LC_by_Solids?.ApproximateLength ?? 0;

	/// <summary>
	/// Unlike the length, these distance properties need BPOriginal or BP to be set before they are
	/// read.
	/// </summary>
	public double W_by_Solids => ( BPOriginal ?? BP ).Back.DistanceTo( ( BPOriginal ?? BP ).Front );

	public double H_by_Solids => ( BPOriginal ?? BP ).Top.DistanceTo( ( BPOriginal ?? BP ).Bottom );

	/// <summary>
	/// The _PV variants measure between a different set of plane pairs: left/right, fence side and
	/// its opposite, and table side/top side.
	/// </summary>
	public double L_by_Solids_PV => ( BPOriginal ?? BP ).Left.DistanceTo( ( BPOriginal ?? BP ).Right );

	public double W_by_Solids_PV => ( BPOriginal ?? BP ).FenceSide.DistanceTo( ( BPOriginal ?? BP ).FenceSideOp );

	public double H_by_Solids_PV => ( BPOriginal ?? BP ).TableSide.DistanceTo( ( BPOriginal ?? BP ).TopSide );

	public BoundaryPointsByFrame CornerPoints { get; set; }

	public List<ICut> Cuts { get; set; } = [];

	public ProfileByVectors ProfileContour { get; set; }

	public Dictionary<string, object> AdditionalCachedProperties { get; set; }
}
