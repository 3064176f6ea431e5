/*
 * Decides whether an insertion point sits against the element a detail connects to, measures the
 * distance from that point to the element, writes that distance into the detail's "Distance To"
 * parameters and registers the detail as an attachment of the element. Points and search
 * directions are mapped through the inverse of Transform into the connected element's coordinate
 * space. A line cast from the point is then intersected with every face of the element. When the
 * element has no faces, its location curve is used instead. InitializeConnectionToElement sets the
 * distance parameters first and then adds the attachment, keyed by the connection type's name.
 */
using System.Collections.Generic;
using System.Linq;
using GarveDex.CollectionExtensions;
using GarveDex.Common;
using GarveDex.ElementUtils;
using GarveDex.Geometry;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using GarveDex.Revit.InsertExtensions.Insertion;
using GarveDex.Revit.InsertExtensions.Model.Base;
using GarveDex.Revit.InsertExtensions.Model.Hosts;
using Autodesk.Revit.DB;
using Line = Autodesk.Revit.DB.Line;

namespace GarveDex.Revit.InsertExtensions.Model.Connection
{
    public class ConnectionToElement
    {
        /// <summary>
        /// Parameter names looked up on the inserted detail. "Distance To" is written whenever it
        /// exists; the wall and deck variants are written only for left/right and top/bottom
        /// connection types.
        /// </summary>
        private const string _distanceToName = "Distance To";
        private const string _distanceToWall = "Distance To Wall";
        private const string _distanceToDeck = "Distance To Deck";
        /// <summary>
        /// Transform starts as identity, so until a caller replaces it, points and directions reach
        /// the face tests unchanged.
        /// </summary>
        public ConnectionToElement(Element connectTo, ElementConnectionType connection)
        {
            ConnectTo = connectTo;
            Connection = connection;
            Transform = Transform.Identity;
        }
        public Element ConnectTo { get; private set; }
        public ElementConnectionType Connection { get; private set; }

        /// <summary>
        /// Its inverse converts incoming points and vectors into the connected element's space, and
        /// the forward transform maps the element's location point back out, so one transform must
        /// describe both directions consistently.
        /// </summary>
        public Transform Transform { get; set; }

        /// <summary>
        /// Проверка наличия точки вставки на одной полке или 
        /// грани сразу нескольких элементов арматуры (потом можем полку заменить на грань вообще)
        /// </summary>
        /// <param name="location">Точка вставки</param>
        /// <param name="host">Хост вставки</param>
        /// <param name="connectionSettings">The connection settings.</param>
        /// <param name="hostLengthVector">The host vector.</param>
        /// <returns>Точка вставки лежит на одной грани арматуры</returns>
        public bool IsOnConnectionElement(XYZ location, ElementHostBase host,
            ConnTypeSettings connectionSettings, XYZ hostLengthVector)
        {
            // Checks run in a fixed order. The settings flag bypasses everything, even a null
            // ConnectTo, so a missing element only fails when the flag is off.
            if (connectionSettings.DoNotCheckIntersectionToConnectionElementFromFoundPointInSearchDirection)
            {
                return true;
            }

            if (ConnectTo == null)
            {
                return false;
            }

            // Elements that the global setting treats as line-based count as touching without any
            // geometry test.
            if (SmartDetailsGlobalSettings.IsAllowedPointBasedElemenInConnectionIntersectionSearchIsLikeLineBase(
                    ConnectTo))
            {
                return true;
            }

            // Если соединяем верх/низ элемента, и этот элемент наклонный, тогда не проверяем
            if (connectionSettings.ConnectionDirection.IsTopBottomFull() 
                && hostLengthVector.IsSlopedButNotVertical())
            {
                return true;
            }

            // Если вставляем вертикально как труба, тоже проверка не нужна.
            if (host is IMepHost mepBase && mepBase.IsVertical(location))
            {
                // A MEP host that is vertical at this particular location skips the test; the
                // check uses the location-aware IsVertical overload.
                return true;
            }

            // This overload derives the search direction from the host and connection type rather
            // than taking it from the caller. The direction is null for types that are neither
            // vertical nor horizontal.
            var conType = connectionSettings.ConnectionType;
            var connectionDirection = GetStandardConnectionDirection(host, conType);

            // The search line is unbound, so faces on either side of the location count, and a
            // single hit on any face is enough.
            var intersections = GetIntersectionsWithElementFacesByFaceSearchingLine(location, connectionDirection, ConnectTo);
            return intersections.Count > 0;
        }

        /// <summary>
        /// Проверка наличия точки вставки на одной полке или 
        /// грани сразу нескольких элементов арматуры (потом можем полку заменить на грань вообще)
        /// </summary>
        /// <param name="location">Точка вставки</param>
        /// <param name="direction">The search direction.</param>
        /// <param name="connectionSettings">The connection settings.</param>
        /// <param name="hostLengthVector">The host vector.</param>
        /// <returns>Точка вставки лежит на одной грани арматуры</returns>
        public bool IsOnConnectionElement(XYZ location, XYZ direction,
            ConnTypeSettings connectionSettings, XYZ hostLengthVector)
        {
            // Same early exits as the host-based overload, plus a global switch that turns face
            // checking off entirely, and a location-curve fallback when no face is hit.
            if (connectionSettings.DoNotCheckIntersectionToConnectionElementFromFoundPointInSearchDirection)
            {
                return true;
            }

            if (ConnectTo == null)
            {
                return false;
            }

            if (SmartDetailsGlobalSettings.IsAllowedPointBasedElemenInConnectionIntersectionSearchIsLikeLineBase(ConnectTo)
                || !SmartDetailsGlobalSettings.EnableConnectToCheckingWithIntersectingFaces)
            {
                return true;
            }

            // Если соединяем верх/низ элемента, и этот элемент наклонный, тогда не проверяем
            if (connectionSettings.ConnectionDirection.IsTopBottomFull()
                && hostLengthVector.IsSlopedButNotVertical())
            {
                return true;
            }

            // Initial value is always overwritten by the out argument below.
            bool hasFaces = true;

            var intersections = GetIntersectionsWithElementFacesByFaceSearchingLine(location, direction, ConnectTo,
                out hasFaces);
            // A failed face test is not final: the fallback below can still report a hit.
            bool result = intersections.Count > 0;

            if (!result)
            {
                // The fallback applies to elements without faces, or to any element in the
                // Structural category. It tests a bounded segment from the point, 10 internal
                // units along the direction, against the element's location line in element space.
                // With identity transform, location (0,0,0) and direction (1,0,0), the segment
                // runs to (10,0,0), so only curves crossing that forward stretch count, unlike the
                // two-sided face line.
                if (!hasFaces || connectionSettings.ConnectToCategory == ConnectToCategory.Structural)
                {
                    var lineToFind = LineUtils.NewLineBound(Transform.Inverse.OfPoint(location), Transform.Inverse.OfPoint(location + direction * 10));

                    return LocationUtils.GetLocationCurveLine(ConnectTo).GetCurvesIntersectionPoint(lineToFind) != null;
                }
            }

            return result;   
        }

        /// <summary>
        /// Инициализация объекта соединения с элементом
        /// </summary>
        /// <param name="host">к какому элементу добавлен узел</param>
        /// <param name="insertion">Элемент с которым нужно соединить</param>
        public void InitializeConnectionToElement(ElementHostBase host, PointDetailInsertion insertion,
            ConnectionType connectionType)
        {
            // Distances are computed from ConnectTo before the detail is attached to it. The
            // attachment entry uses the connection type's string name.
            SetDistancToParameters(host, insertion, connectionType);

            // 2. Вставляем созданную деталь в список вложений опорного элемента
            insertion.Detail.AddNewAttachment(ConnectTo, connectionType.ToString());
        }

        /// <summary>
        /// Заполнить параметры Distance To
        /// </summary>
        /// <param name="host"></param>
        /// <param name="insertion"></param>
        /// <param name="connectionType"></param>
        public void SetDistancToParameters(ElementHostBase host, PointDetailInsertion insertion, ConnectionType connectionType)
        {
            // A null direction or a missing InsertLocation leaves every parameter untouched.
            var connectionDirection = GetConnectionDirection(host, insertion, connectionType);

            if (insertion.InsertLocation != null && connectionDirection != null)
            {
                // Расстояние до соединяемого элемента тоже пропишем по типу соединения.
                var distanceTo     = ParameterUtilsAc.GetParameter(insertion.Detail, _distanceToName);
                var distanceToWall = ParameterUtilsAc.GetParameter(insertion.Detail, _distanceToWall);
                var distanceToDeck = ParameterUtilsAc.GetParameter(insertion.Detail, _distanceToDeck);

                // The geometry search runs only if the detail has at least one of the three
                // parameters, so details without them cost no face intersection.
                if (distanceTo != null || distanceToWall != null || distanceToDeck != null)
                {
                    var insertLocation   = insertion.InsertLocation;
                    var distanceToValue = GetClosestToPointFace(insertLocation, connectionDirection, ConnectTo, insertion.Detail.Document);

                    // -1 is the sentinel from GetClosestDistanceToFace for no face hit and no
                    // location-curve fallback; in that case no parameter is written.
                    if (distanceToValue != -1)
                    {
                        if (distanceTo != null)
                        {
                            ParameterUtilsAc.SetParameterValue(distanceTo, distanceToValue);
                        }

                        if (distanceToWall != null && connectionType.IsLeftRigt())
                        {
                            ParameterUtilsAc.SetParameterValue(distanceToWall, distanceToValue);
                        }

                        if (distanceToDeck != null && connectionType.IsTopBottom())
                        {
                            ParameterUtilsAc.SetParameterValue(distanceToDeck, distanceToValue);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Установка имеющих значения из соединяемого элемента в вставочный.
        /// На случай если меняется категория или на случай удаления
        /// одного из элементов в инциденте.
        /// </summary>
        /// <param name="connectTo"></param>
        /// <param name="detail"></param>
        public static void CopyParametersFromConnectToElement(Element connectTo, Element detail, bool regenerate = false)
        {
            // Copies the Structural group and then the Construction group from the connected
            // element onto the detail, passing the regenerate flag to both calls.
            ParameterCopier.CopyParametersFromConnectsToInsertedElement(connectTo, detail, GroupTypeId.Structural, true, regenerate);
            ParameterCopier.CopyParametersFromConnectsToInsertedElement(connectTo, detail, GroupTypeId.Construction, true, regenerate);
        }

        /// <summary>
        /// Стандартное направление соединения для хоста по типу соединения.
        /// </summary>
        /// <param name="host"></param>
        /// <param name="connectionType"></param>
        public static XYZ GetStandardConnectionDirection(ElementHostBase host, ConnectionType connectionType)
        {
            // The host yields two directions. Vertical connection types use the returned one,
            // horizontal types use the out one, and any other type gets null, which callers must
            // handle.
            var connectionDirection = host.GetTopLeftDirectionConnectionLogic(out var connectionDirection2);

            if (connectionType.IsVertical())
            {
                return connectionDirection;
            }

            if (connectionType.IsHorizontal())
            {
                return connectionDirection2;
            }

            return null; 
        }

        #region Check intersections also with faces 

        /// <summary>
        /// Instance shortcut that supplies this object's Transform to the static distance search.
        /// </summary>
        private double GetClosestToPointFace(XYZ point, XYZ searchDirection, Element element, Document currentDocument)
        {
            return GetClosestDistanceToFace(point, searchDirection, element, this.Transform, currentDocument);
        }

        public static double GetClosestDistanceToFace(XYZ point, XYZ searchDirection, Element element, Transform transform, Document currentDocument = null)
        {
            // For elements treated as line-based, distance is measured to the transformed location
            // point instead of to faces.
            if (SmartDetailsGlobalSettings.IsAllowedPointBasedElemenInConnectionIntersectionSearchIsLikeLineBase(element))
            {
                return point.GetDistance(transform.OfPoint(element.GetLocationPointPoint()), searchDirection, 0);
            }
            // Intersection results are in element space, so the point is moved there too, keeping
            // the subtraction below meaningful.
            var localPoint = transform.Inverse.OfPoint(point);
            double closestDistance = -1;
            bool hasFaces;

            foreach (var r in GetIntersectionsWithElementFaces(point, searchDirection, element, transform, out hasFaces))
            {
                var distance = (r.XYZPoint - localPoint).GetLength();

                // The -1 start value means the first hit is always taken, and later hits replace
                // it only if closer. For example, hits at 3.0 and 1.5 give 1.5.
                if (closestDistance == -1 || distance < closestDistance)
                {
                    closestDistance = distance;
                }
            }

            // For a faceless element, the result becomes the shortest distance from the point to
            // its location curve, not a distance along searchDirection. Without a curve, it stays
            // -1.
            if (!hasFaces)
            {
                var locationCurve = element.GetLocationCurveCurve();
                if(locationCurve != null)
                {
                    closestDistance = locationCurve.Distance(localPoint);
                }
            }

            return closestDistance;
        }


        /// <summary>
        /// Projects the point onto every face of the element and keeps only the successful
        /// projections. No transform is applied here.
        /// </summary>
        private IList<XYZ> GetIntersectionsWithElementFaces(XYZ point, Element element)
        {
            var faces = element.GetFacesAll();
            var result = new List<XYZ>();

            foreach (var face in faces)
            {
                var projectedPoint = ProjectionUtils.GetPointProjected(face, point);

                if (projectedPoint != null)
                {
                    result.Add(projectedPoint);
                }
            }
            return result;
        }

        /// <summary>
        /// Instance overloads bind this object's Transform; this one also reports whether the
        /// element had any faces.
        /// </summary>
        private ICollection<IntersectionResult> GetIntersectionsWithElementFacesByFaceSearchingLine(XYZ point, XYZ direction, Element element, out bool hasFaces)
        {
            return GetIntersectionsWithElementFaces(point, direction, element, this.Transform, out hasFaces);
        }

        private ICollection<IntersectionResult> GetIntersectionsWithElementFacesByFaceSearchingLine(XYZ point, XYZ direction, Element element)
        {
            return GetIntersectionsWithElementFaces(point, direction, element, this.Transform);
        }

        public static ICollection<IntersectionResult> GetIntersectionsWithElementFaces(XYZ point, XYZ direction,
            Element element, Transform transform)
        {
            // Convenience overload that discards the faces flag.
            return GetIntersectionsWithElementFaces(point, direction, element, transform, out _);
        }

        public static ICollection<IntersectionResult> GetIntersectionsWithElementFaces(XYZ point, XYZ direction,
            Element element, Transform transform, out bool hasFaces)
        {
            var faces = element.GetFacesAll();
            // hasFaces reflects only whether the element has faces, not whether the line hit any
            // of them.
            hasFaces = faces.Any();
            // The direction goes through OfVector, so the transform's translation shifts the
            // origin but not the line's orientation.
            var lineToFind = Line.CreateUnbound(transform.Inverse.OfPoint(point), transform.Inverse.OfVector(direction));

            return IntersectionsWithElementFacesByFaceSearchingLine(faces, lineToFind);
        }

        public static ICollection<IntersectionResult> IntersectionsWithElementFacesByFaceSearchingLine(IEnumerable<Face> elementFaces, Line searchingLine)
        {
            var result = new List<IntersectionResult>();
            IntersectionResultArray intersections = null;

            foreach (var face in elementFaces)
            {
                // Face.Intersect assigns the out array on every call, so the null check means this
                // face had no hits, not a value left over from the previous face.
                face.Intersect(searchingLine, out intersections);
                if (intersections != null)
                {
                    // Null entries are skipped, and hits from all faces are concatenated without
                    // removing duplicates.
                    foreach (var r in intersections.Cast<IntersectionResult>().WhereNotNullExt())
                    {
                        result.Add(r);
                    }
                }
            }

            return result;
        }

        #endregion

        /// <summary>
        /// Получить направление соединения для хоста.
        /// </summary>
        /// <param name="host"></param>
        /// <param name="insertion"></param>
        /// <param name="connectionType"></param>
        /// <returns></returns>
        public static XYZ GetConnectionDirection(ElementHostBase host, PointDetailInsertion insertion, ConnectionType connectionType)
        {
            // Uses the overload without a location, unlike IsOnConnectionElement. For vertical MEP
            // hosts, the side validator's vector replaces the host's top-corner logic when a
            // validator exists. Otherwise the standard direction is used, which can be null.
            if (host is IMepHost mepHost && mepHost.IsVertical())
            {
                // Для MEP приборов имеющих ось перпендикулярно стене добавлять и считать вектор от левого или правого, 
                // а не от верхнего угла стены
                if (insertion?.PlaceOnHostSideValidator != null)
                {
                    return insertion.PlaceOnHostSideValidator.GetVectorToConnectedElement();
                }
            }

            return GetStandardConnectionDirection(host, connectionType);
        }
    }
}
