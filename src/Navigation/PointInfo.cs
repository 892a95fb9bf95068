/*
 * Describes one point on a path: a center, surface normal, forward and right vectors, optionally
 * relative to a parent transform. WsCenter and WsNormal convert through the parent when one is
 * set, while WsRight and WsForward return stored values as they are. Calling SetNextPoint links a
 * successor and caches the world distance to it, which PercentageToNext then uses to project a
 * position onto the segment.
 */
using UnityEngine;

namespace Navigation
{
    public class PointInfo
    {
        /// <summary>
        /// Static counter shared by all points; ids start at 1, and the parameterless constructor
        /// leaves Id at 0.
        /// </summary>
        private static int idGenerator = 0;
        public int Id;

        private Vector3 center;
        private Vector3 normal;
        private Vector3 right;
        private Vector3 forward;
        private Transform parent;
        private PointInfo nextPoint;

        private int warningEngageSec = -1;
        /// <summary>
        /// World Space Center
        /// </summary>
        public Vector3 WsCenter
        {
            get
            {
                if (parent == null)
                {
                    return center;
                }
                else
                {
                    return parent.TransformPoint(center);
                }
            }
        }

        public Vector3 WsNormal
        {
            get
            {
                if (parent == null)
                {
                    return normal;
                }
                else
                {
                    return parent.TransformDirection(normal);
                }
            }
        }
        public Vector3 WsRight
        {
            get
            {
                return right;
            }
        }
        public Vector3 WsForward
        {
            get
            {
                return forward;
            }
        }

        /// <summary>
        /// Distance towards next point center in world space,
        /// Value is set after the nextPoint was set
        /// </summary>
        public float DistanceToNextPoint
        { get { return distanceToNext; } }
        private float distanceToNext = -1;
        public Vector3 Center
        {
            get { return center;}
        }
        public Vector3 Normal{ get{return normal;}}
        public float CornerAngle { get; private set; }
        public bool IsOsDataValid{ get; private set; }
        public int WarningEngageSector
        {
            get { return warningEngageSec; }
        }
        public PointInfo() { }
        public PointInfo(Vector3 c, Vector3 n, Vector3 f, Transform ParentRelative)
        {
            center = c;
            normal = n;
            // Right is computed as normal × forward here, while the world-space constructor uses
            // forward × normal, giving the opposite sign for the same inputs.
            right = Vector3.Cross(n.normalized, f.normalized);
            parent = ParentRelative;
            forward = f;
            Id = ++idGenerator;
            IsOsDataValid = true;
        }
        /// <summary>
        /// World-space constructor: no parent, and IsOsDataValid is false, unlike the
        /// parent-relative constructor.
        /// </summary>
        public PointInfo(Vector3 wsC, Vector3 wsN, Vector3 wsF, float angle, int warnEngSec = -1)
        {
            center = wsC;
            normal = wsN;
            parent = null;


            forward = wsF;
            right = Vector3.Cross(wsF.normalized, wsN.normalized);
            CornerAngle = angle;
            Id = ++idGenerator;
            IsOsDataValid = false;
            warningEngageSec = warnEngSec;
        }
        public void SetAngle(float angle)
        {
            CornerAngle = angle;
        }
        public void SetNextPoint(PointInfo nextPoint)
        {
            this.nextPoint = nextPoint;
            // The distance is cached here, so it reflects both centers at the time of this call.
            distanceToNext = (WsCenter - nextPoint.WsCenter).magnitude;
        }
        /// <summary>
        /// Percentage in world space
        /// </summary>
        public float PercentageToNext(Vector3 position)
        {
            if (nextPoint != null)
            {
                Vector3 ToNext = nextPoint.WsCenter - WsCenter;
                Vector3 ToPos = position - WsCenter;
                Vector3 Projected = Vector3.Project(ToPos, ToNext) + WsCenter;
                float distanceToThis = (WsCenter - Projected).magnitude;
                float distanceToNext = (Projected - nextPoint.WsCenter).magnitude;
           
                if (distanceToThis > this.distanceToNext && distanceToNext < distanceToThis)
                {
                    return 1;
                }
                else if (distanceToNext > this.distanceToNext && distanceToNext > distanceToThis)
                {
                    return 0;
                }
                float result = distanceToThis / this.distanceToNext;
                return result;
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// Averages the stored local centers and the normalized normals and forwards, and keeps
        /// p1's parent; the result gets a new Id.
        /// </summary>
        public static PointInfo MakeCentral(PointInfo p1, PointInfo p2)
        {
            return new PointInfo((p1.center + p2.center) / 2, ((p1.normal + p2.normal) / 2).normalized, ((p1.forward + p2.forward) / 2).normalized, p1.parent);
        }
    }
}
