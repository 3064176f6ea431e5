/*
 * Finds what hosts a Revit element and what a host carries, and can recreate a family instance on
 * a new host. Host lookups read Host, HostFace, the host-id parameter, a Part's source, shared
 * slab-edge curves or a caller-supplied callback. Hosted-element searches either scan a
 * caller-given element list or query the document by the host's bounding box, then keep candidates
 * whose resolved host id matches. The two rehost methods create the new instance, check its
 * orientation and copy writable parameters. They change the document, so they need an open
 * transaction. Nearly every method swallows exceptions and returns null, false or a partial list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarveDex.ElementUtils.GeometryUtils;
using GarveDex.Geometry;
using GarveDex.Geometry.Extensions;
using GarveDex.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace GarveDex.ElementUtils;

/// <summary>
/// Stateless extension and helper methods; nothing is cached between calls.
/// </summary>
public static class HostUtils
{
    /// <summary>
    /// Returns the instance's Host, or null when the instance is null or reading Host throws.
    /// </summary>
    public static Element GetHost( this FamilyInstance familyInstance )
    {
        try
        {
            if ( familyInstance != null ) return familyInstance.Host;
        }
        catch ( Exception )
        {
        }

        return null;
    }

    // Methods for openings (openings do not have host family instance
    public static Element GetHost( Element openingOrInstance )
    {
        // Only Opening and FamilyInstance are resolved here: an Opening is read directly and a
        // FamilyInstance goes through the extension overload above; any other element type, or any
        // exception, yields null.
        try
        {
            if ( openingOrInstance is Opening ) return ( openingOrInstance as Opening ).Host;
            if ( openingOrInstance is FamilyInstance ) return GetHost( openingOrInstance as FamilyInstance );
        }
        catch ( Exception )
        {
        }

        return null;
    }

    /// <summary>
    /// Reads the integer FAMILY_HOSTING_BEHAVIOR from the symbol's owning Family, with -1 as the
    /// fallback. Negative values keep None, so a missing parameter reads as unhosted; a value of 2
    /// is cast straight to the enum member numbered 2.
    /// </summary>
    public static FamilyHostingBehavior GetFamilyHostingBehavior( this FamilySymbol familySymbol )
    {
        var behavior = FamilyHostingBehavior.None;
        try
        {
            var i = ParameterUtilsAc.GetParameterValueAsInteger( familySymbol.Family,
                BuiltInParameter.FAMILY_HOSTING_BEHAVIOR, -1 );
            if ( i >= 0 ) behavior = ( FamilyHostingBehavior )i;
        }
        catch ( Exception )
        {
        }

        return behavior;
    }

    /// <summary>
    /// Same read as the FamilySymbol overload, applied to the Family itself; a failure or negative
    /// value returns None.
    /// </summary>
    public static FamilyHostingBehavior GetFamilyHostingBehavior( this Family family )
    {
        var behavior = FamilyHostingBehavior.None;
        try
        {
            var i = ParameterUtilsAc.GetParameterValueAsInteger( family, BuiltInParameter.FAMILY_HOSTING_BEHAVIOR, -1 );
            if ( i >= 0 ) behavior = ( FamilyHostingBehavior )i;
        }
        catch ( Exception )
        {
        }

        return behavior;
    }

    /// <summary>
    /// FindInserts is called with every flag on: rectangular openings, shadows, embedded walls and
    /// shared embedded inserts. Ids that don't resolve to an element are dropped; a non-HostObject
    /// gives an empty list. A one-argument call binds to this overload, not to the one with the
    /// optional flag.
    /// </summary>
    public static List<Element> GetInserts( Element hostElement )
    {
        var elements = new List<Element>();

        if ( hostElement is HostObject )
        {
            var hostObj = hostElement as HostObject;
            var insertIds = new List<ElementId>();
            insertIds = hostObj.FindInserts( true, true, true, true ).ToList();
            foreach ( var eId in insertIds )
            {
                var el = CollectorUtils.GetElement( hostObj.Document, eId );
                if ( el != null ) elements.Add( el );
            }
        }

        return elements;
    }

    /// <summary>
    /// Same insert query, but shadows follow includeShadows, and an insert is dropped when its own
    /// host resolves to a different element. An insert with no resolvable host is kept.
    /// </summary>
    public static List<Element> GetInserts( Element hostElement, bool includeShadows = true )
    {
        var newEls = new List<Element>();

        if ( hostElement is HostObject hostObj )
        {
            var insertIds = hostObj.FindInserts( true, includeShadows, true, true );
            foreach ( var eId in insertIds )
            {
                var el = CollectorUtils.GetElement( hostObj.Document, eId );
                if ( el != null )
                    if ( !HasOtherHostThan( el, hostElement ) )
                        newEls.Add( el );
            }
        }

        return newEls;
    }

    /// <summary>
    /// True only when GetHost finds a host whose Id differs from testHost; a null host counts as
    /// not having another host.
    /// </summary>
    private static bool HasOtherHostThan( Element element, Element testHost )
    {
        var host = HostUtils.GetHost( element );
        if ( host != null )
            if ( host.Id != testHost.Id )
                return true;
        return false;
    }

    /// <summary>
    /// FindInserts flags here leave out rectangular openings, embedded walls and shared embedded
    /// inserts but keep shadows. Unresolvable ids are skipped.
    /// </summary>
    public static List<Element> GetShadowInserts( Element hostElement )
    {
        var elements = new List<Element>();

        if ( hostElement is HostObject hostObj )
        {
            var insertIds = hostObj.FindInserts( false, true, false, false );
            foreach ( var eId in insertIds )
            {
                var el = CollectorUtils.GetElement( hostObj.Document, eId );
                if ( el != null ) elements.Add( el );
            }
        }

        return elements;
    }

    /// <summary>
    /// Prefers the element referenced by HostFace, so a face-based instance reports the element
    /// that owns the face. When HostFace is null or holds an invalid id, falls back to Host; any
    /// exception gives null.
    /// </summary>
    public static Element GetHostFromHostFace( this FamilyInstance familyInstance )
    {
        try
        {
            if ( familyInstance.HostFace != null )
                if ( familyInstance.HostFace.ElementId != ElementId.InvalidElementId )
                    return CollectorUtils.GetElement( familyInstance.Document, familyInstance.HostFace.ElementId );
            return familyInstance.Host;
        }
        catch ( Exception )
        {
        }

        return null;
    }

    /// <summary>
    /// Recreates a point-based instance on the face of newHost nearest to the old location point.
    /// Returns the new id, or null on null input, a non-point location, or when no face accepts the
    /// projection. The old instance is not deleted.
    /// </summary>
    public static ElementId RehostIntoColumn( Document doc, FamilyInstance oldInstance, Element newHost )
    {
        if ( oldInstance == null || newHost == null ) return null;

        // Get location point
        var lp = oldInstance.Location as LocationPoint;
        // Only LocationPoint instances are handled, since both the placement point and the
        // rotation come from it.
        if ( lp == null ) return null;

        var oldPoint = lp.Point;
        var rotation = lp.Rotation;

        // Get family symbol and activate
        var symbol = oldInstance.Symbol;
        // A symbol must be active before NewFamilyInstance can place it.
        if ( !symbol.IsActive ) symbol.Activate();


        Reference newRef = null;
        Face pickedFace = null;

        var opt = new Options
        {
            ComputeReferences = true,
            DetailLevel = ViewDetailLevel.Fine
        };

        var newHostEl = newHost;
        var geom = newHostEl.get_Geometry( opt );

        // Get all solids from host
        List<Solid> solids = null;
        // GetSolids fills the list passed by ref; the face search below runs over every face of
        // every solid it returns.
        SolidExtensionUtils.GetSolids( newHost, ref solids, false );

        var min = double.MaxValue;

        // Keeps the face whose projection of oldPoint is closest. Faces that can't project the
        // point are skipped. For example, projections at 0.5 and 0.2 leave the face at 0.2 picked.
        // ComputeReferences was set on the options so that face.Reference is usable for placement.
        foreach ( var solid in solids )
        {
            foreach ( Face face in solid.Faces )
            {
                var proj = face.Project( oldPoint );
                if ( proj != null )
                {
                    var dist = proj.XYZPoint.DistanceTo( oldPoint );
                    if ( dist < min )
                    {
                        min = dist;
                        newRef = face.Reference;
                        pickedFace = face;
                    }
                }
            }
        }

        // No face could project the point, so there is nowhere to place the instance.
        if ( newRef == null || pickedFace == null ) return null;

        // Project oldPoint on a pickedFace (face surface)
        var projectionResult = pickedFace.Project( oldPoint );
        // Re-projects onto the chosen face to get the placement point that lies on the face
        // surface.
        if ( projectionResult == null )
            return null; // Exit when point is not on Face (maybe orthogonal offset. If it is needed - it should be against face normal)
        var facePoint = projectionResult.XYZPoint;

        // Compute a normal to placing point for handOrientation
        var faceUV = pickedFace.Project( facePoint ).UVPoint;
        // The UV of the placement point gives the face normal there; it is only used to avoid a
        // reference direction that is parallel to the face normal.
        var normal = pickedFace.ComputeNormal( faceUV ).Normalize();

        var handOrientation = XYZ.BasisX;
        // A dot product above 0.99 means BasisX nearly matches the normal. For example, a face
        // normal of (1,0,0) gives 1, so BasisY is used instead.
        if ( Math.Abs( normal.DotProduct( handOrientation ) ) > 0.99 ) handOrientation = XYZ.BasisY;

        // The chosen hand direction is passed as the reference direction of the face-based
        // NewFamilyInstance overload.
        var facingOrientation = handOrientation;

        FamilyInstance newInstance = null;

        // Places the instance on the face reference at the projected point.
        newInstance = doc.Create.NewFamilyInstance( newRef, facePoint, facingOrientation, symbol );

        // Set IsWorkPlaneFlipped keeping the same
        if ( newInstance.CanFlipWorkPlane ) newInstance.IsWorkPlaneFlipped = oldInstance.IsWorkPlaneFlipped;

        // Rotation if needs
        if ( rotation != 0 )
        {
            // The old rotation is reapplied about a vertical axis through the new point; a zero
            // rotation skips this step.
            var axis = Line.CreateBound( facePoint, facePoint + XYZ.BasisZ );
            ElementTransformUtils.RotateElement( doc, newInstance.Id, axis, rotation );
        }

        // Copy parameters
        foreach ( Parameter p in oldInstance.Parameters )
            if ( !p.IsReadOnly && p.StorageType != StorageType.None )
            {
                // Parameters are matched by Definition. Only writable parameters with a storage
                // type present on both instances are copied, and the value is read with the
                // accessor that fits its StorageType.
                var np = newInstance.get_Parameter( p.Definition );
                if ( np != null && !np.IsReadOnly )
                    switch ( p.StorageType )
                    {
                        case StorageType.Double:
                            np.Set( p.AsDouble() );
                            break;
                        case StorageType.Integer:
                            np.Set( p.AsInteger() );
                            break;
                        case StorageType.String:
                            np.Set( p.AsString() );
                            break;
                        case StorageType.ElementId:
                            np.Set( p.AsElementId() );
                            break;
                    }
            }


        // The new instance id; the caller decides what to do with oldInstance.
        return newInstance.Id;
    }


    /// <summary>
    /// Recreates oldInstance on hostFace of newHost, choosing the creation overload from the old
    /// location and family placement type. Returns null when creation fails or when the new hand or
    /// facing orientation differs from the old one; in the orientation case the new instance is
    /// deleted.
    /// </summary>
    public static ElementId RehostFamilyInstance( Document doc, FamilyInstance oldInstance, Element newHost,
        Face hostFace )
    {
        // All three inputs are required; hostFace supplies both the reference and the normal.
        if ( oldInstance == null || newHost == null || hostFace == null ) return null;

        // Point locations give oldPoint. Curve locations leave it null and are placed from their
        // curve below; any other location type returns null.
        var oldLocation = oldInstance.Location;
        XYZ oldPoint = null;

        // Get the point location
        if ( oldLocation is LocationPoint lp )
            oldPoint = lp.Point;
        else if ( !( oldLocation is LocationCurve ) ) return null;

        // Get symbol and activate it
        var symbol = oldInstance.Symbol;
        // Activation is required before the symbol can be placed.
        if ( !symbol.IsActive ) symbol.Activate();

        Reference hostRef = null;
        FamilyInstance newInstance = null;

        // Every creation path is inside this try, so any API rejection leaves newInstance null and
        // ends in the null return below.
        try
        {
            // reference for host element using hostFace
            hostRef = hostFace.Reference;

            // With a face reference the instance is placed on the face; without one the
            // point-and-host overload further down is used.
            if ( hostRef != null )
            {
                // Normal of face
                var hostFaceNormal = hostFace.GetNormal();

                // Get placement points
                var hand = oldInstance.HandOrientation;

                // Only straight-line curve locations take the curve-based paths; everything else
                // goes to point placement on the face reference.
                if ( oldLocation is LocationCurve locCurve && locCurve.Curve is Line line )
                {
                    // Structural framing driven by a curve is placed with a line and level. The
                    // result must come back hosted, otherwise it is deleted and retried.
                    if ( symbol.Family.FamilyPlacementType == FamilyPlacementType.CurveDrivenStructural )
                    {
                        // The new instance is placed on the old instance's level.
                        var oldLevel = doc.GetElement( oldInstance.LevelId ) as Level;
                        try
                        {
                            // First attempt uses the line as is.
                            newInstance = doc.Create.NewFamilyInstance( line, symbol, oldLevel,
                                oldInstance.StructuralType );
                            // An unhosted result is deleted and the throw sends control to the
                            // reversed-line retry.
                            if ( newInstance == null || newInstance.Host == null )
                            {
                                if ( newInstance != null ) doc.Delete( newInstance.Id );
                                throw new Exception();
                            }
                        }
                        catch ( Exception )
                        {
                            // Retry with the line reversed; if this is also unhosted, it is
                            // deleted and newInstance is left null.
                            var reversedLine = line.CreateReversed() as Line;
                            newInstance = doc.Create.NewFamilyInstance( reversedLine, symbol, oldLevel,
                                oldInstance.StructuralType );
                            if ( newInstance == null || newInstance.Host == null )
                            {
                                if ( newInstance != null ) doc.Delete( newInstance.Id );
                                newInstance = null;
                            }
                        }

                        // without any hands flipping in most of cases
                    }
                    else
                    {
                        // Non-structural line-based families use the face-and-line overload on
                        // hostFace.
                        newInstance = doc.Create.NewFamilyInstance( hostFace, line, symbol );
                    }
                }
                else
                {
                    // Point-based placement on the face reference keeps the old HandOrientation as
                    // the reference direction.
                    newInstance = doc.Create.NewFamilyInstance( hostRef, oldPoint, hand, symbol );
                }
            }
            else
            {
                // Without a face reference, the instance is placed at the old point with newHost
                // as host, on the old level and with the old structural type.
                var oldLevel = doc.GetElement( oldInstance.LevelId ) as Level;
                newInstance = doc.Create.NewFamilyInstance( oldPoint, symbol, newHost, oldLevel,
                    oldInstance.StructuralType );
            }
        }
        catch ( Exception )
        {
        }


        // Covers both a thrown creation and a structural attempt left null.
        if ( newInstance == null ) return null; // Failed to rehost - exit

        // safety hands flipping for curves based and flip work plane if it is possible
        if ( oldInstance.CanFlipWorkPlane ) newInstance.IsWorkPlaneFlipped = oldInstance.IsWorkPlaneFlipped;
        // Regenerate makes HandOrientation and FacingOrientation reflect the flip set just above
        // before they are compared.
        doc.Regenerate();

        // Either orientation differing from the old instance counts as a failed rehost.
        if ( !newInstance.HandOrientation.IsAlmostEqualTo( oldInstance.HandOrientation ) ||
             !newInstance.FacingOrientation.IsAlmostEqualTo( oldInstance.FacingOrientation ) )
        {
            // The mismatched instance is removed so the document keeps no half-made copy.
            doc.Delete( newInstance.Id );
            return null;
        }

        // Copy parameters
        foreach ( Parameter p in oldInstance.Parameters )
            if ( !p.IsReadOnly && p.StorageType != StorageType.None )
            {
                // Writable parameters are copied by Definition and matched StorageType, as in
                // RehostIntoColumn.
                var np = newInstance.get_Parameter( p.Definition );
                if ( np != null && !np.IsReadOnly )
                    switch ( p.StorageType )
                    {
                        case StorageType.Double:
                            np.Set( p.AsDouble() );
                            break;
                        case StorageType.Integer:
                            np.Set( p.AsInteger() );
                            break;
                        case StorageType.String:
                            np.Set( p.AsString() );
                            break;
                        case StorageType.ElementId:
                            np.Set( p.AsElementId() );
                            break;
                    }
            }


        // Returns the id of the new, orientation-matched instance; oldInstance is left in place.
        return newInstance.Id;
    }

    /// <summary>
    /// Returns curve-driven family instances whose Host is hostElement, searched only within the
    /// host's bounding box. Returns null when no outline can be built, and whatever was gathered if
    /// anything later throws.
    /// </summary>
    public static List<FamilyInstance> GetHostedFamilyInstanceElementsSimple( Element hostElement )
    {
        var extraElements = new List<FamilyInstance>();

        try
        {
            // get_BoundingBox(null) is the model-space box; BoundingBoxUtils turns it into an
            // Outline for the filter.
            var outline = BoundingBoxUtils.GetOutline( hostElement.get_BoundingBox( null ) );
            if ( outline == null ) return null;

            // No tolerance is given, so only candidates whose boxes intersect the host's outline
            // are kept.
            var isectFilter = new BoundingBoxIntersectsFilter( outline );

            // The class and curve-driven filters are quick filters applied before the bounding-box
            // filter.
            var fec = new FilteredElementCollector( hostElement.Document )
                .OfClass( typeof( FamilyInstance ) )
                .WhereElementIsCurveDriven()
                .WhereElementIsNotElementType();

            // WherePasses adds the filter to this same collector, so the foreach below sees the
            // narrowed set.
            fec.WherePasses( isectFilter );

            foreach ( var fa in fec )
                try
                {
                    // A candidate that throws while Host is read is skipped by the inner catch
                    // without stopping the loop.
                    if ( fa is FamilyInstance fi && fi.Host != null && fi.Host.Id == hostElement.Id )
                        extraElements.Add( fi );
                }
                catch
                {
                }
        }
        catch
        {
        }

        // May be empty; null only comes from the missing-outline case.
        return extraElements;
    }

    /// <summary>
    /// Walks the caller's allElements from last to first, collecting the lowest-level subcomponents
    /// of anything hosted by one of hostElements. It then recurses with those subcomponents as the
    /// new hosts over the same list. getHostElementCS resolves the host of elements that are not
    /// Rebar, FamilyInstance, Opening, Part or SlabEdge.
    /// </summary>
    public static List<Element> GetHostedElements<T>( List<T> hostElements, Func<Element, Element> getHostElementCS,
        bool skipParts, bool skipWindowsDoors, IList<Element> allElements )
        where T : Element
    {
        var rebars = new List<Element>();

        try
        {
            // The backward walk matches no removal here; order only affects the order of the
            // result.
            for ( var i = allElements.Count - 1; i >= 0; i-- )
            {
                var el = allElements[i];
                try
                {
                    // Windows and doors are skipped by category id when requested; elements
                    // without a category pass through.
                    if ( skipWindowsDoors && el.Category != null )
                        if ( el.Category.Id.IntOrLong() == ( long )BuiltInCategory.OST_Windows ||
                             el.Category.Id.IntOrLong() == ( long )BuiltInCategory.OST_Doors )
                            continue;

                    if ( el is Rebar )
                    {
                        var reb = el as Rebar;
                        // Rebar uses its own host id, and its subcomponents are appended straight
                        // into the result list passed by ref.
                        var hostId = reb.GetHostId();
                        if ( hostElements.Any( h => h.Id == hostId ) )
                            SubComponentsUtils.GetAllLowestLevelSubcomonents( reb, ref rebars, true, null );
                    }
                    else if ( el is FamilyInstance )
                    {
                        var fi = el as FamilyInstance;

                        // An instance hosted by any listed host has its subcomponents gathered
                        // into a separate list, added to the result, and then used as hosts for
                        // the recursive call.
                        if ( fi.Host != null && hostElements.Any( h => h.Id == fi.Host.Id ) )
                        {
                            // A separate list keeps the recursion seeded with only this instance's
                            // subcomponents.
                            var newRebars = new List<Element>();
                            SubComponentsUtils.GetAllLowestLevelSubcomonents( fi, ref newRebars, true, null );
                            rebars.AddRange( newRebars );
                            // Recursion finds elements hosted by the subcomponents and adds them
                            // after the subcomponents themselves.
                            rebars.AddRange( GetHostedElements( newRebars
                                , getHostElementCS
                                , skipParts
                                , skipWindowsDoors
                                , allElements ) );
                        }
                    }
                    else
                    {
                        // Openings are never collected in this branch.
                        if ( el is Opening )
                            // it does not have required reference for some cutters in the same family
                            continue;

                        // Check if this element has a host 
                        var hasHost = true;
                        Element host = null;
                        // Parts either all skip, when skipParts is set, or are checked through
                        // PartUtilities. A split part gets hasHost false and is never added;
                        // otherwise its source element from GetPartsHost is the host.
                        if ( el.Category?.Id.IntOrLong() == ( long )BuiltInCategory.OST_Parts )
                        {
                            if ( skipParts ) continue; // None of Parts

                            var bep = el as Part;
                            // Only if this this split part - we are skipping iet
                            // otherwise we should check it
                            hasHost = !PartUtilities.PartUtilities.IsPartSplit( bep );

                            // The host is only looked up for parts that are not split.
                            if ( hasHost ) host = PartUtilities.PartUtilities.GetPartsHost( bep );
                        }
                        else if ( el is SlabEdge )
                        {
                            // A slab edge is hosted by the first Floor in hostElements that shares
                            // an edge curve with it.
                            var floor = hostElements.Find( x =>
                                x is Floor && IsSlabEdgeHostebByElement( el, x ) );
                            if ( floor != null )
                                host = floor;
                        }
                        else
                        {
                            // Every other element type is resolved through the caller's callback.
                            host = getHostElementCS( el );
                        }

                        // The host must resolve, be in hostElements and, for parts, not be split.
                        if ( host != null )
                            if ( hostElements.Any( h => h.Id == host.Id ) )
                                if ( hasHost )
                                {
                                    // As for family instances, the subcomponents are added and
                                    // then used as hosts for the recursive search.
                                    var newRebars = new List<Element>();
                                    SubComponentsUtils.GetAllLowestLevelSubcomonents( el, ref newRebars, true, null );
                                    rebars.AddRange( newRebars );
                                    rebars.AddRange( GetHostedElements( newRebars
                                        , getHostElementCS, skipParts, skipWindowsDoors, allElements ) );
                                }
                    }
                }
                catch
                {
                }
            }
        }
        catch
        {
        }

        // Exceptions per element are swallowed, so the list holds whatever succeeded.
        return rebars;
    }

    /// <summary>
    /// Single-host form that queries the document instead of a supplied list. Candidates come from
    /// a bounding-box search around hostElement, and each matched subcomponent is searched again
    /// around its own bounding box.
    /// </summary>
    public static List<Element> GetHostedElements( Element hostElement, Func<Element, Element> getHostElementCS,
        bool skipParts, bool skipWindowsDoors )
    {
        var rebars = new List<Element>();

        try
        {
            // Returns null when the host has no usable bounding box.
            var outline = BoundingBoxUtils.GetOutline( hostElement.get_BoundingBox( null ) );
            if ( outline == null ) return null;

            // The 0.1 tolerance is passed to the intersection filter, so candidates just at the
            // host's box edges are considered.
            var isectFilter = new BoundingBoxIntersectsFilter( outline, 0.1 );
            // The inverted category filter leaves out cameras, so only non-camera instances are
            // examined.
            var fec = new FilteredElementCollector( hostElement.Document )
                .WhereElementIsNotElementType()
                .WherePasses( new ElementCategoryFilter( BuiltInCategory.OST_Cameras,
                    true ) ); // Hack here to improve modelless selection speed
            // Part category should be collected separately. It has specific condition..
            if ( CategoryUtils.IsElementOfCategory( hostElement, BuiltInCategory.OST_Parts ) )
                fec.WherePasses( new ElementCategoryFilter( BuiltInCategory.OST_Parts, true ) );

            // Adds the box filter to the same collector before it is enumerated.
            fec.WherePasses( isectFilter );
            foreach ( var el in fec )
                try
                {
                    if ( skipWindowsDoors && el.Category != null )
                        if ( el.Category.Id.IntOrLong() == ( long )BuiltInCategory.OST_Windows ||
                             el.Category.Id.IntOrLong() == ( long )BuiltInCategory.OST_Doors )
                            continue;

                    // Rebar whose host id equals the host has its subcomponents appended straight
                    // into the result.
                    if ( el is Rebar )
                    {
                        var reb = el as Rebar;
                        // Comparison is by ElementId equality with the host.
                        if ( reb.GetHostId() == hostElement.Id )
                            SubComponentsUtils.GetAllLowestLevelSubcomonents( reb, ref rebars, true, null );
                    }
                    else if ( el is FamilyInstance )
                    {
                        var fi = el as FamilyInstance;

                        // Hosted family instances contribute their subcomponents, and each
                        // subcomponent then gets its own bounding-box search through the recursive
                        // call.
                        if ( fi.Host != null && fi.Host.Id == hostElement.Id )
                        {
                            var newRebars = new List<Element>();
                            SubComponentsUtils.GetAllLowestLevelSubcomonents( fi, ref newRebars, true, null );
                            rebars.AddRange( newRebars );
                            // One recursive call per subcomponent, each building its own
                            // collector; results are appended in that order.
                            newRebars.ForEach( x =>
                            {
                                var newRebars1 =
                                    GetHostedElements( x, getHostElementCS, skipParts, skipWindowsDoors );
                                rebars.AddRange( newRebars1 );
                            } );
                        }
                    }
                    else
                    {
                        if ( el is Opening )
                            // it does not have required reference for some cutters in the same family
                            continue;

                        // Check if this element has a host 
                        var hasHost = true;
                        Element host = null;
                        // Unlike the list-based form, a part is treated as unhosted when it is
                        // split or when it is excluded.
                        if ( el.Category?.Id?.IntOrLong() == ( long )BuiltInCategory.OST_Parts )
                        {
                            if ( skipParts ) continue; // None of Parts

                            var bep = el as Part;
                            // Only if this this split part - we are skipping iet
                            // otherwise we should check it
                            hasHost = !PartUtilities.PartUtilities.IsPartSplit( bep ) &&
                                      !PartUtilities.PartUtilities.IsPartExcluded( bep );

                            // Only an unsplit, non-excluded part is resolved to its source
                            // element.
                            if ( hasHost ) host = PartUtilities.PartUtilities.GetPartsHost( bep );
                        }
                        else if ( el is SlabEdge )
                        {
                            // Slab edges are checked against this host alone by shared edge
                            // curves.
                            if ( IsSlabEdgeHostebByElement( el, hostElement ) )
                                host = hostElement;
                        }
                        else
                        {
                            // Other types fall back to the caller's host resolver.
                            host = getHostElementCS( el );
                        }

                        // A null host makes host?.Id null, which never equals hostElement.Id, so
                        // unresolved elements are dropped.
                        if ( host?.Id == hostElement.Id && hasHost )
                        {
                            var newRebars = new List<Element>();
                            SubComponentsUtils.GetAllLowestLevelSubcomonents( el, ref newRebars, true, null );
                            rebars.AddRange( newRebars );
                            newRebars.ForEach( x =>
                            {
                                var newRebars1 =
                                    GetHostedElements( x, getHostElementCS, skipParts, skipWindowsDoors );
                                rebars.AddRange( newRebars1 );
                            } );
                        }
                    }
                }
                catch
                {
                }
        }
        catch
        {
        }

        return rebars;
    }

    /// <summary>
    /// Extension shortcut that always skips windows and doors and uses the bounding-box search.
    /// </summary>
    public static List<Element> GetHostedElements( this Element hostElement, Func<Element, Element> getHostElementCS,
        bool skipParts = false )
    {
        // skipWindowsDoors is fixed to true here.
        return GetHostedElements( hostElement, getHostElementCS, skipParts, true );
    }

    /// <summary>
    /// Wraps the list-based search for one host, again always skipping windows and doors.
    /// </summary>
    public static List<Element> GetHostedElements( Element hostElement, List<Element> allElements,
        Func<Element, Element> getHostElementCS, bool skipParts = false )
    {
        // The single host becomes a one-item host list for the generic overload.
        return GetHostedElements( new List<Element>() { hostElement }, getHostElementCS, skipParts, true,
            allElements );
    }

    /// <summary>
    /// Returns slab edges within 0.1 of the element's bounding box that share an edge curve with
    /// it. Returns null without an outline and a partial list after an exception.
    /// </summary>
    static List<Element> GetSlabEdgesFromElement( Element el )
    {
        var slabEdges = new List<Element>();
        try
        {
            // A missing bounding box gives a null outline and a null result.
            var outline = BoundingBoxUtils.GetOutline( el.get_BoundingBox( null ) );
            if ( outline == null ) return null;

            // Same 0.1 tolerance as the single-host search.
            var isectFilter = new BoundingBoxIntersectsFilter( outline, 0.1 );
            var fec = new FilteredElementCollector( el.Document )
                .WhereElementIsNotElementType()
                .OfClass( typeof( SlabEdge ) );
            fec.WherePasses( isectFilter );
            // Only slab edges that pass the shared-curve test are kept.
            foreach ( var slabEdge in fec )
                if ( IsSlabEdgeHostebByElement( slabEdge, el ) )
                    slabEdges.Add( slabEdge );
        }
        catch
        {
        }

        return slabEdges;
    }

    /// <summary>
    /// True when the slab edge and the element share at least one edge curve within 0.0001. False
    /// on null input, when both are the same element, or on any exception.
    /// </summary>
    static bool IsSlabEdgeHostebByElement( Element slabEdge, Element el )
    {
        try
        {
            // Comparing an element with itself would match every edge, so equal ids return false.
            if ( slabEdge != null && el != null && slabEdge.Id != el.Id )
            {
                // The false argument is passed as-is to GetEdgesAsCurves for both elements, so
                // they are collected the same way.
                var slabEdgeCurves = EdgeExtensionUtils.GetEdgesAsCurves( slabEdge, false );
                var elCurves = EdgeExtensionUtils.GetEdgesAsCurves( el, false );
                // Any pair of equal curves is enough. For example, one common curve among eight
                // slab-edge curves and twelve floor curves returns true.
                return slabEdgeCurves.Any( x => elCurves.Any( y => CurveUtils.IsCurvesEqual( x, y, 0.0001 ) ) );
            }
        }
        catch
        {
        }

        return false;
    }

    /// <summary>
    /// Collects symbols for geometry instances in the host's geometry, as seen in view v, that
    /// belong to the Cornices category. An exception ends the scan and returns what was found so
    /// far.
    /// </summary>
    public static List<Element> GetSweeps( HostObject host, View v )
    {
        var sweeps = new List<Element>();

        try
        {
            // Setting View takes geometry as shown in that view rather than at a detail level.
            var opt = new Options();
            opt.View = v;
            // Only GeometryInstance entries carry a symbol id; other geometry is ignored.
            foreach ( var obj in host.get_Geometry( opt ).Where( x => x is GeometryInstance ) )
            {
                var gi = obj as GeometryInstance;
                var doc = gi.GetDocument();
                var symbId = gi.GetSymbolGeometryId();
                // The symbol is looked up in the document that owns the geometry instance.
                var sym = doc.GetElement( symbId.SymbolId );
                // Only a symbol in the Cornices category is added.
                if ( sym != null )
                    if ( sym.Category.Id.IntOrLong() == ( long )BuiltInCategory.OST_Cornices )
                        sweeps.Add( sym );
            }
        }
        catch
        {
        }

        return sweeps;
    }

    /// <summary>
    /// Fills the caller's dictionary with the categories of elements whose simple host is this
    /// element, keyed by category name. Candidates come from a bounding-box search with no
    /// tolerance.
    /// </summary>
    public static void FindWhatCategoriesElementHosts( Element element,
        ref Dictionary<string, Category> hostedCategories )
    {
        // A null box means nothing is searched and the dictionary is left as is.
        var boundingBox = element.get_BoundingBox( null );
        if ( boundingBox != null )
        {
            // The box is enabled before use, and the check below runs only if that took effect.
            if ( !boundingBox.Enabled ) boundingBox.Enabled = true;

            if ( boundingBox.Enabled )
            {
                Outline outline = null;
                try
                {
                    // A failed Outline construction leaves outline null, which then goes to the
                    // filter constructor.
                    outline = new Outline( boundingBox.Min, boundingBox.Max );
                }
                catch
                {
                }

                // Every element in the document whose box intersects the outline is a candidate.
                var isectFilter = new BoundingBoxIntersectsFilter( outline );
                var elements = new FilteredElementCollector( element.Document )
                        .WherePasses( isectFilter )
                        .ToElements()
                    ;

                var id = element.Id;
                foreach ( var el in elements )
                    if ( IsElementHostedByOtherElement( el, id ) )
                        if ( el.Category != null )
                            try
                            {
                                // Dictionary.Add throws on a repeated name; the catch keeps the
                                // first category stored under that name.
                                hostedCategories.Add( el.Category.Name, el.Category );
                            }
                            catch
                            {
                            }
            }
        }
    }

    /// <summary>
    /// List version of the category scan; duplicates are avoided by category Id instead of by name.
    /// </summary>
    public static void FindWhatCategoriesElementHosts( Element element,
        ref List<Category> hostedCategories )
    {
        var boundingBox = element.get_BoundingBox( null );
        if ( boundingBox != null )
        {
            if ( !boundingBox.Enabled ) boundingBox.Enabled = true;

            if ( boundingBox.Enabled )
            {
                Outline outline = null;
                try
                {
                    outline = new Outline( boundingBox.Min, boundingBox.Max );
                }
                catch
                {
                }

                var isectFilter = new BoundingBoxIntersectsFilter( outline );
                var elements = new FilteredElementCollector( element.Document )
                        .WherePasses( isectFilter )
                        .ToElements()
                    ;

                var id = element.Id;
                foreach ( var el in elements )
                    if ( IsElementHostedByOtherElement( el, id ) )
                        if ( el.Category != null )
                            try
                            {
                                // Adds the category only if no category with the same Id is
                                // already listed.
                                if ( !hostedCategories.Any( x => x.Id == el.Category.Id ) )
                                    hostedCategories.Add( el.Category );
                            }
                            catch
                            {
                            }
            }
        }
    }

    /// <summary>
    /// Returns every element whose simple host is this element, searched in doc by bounding-box
    /// intersection. Returns an empty list when the element has no usable box or the search throws.
    /// </summary>
    public static List<Element> FindElementsHostetByElement( Element element, Document doc )
    {
        var hostedElements = new List<Element>();

        try
        {
            // doc, not element.Document, is queried for candidates.
            var boundingBox = element.get_BoundingBox( null );
            if ( boundingBox != null )
            {
                if ( !boundingBox.Enabled ) boundingBox.Enabled = true;

                if ( boundingBox.Enabled )
                {
                    Outline outline = null;
                    try
                    {
                        outline = new Outline( boundingBox.Min, boundingBox.Max );
                    }
                    catch
                    {
                    }

                    var isectFilter = new BoundingBoxIntersectsFilter( outline );
                    // All element classes are collected, with no type or category filter before
                    // the box test.
                    var elements = new FilteredElementCollector( doc )
                            .WherePasses( isectFilter )
                            .ToElements()
                        ;

                    var id = element.Id;
                    foreach ( var el in elements )
                        if ( IsElementHostedByOtherElement( el, id ) )
                            hostedElements.Add( el );

                    // Returns early once the box search has run; other paths fall through to the
                    // same list.
                    return hostedElements;
                }
            }
        }
        catch
        {
        }

        return hostedElements;
    }

    /// <summary>
    /// True only when a host resolves and its Id equals neededHostId.
    /// </summary>
    static bool IsElementHostedByOtherElement( Element element, ElementId neededHostId )
    {
        var host = GetElementHostSimple( element );
        if ( host != null )
            if ( host.Id == neededHostId )
                return true;
        return false;
    }

    /// <summary>
    /// Resolves a host by trying, in order: HOST_ID_PARAM, FamilyInstance.Host, a SuperComponent
    /// that is a FamilyInstance, Opening.Host, DividedSurface.Host, then RebarUtils for Rebar. The
    /// first non-null result wins; otherwise null.
    /// </summary>
    public static Element GetElementHostSimple( Element element )
    {
        try
        {
            // Host ID based (works with most of elements, anyway)
            var paramhostId = ParameterUtilsAc.GetParameter( element, BuiltInParameter.HOST_ID_PARAM );
            // The parameter route is tried first for every element, whatever its type.
            if ( paramhostId != null )
            {
                // An id that doesn't resolve falls through to the type-specific checks.
                var h = CollectorUtils.GetElement( element.Document, paramhostId.AsElementId() );
                if ( h != null ) return h;
            }

            // try other ways
            try
            {
                // Type checks are exclusive, so only the branch for the element's own class is
                // tried.
                if ( element is FamilyInstance )
                {
                    var fi = element as FamilyInstance;
                    if ( fi.Host != null )
                        return fi.Host;
                    // A nested instance without Host reports its parent instance as host.
                    if ( fi.SuperComponent != null )
                    {
                        var hostComponent = fi.SuperComponent;
                        if ( hostComponent is FamilyInstance )
                            return hostComponent;
                    }
                }
                else if ( element is Opening )
                {
                    var op = element as Opening;
                    if ( op.Host != null )
                        return op.Host;
                }
                else if ( element is DividedSurface )
                {
                    var ds = element as DividedSurface;
                    if ( ds.Host != null )
                        return ds.Host;
                }
                else if ( element is Rebar )
                {
                    // Rebar host lookup is handed to RebarUtils.GetHost.
                    var host = RebarUtils.GetHost( element as Rebar );
                    if ( host != null )
                        return host;
                }
            }
            catch
            {
            }
        }
        catch
        {
        }

        // Reached when no route finds a host or an exception is swallowed.
        return null;
    }

    /// <summary>
    /// Returns curve-driven family instances near the host that have a HostFace. When checkForHost
    /// is true, the face must belong to hostElement. tolerance is passed to the bounding-box
    /// filter; returns null without an outline.
    /// </summary>
    public static List<FamilyInstance> GetHostedByFaceFamilyInstanceElementsSimple( Element hostElement,
        bool checkForHost = true, double tolerance = 0.0 )
    {
        var extraElements = new List<FamilyInstance>();

        try
        {
            // The host's model-space box becomes the search outline.
            var outline = BoundingBoxUtils.GetOutline( hostElement.get_BoundingBox( null ) );
            if ( outline == null ) return null;

            // A tolerance of 0.0 limits the search to boxes that actually intersect.
            var isectFilter = new BoundingBoxIntersectsFilter( outline, tolerance );

            var fec = new FilteredElementCollector( hostElement.Document )
                    .OfClass( typeof( FamilyInstance ) )
                    .WhereElementIsCurveDriven()
                    .WhereElementIsNotElementType()
                ;
            fec.WherePasses( isectFilter );
            foreach ( var fa in fec )
                try
                {
                    // Instances without a HostFace reference are never added.
                    if ( fa is FamilyInstance fi )
                        if ( fi.HostFace != null )
                        {
                            // The face reference is resolved through Document.GetElement; a
                            // different owner skips the instance, and a resolution error is
                            // swallowed by the inner catch.
                            if ( checkForHost )
                                if ( hostElement.Document.GetElement( fi.HostFace ).Id !=
                                     hostElement.Id )
                                    continue;

                            // With checkForHost false, any face-hosted curve-driven instance in
                            // the box is added.
                            extraElements.Add( fi );
                        }
                }
                catch
                {
                }
        }
        catch
        {
        }

        return extraElements;
    }
}
