/*
 * Keeps one navigation route as an ordered array of points, indexed by world-space center, and
 * answers nearest-point and normal queries against it. Routes are written out as an XML element
 * with one child per point. They are read back by Deserialize, which groups routes by their
 * integer type. Reading runs Deserialize, then ReadRoute per route element, then ReadInfo per
 * point, then ParseVector3 per vector; consecutive points are chained with SetNextPoint before the
 * Route is built.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Navigation
{	

	public class Route
    {
        /// <summary>
        /// Maps each point's world-space center to the first point seen at that center; the
        /// constructor replaces this instance with one presized to the input count.
        /// </summary>
        private Dictionary<Vector3, PointInfo> CornersNormals = new Dictionary<Vector3, PointInfo>();
        private RouteType type;
        private int subType;

        /// <summary>
        /// Points in route order; SampleToPath, GetNormal and serialization all index into this
        /// array.
        /// </summary>
        public PointInfo[] path;
        public Vector3[] corners;

        /// <summary>
        /// Needs at least one point, since StartPoint and EndPoint read the first and last entries
        /// and an empty list throws there. Given centers A, B, A, path keeps all three points, the
        /// map keeps only the first A, and one duplicate is reported.
        /// </summary>
        public Route(RouteType lType, List<PointInfo> routeWithNormals, int sType)
        {
            subType = sType;
            type = lType;
            CornersNormals = new Dictionary<Vector3, PointInfo>(routeWithNormals.Count);
            path = routeWithNormals.ToArray();
            int duplicated = 0;
            foreach (var info in routeWithNormals)
            {
                if (!CornersNormals.ContainsKey(info.WsCenter))
                {
                    CornersNormals.Add(info.WsCenter, info);
                }
                else
                {
                    Debug.LogWarning("Warning: duplicate point:" + info.WsCenter);
                    duplicated++;
                }
            }
            if (duplicated>0)
                Debug.LogWarning("Warning: Generated route has " + duplicated + " duplicated points");
            StartPoint = path[0].WsCenter;
            EndPoint = path[path.Length - 1].WsCenter;
        }

        public RouteType Type
        {
            get { return type; }
        }

        public Vector3 StartPoint { get; private set; }

        public Vector3 EndPoint { get; private set; }

        /// <summary>
        /// Finds the path point near worldPosition and returns its Center. It also advances the
        /// caller's target to the following point: with five points and a match at index 2,
        /// targetIndex becomes 3. When the match is the last point, both ref arguments are left as
        /// the caller passed them.
        /// </summary>
        public Vector3 SampleToPath(Vector3 worldPosition, ref PointInfo targetFromPoint, ref int targetIndex)
        {
            int index = ClosestPointIndex(worldPosition);
            Vector3 pos = Vector3.zero;

            if (index >= 0)
            {
                pos = path[index].Center;
            }

            if (index < path.Length - 1)
            {
                targetIndex = index + 1;
                targetFromPoint = path[targetIndex];
            }

            return pos;
        }

        /// <summary>
        /// Returns the normal of the point before targetIndex, so the value pairs with the
        /// targetIndex set by SampleToPath. Index 0 and out-of-range indices give the zero vector.
        /// </summary>
        public Vector3 GetNormal(int targetIndex)
        {
            if (targetIndex > 0 && targetIndex < path.Length)
            {
                return path[targetIndex - 1].WsNormal;
            }
            return Vector3.zero;
        }


        public void Serealize(XmlDocument doc, XmlElement parent)
        {
            XmlElement routeNode = doc.CreateElement("Route");
            // The type is stored as its integer value, which is the form Deserialize parses back.
            routeNode.SetAttribute("type", ((int)type).ToString());
            routeNode.SetAttribute("start", StartPoint.ToString());
            routeNode.SetAttribute("end", EndPoint.ToString());
            foreach (PointInfo info in path)
            {
                // Each child element name embeds the point Id. Reading ignores the names and takes
                // every child element in order.
                XmlElement pointNode = doc.CreateElement("Point_" + info.Id.ToString());
                // The "R" format keeps full float precision per component, so ParseVector3
                // restores the same values.
                pointNode.SetAttribute("WSCenter", info.WsCenter.ToString("R"));
                pointNode.SetAttribute("WSNormal", info.WsNormal.ToString("R"));
                pointNode.SetAttribute("WSForward", info.WsNormal.ToString("R"));
                pointNode.SetAttribute("CAngle", info.CornerAngle.ToString());
                routeNode.AppendChild(pointNode);
            }
            parent.AppendChild(routeNode);
        }

        /// <summary>
        /// Route elements whose type attribute is not an integer are skipped. For any other
        /// element, ReadRoute throws if the start or end attribute is missing, which aborts the
        /// whole call.
        /// </summary>
        public static Dictionary<RouteType, List<Route>> Deserialize(string plainXml)
        {
            Dictionary<RouteType, List<Route>> routes = new Dictionary<RouteType, List<Route>>();
            XmlDocument xmlRoutes = new XmlDocument();
            xmlRoutes.LoadXml(plainXml);
            XmlElement nodeRoutes = xmlRoutes.DocumentElement;

            List<XmlElement> children = SystemXMLExtensions.ChildNodes(nodeRoutes);
            foreach (var routeNode in children)
            {
                {
                    RouteType type = RouteType.Any;
                    int num = -1;
                    if (Int32.TryParse(routeNode.GetAttribute("type"), out num))
                    {
                        type = (RouteType)num;
                    }
                    else
                    {
                        continue;
                    }

                    // Routes sharing a type are appended in document order to one list.
                    if (routes.ContainsKey(type))
                    {
                        routes[type].Add(ReadRoute(routeNode));
                    }
                    else
                    {
                        routes.Add(type, new List<Route> { ReadRoute(routeNode) });
                    }
                }
            }
            return routes;
        }

        /// <summary>
        /// Compares squared distances, so the default accuracy of 400 means a distance under 20
        /// units. The loop stops at the first point that both improves the best distance and falls
        /// inside that radius. The result is therefore the earliest close-enough point in path
        /// order, not always the nearest. Ties keep the earlier index, and an empty path gives -1.
        /// </summary>
        private int ClosestPointIndex(Vector3 closedTo, float accuracy = 400)
        {
            float minDistance = float.MaxValue;
            int index = -1;
            for (int indx = 0; indx < path.Length; indx++)
            {
                Vector3 stub = new Vector3(closedTo.x, closedTo.y, closedTo.z);
                stub.x -= path[indx].Center.x;
                stub.y -= path[indx].Center.y;
                stub.z -= path[indx].Center.z;
                float distance = stub.sqrMagnitude;
                if (distance < minDistance)
                {
                    index = indx;
                    minDistance = distance;
                    if (distance < accuracy)
                        break;
                }
            }
            return index;
        }

        private static Route ReadRoute(XmlElement routeNode)
        {
            string type = string.Empty;
            List<PointInfo> readedPoints = new List<PointInfo>(routeNode.ChildNodes.Count);

            // Start and end only have to be present; the Route takes its endpoints from the first
            // and last parsed points instead.
            if (string.IsNullOrEmpty(routeNode.GetAttribute("start")))
            {
                throw new Exception("route has no startpoint");
            }
            if (string.IsNullOrEmpty(routeNode.GetAttribute("end")))
            {
                throw new Exception("route has no endpoint");
            }

            RouteType bType = RouteType.Any;
            int subType = 0;
            if (!string.IsNullOrEmpty(routeNode.GetAttribute("type")))
            {
                type = routeNode.GetAttribute("type");
                // A missing or non-numeric subtype leaves subType at 0.
                Int32.TryParse(routeNode.GetAttribute("subtype"), out subType);
                bType = (RouteType)(Int32.Parse(type));
                PointInfo previousPoint = null;
                PointInfo point = null;
                List<XmlElement> children = SystemXMLExtensions.ChildNodes(routeNode);
                foreach (var childrenNode in children)
                {
                    // A null point is left out, and the previous valid point links directly to the
                    // next valid one, so the chain skips the gap.
                    point = ReadInfo(childrenNode);
                    if (point != null)
                    {
                        readedPoints.Add(point);
                        if (previousPoint != null)
                            previousPoint.SetNextPoint(point);
                        previousPoint = point;
                    }
                }
            }
            else
            {
                throw new Exception("route has no type");
            }

            return new Route(bType, readedPoints, subType);
        }

        /// <summary>
        /// Returns null, with a warning, when any of the four required attributes is missing or
        /// empty.
        /// </summary>
        private static PointInfo ReadInfo(XmlElement pointNode)
        {
            if (string.IsNullOrEmpty((pointNode.GetAttribute("WSCenter"))))
            {
                UnityEngine.Debug.LogWarning("Corner point has no attribute \"WSCenter\"");
                return null;
            }
            if (string.IsNullOrEmpty((pointNode.GetAttribute("WSNormal"))))
            {
                UnityEngine.Debug.LogWarning("Corner point has no attribute \"WSNormal\"");
                return null;
            }
            if (string.IsNullOrEmpty((pointNode.GetAttribute("CAngle"))))
            {
                UnityEngine.Debug.LogWarning("Corner point has no attribute \"CAngle\"");
                return null;
            }
            if (string.IsNullOrEmpty((pointNode.GetAttribute("WSForward"))))
            {
                UnityEngine.Debug.LogWarning("Corner point has no attribute \"WSForward\"");
                return null;
            }

            Vector3 WSCenter = ParseVector3(pointNode.GetAttribute("WSCenter"));
            Vector3 WSNormal = ParseVector3(pointNode.GetAttribute("WSNormal"));
            Vector3 WSForward = ParseVector3(pointNode.GetAttribute("WSForward"));
            float cornerAngle = float.Parse(pointNode.GetAttribute("CAngle"));
            int breakInWaypoint = -1;
            if (pointNode.HasAttribute("BreakInWanr"))
            {
                // A present but non-numeric value makes TryParse store 0, not the -1 default.
                Int32.TryParse(pointNode.GetAttribute("BreakInWanr"), out breakInWaypoint);
            }

            return new PointInfo(WSCenter, WSNormal, WSForward, cornerAngle, breakInWaypoint);
        }

        /// <summary>
        /// Splitting on commas and parentheses turns "(1.5, -2, 3)" into "1.5", " -2" and " 3";
        /// float.Parse accepts the surrounding spaces. Any other part count gives the zero vector
        /// without a log entry. When a parse fails partway, components parsed before the failure
        /// keep their values and the rest stay zero.
        /// </summary>
        private static Vector3 ParseVector3(string str)
        {
            Vector3 result = Vector3.zero;
            string[] split = str.Split(new char[] { ',', ')', '(' }, StringSplitOptions.RemoveEmptyEntries);
            if (split.Length == 3)
            {
                try
                {
                    result.x = float.Parse(split[0]);
                    result.y = float.Parse(split[1]);
                    result.z = float.Parse(split[2]);
                }
                catch (Exception ex)
                {
                    UnityEngine.Debug.LogError("Cannot parse vector3 from string:\"" + str + "\"" + Environment.NewLine + ex.Message);
                }
            }
            return result;
        }
    }

		
	
}
