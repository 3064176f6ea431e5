/*
 * Reads the layered build-up of Revit host element types and turns it into thickness figures.
 * Type-level methods fetch the CompoundStructure and add up its layer widths. Instance overloads
 * first find the type: floor type, ceiling type through HostObjectUtilities, or roof type, then
 * hand over to the layer sum. Walls and wall types use their Width instead. Exceptions are
 * swallowed, so lookups give null or false and thickness methods give 0. GetSweeps collects nested
 * family elements of one fixed category from a host's view geometry.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Collections.Generic;
using System.Linq;
using GarveDex.Utilities.Extensions;

namespace GarveDex.ElementUtils
{
    public class CompoundStructureLayerUtils
    {
        public static CompoundStructure GetCompoundStructure(HostObjAttributes elementType)
        {
            try
            {
                // GetCompoundStructure can itself return null for types without layers, and any
                // exception also ends in null.
                if (elementType != null) return elementType.GetCompoundStructure();
            }
            catch (System.Exception)
            {
            }
            return null;
        }

        public static List<CompoundStructureLayer> GetCompoundStructureLayers(HostObjAttributes elementType)
        {
            try
            {
                if (elementType != null)
                {
                    CompoundStructure cs = elementType.GetCompoundStructure();
                    // Returns null rather than an empty list when there is no structure, so
                    // callers must check before iterating.
                    if (cs != null) return cs.GetLayers().ToList();
                }
            }
            catch (System.Exception)
            {
            }
            return null;

          
        }
        public static double GetThicknessFromLayers(Floor floor)
        {
            try
            {
               // A null floor throws inside the try, so the result is 0 rather than an exception.
               return GetThicknessFromLayers(floor.FloorType);
            }
            catch { }
            return 0;
        }
        public static double GetThicknessFromLayers(Ceiling ceiling)
        {
            try
            {
                return GetThicknessFromLayers(HostObjectUtilities.GetHostObjectType(ceiling));
            }
            catch { }
            return 0;
        }

        public static double GetThicknessFromLayers(Wall wall)
        {
            try
            {
                // Walls report Width directly instead of summing their layers.
                return wall.Width;
            }
            catch { }
            return 0;
        }
        public static double GetThickness(HostObjAttributes hostType)
        {
            try
            {
                // Floor and roof types sum their layers and wall types use Width. Any other type,
                // such as a ceiling type, falls through to 0.
                if (hostType is FloorType || hostType is RoofType)
                    return GetThicknessFromLayers(hostType);
                else if (hostType is WallType wt)
                    return wt.Width;
            }
            catch { }
            return 0;
        }

        public static double GetThicknessFromLayerss(HostObject host)
        {
            try
            {
                // Anything that is not a floor, ceiling or roof goes to the Wall overload. A
                // non-wall becomes null there, its Width access throws, and the result is 0.
                if (host is Floor)
                    return GetThicknessFromLayers(host as Floor);
                else if (host is Ceiling)
                   return GetThicknessFromLayers(host as Ceiling);
                else if (host is RoofBase)
                    return GetThicknessFromLayers((host as RoofBase).RoofType);
                else
                    return GetThicknessFromLayers(host as Wall);
            }           
            catch { }
            return 0;
        }
        /// <summary>
        /// Sums every layer width. For example, layers of 0.05, 0.5 and 0.1 give 0.65. When there
        /// is no structure, the null layer list throws in the foreach and the catch returns 0.
        /// </summary>
        public static double GetThicknessFromLayers(HostObjAttributes element)
        {
            double thicknessRes = 0d;
            try
            {
                if (element != null)
                {
                    List<CompoundStructureLayer> wallLayers = GetCompoundStructureLayers(element);
                    foreach (CompoundStructureLayer layer in wallLayers)
                    {
                        thicknessRes += layer.Width;
                    }
                }
            }
            catch { }
            return thicknessRes;
        }
        public static HostObjAttributes GetHostObjectType(HostObject host)
        {
            // Yields null whenever the resolved type is not a HostObjAttributes.
            return ElementInfoUtils.GetObjectTypeAsElement(host, null) as HostObjAttributes;


        }
        public static List<Element> GetSweeps(HostObject host, View v)
        {
            List<Element> outRes = new List<Element>();
            try
            {
                Options options = new Options();
                // Setting View makes the geometry view-specific, so only what that view shows is
                // searched.
                options.View = v;
                // Only top-level GeometryInstance objects are inspected, and each one's symbol
                // element is looked up by id.
                foreach (GeometryInstance inst in host.get_Geometry(options).Where(x => x is GeometryInstance))
                {
                    Element el = inst.GetDocument().GetElement(inst.GetSymbolGeometryId().SymbolId);
                    // An element with a null Category throws. The catch sits outside the loop, so
                    // the elements found so far are returned and the rest are not scanned.
                    if (el != null && el.Category.Id.IntOrLong() == -2000181) outRes.Add(el);//sweep, fascia
                }
            }catch
            {
            }
            return outRes;
        }
        public static bool AllLayersHasMaterialAssigned(HostObjAttributes elementType)
        {
           CompoundStructure c = GetCompoundStructure(elementType);
            if (c!=null)
            {
                // An empty layer list passes All and returns true, while a missing structure
                // returns false.
                return c.GetLayers().All(x => x.MaterialId!= ElementId.InvalidElementId);
            }
            return false;
        }
    }
}
