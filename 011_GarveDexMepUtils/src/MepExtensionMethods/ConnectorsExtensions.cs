/*
 * Extension methods that find and compare the connectors of Revit elements. Every element-level
 * query goes through GetConnectors, which passes the element to ConnectorUtils. The
 * Is...WithConnectors checks test a type or built-in category first, then require a non-empty
 * connector list. Other methods pick one connector from a set, either by the smallest angle to a
 * direction or by the largest cross-section area from GetArea, and test whether a two-connector
 * fitting is straight.
 */
using GarveDex.CollectionExtensions;
using GarveDex.ElementUtils.ExtensionMethods;
using GarveDex.Geometry.Extensions;
using GarveDex.Utilities;
using GarveDex.Utilities.Extensions;
using Autodesk.Revit.DB;

namespace GarveDex.MepUtils.MepExtensionMethods; 

public static class ConnectorsExtensions
{
    /// <summary>
    /// Because &amp;&amp; short-circuits, connectors are fetched only for MEPCurve elements.
    /// </summary>
    public static bool IsMepCurveWithConnectors(this Element element)
    {
        return element is MEPCurve
               && !GetConnectors(element).IsNullOrEmptyIList();
    }

    /// <summary>
    /// The category test runs first, so GetConnectors is skipped for other categories; the pipe
    /// accessory and duct accessory checks below work the same way.
    /// </summary>
    public static bool IsFabricationPipeworkWithConnectors(this Element element)
    {
        return element.GetBuiltInCategory() == BuiltInCategory.OST_FabricationPipework
               && !GetConnectors(element).IsNullOrEmptyIList();

    }

    public static bool IsFabricationDuctworkWithConnectors(this Element element)
    {
        return element.GetBuiltInCategory() == BuiltInCategory.OST_FabricationDuctwork
               && !GetConnectors(element).IsNullOrEmptyIList();

    }

    public static bool IsFabricationContainmentWithConnectors(this Element element)
    {
        return element.GetBuiltInCategory() == BuiltInCategory.OST_FabricationContainment
               && !GetConnectors(element).IsNullOrEmptyIList();

    }

    /// <summary>
    /// Accepts any FamilyInstance that has connectors, whatever its category.
    /// </summary>
    public static bool IsMepInstanceWithConnectors(this Element element)
    {
        if (element is not FamilyInstance) return false;

        return !GetConnectors(element).IsNullOrEmptyIList();
    }

    public static bool IsPipeworkAccessoryWithConnectors(this Element element)
    {
        return element.GetBuiltInCategory() == BuiltInCategory.OST_PipeAccessory
               && !GetConnectors(element).IsNullOrEmptyIList();

    }

    public static bool IsDuctworkAccessoryWithConnectors(this Element element)
    {
        return element.GetBuiltInCategory() == BuiltInCategory.OST_DuctAccessory
               && !GetConnectors(element).IsNullOrEmptyIList();

    }

    static public List<Connector> GetConnectors(this Element element)
    {
        return ConnectorUtils.GetConnectors(element);
    }

    /// <summary>
    /// Connectors are appended in element order. An exception ends the loop, and the connectors
    /// gathered up to then are returned, so the result is never null.
    /// </summary>
    static public List<Connector> GetConnectors(this List<Element> elements)
    {
        List<Connector> list = new();
        try
        {
            foreach (var element in elements)
            {
                var connectors =  element.GetConnectors();
                if (!connectors.IsNullOrEmptyIList())
                    list.AddRange(connectors);
            }
        }
        catch(Exception)
        {

        }
        return list;
    }

    /// <summary>
    /// Compares each connector's Z axis with n and keeps only a strictly smaller angle, so ties go
    /// to the earlier connector. An empty list, or an exception before any match, gives null.
    /// </summary>
    static public Connector FindConnectorBySmallestAngleToNormal(this List<Connector> connectors, XYZ n)
    {
        Connector con = null;
        try
        {
            double smallestAngle = double.MaxValue;
            foreach (Connector connector in connectors)
            {
                double angle = connector.CoordinateSystem.BasisZ.GetSmallestAngle(n);
                if (angle < smallestAngle)
                {
                    smallestAngle = angle;
                    con = connector;
                }
            }
        }
        catch (Exception)
        {

        }

        return con;
    }

    static public Connector GetBiggestConnector(this Element e)
    {
        List<Connector> connectors = e.GetConnectors();
        if (connectors.IsEmpty())
        {
            return null;
        }

        // When all areas are equal, the primary connector wins; if there is none, the one with the
        // lowest Id wins.
        if (connectors.All(c => c.GetArea().IsDoubleEqual(connectors[0].GetArea())))
        {
            Connector primary = connectors.Find(c => c.GetMEPConnectorInfo().IsPrimary);
            if (primary == null)
            {
                primary = connectors.OrderBy(c => c.Id).FirstOrDefault();
            }

            return primary;
        }

        // Keeps the largest area and breaks equal-area ties by lower Id. For example, areas 2, 5,
        // 5 with Ids 3, 1, 2 give the connector with Id 1.
        Connector connector = connectors.FirstOrDefault();
        double currentArea = connector.GetArea();
        foreach (Connector current in connectors)
        {
            var area = current.GetArea();
            if (area.IsMoreAndNotEqual(currentArea))
            {
                connector = current;
                currentArea = area;
            }

            //if equal area
            if (area.IsDoubleEqual(currentArea) && current.Id < connector.Id)
            {
                connector = current;
            }
        }

        return connector;
    }

    /// <summary>
    /// Round profiles use the radius, and rectangular and oval profiles use height times width; any
    /// other shape gives 0.
    /// </summary>
    static public double GetArea(this Connector connector)
    {
        var area = 0.0;
        switch (connector.Shape)
        {
            case ConnectorProfileType.Round:
                area = DoubleUtilities.CircleArea(connector.Radius);
                break;
            case ConnectorProfileType.Rectangular:
            case ConnectorProfileType.Oval:
                area = connector.Height * connector.Width;
                break;
        }
        
        return area;
    }

    /// <summary>
    /// True only for exactly two connectors of the same shape whose origins lie on the first
    /// connector's Z axis; any exception gives false.
    /// </summary>
    static public bool FittingHasOnlyTwoConnectorsOnSameLine(this Element e)
    {
        try
        {
            List<Connector> connectors = e.GetConnectors();
            if (connectors.IsEmpty())
                return false;

            if (connectors.Count != 2)
                return false;

            if (connectors.Any(c => c.Shape != connectors[0].Shape))
                return false;

            var c1 = connectors[0];
            var c2 = connectors[1];
            // The second origin is projected onto the plane through the first origin, normal to
            // its Z axis; the projection lands on the first origin only if both lie on that axis.
            var plane = c1.Origin.NewPlane(c1.CoordinateSystem.BasisZ);
            var newP2 = c2.Origin.GetOnPlane(plane);
            if (newP2.ArePointsEqual(c1.Origin, 0.0001))
            {
                return true;
            }
        }
        catch
        {
        }

        return false;
    }
}
