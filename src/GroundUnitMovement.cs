using Navigation;
using UnityEngine;

/// <summary>
/// Drives a ground unit along a route of its type from point to point, or off the route to a
/// given point, at its speed on the game clock.
/// </summary>
public class GroundUnitMovement : MovementAI
{
    public RouteType RouteType = RouteType.Any;
    public float Speed = 10f;
    public float SlowDownFactor = 0.5f;
    public float SlowDownTime = 3f;
    public float LoseControlTime = 1f;
    public float LoseControlRotationSpeed = 180f;

    private Route route;
    private PointInfo targetPoint;
    private int targetIndex;
    private bool routeFinished;
    private bool navigationAllowed = true;
    private Vector3 moveTarget;
    private float slowDownTimeout;
    private float loseControlTimeout;
    private UnitBase unit;

    private float CurrentSpeed
    {
        get { return slowDownTimeout > 0 ? Speed * SlowDownFactor : Speed; }
    }

    /// <summary>
    /// Picks a route of this unit's type, -1 for a random one; the unit joins it at its nearest point.
    /// </summary>
    public void Reset(int subroute)
    {
        route = MissionManager.GetRouteOfType(RouteType, subroute);
        slowDownTimeout = loseControlTimeout = 0;
        SetNavigationAllowed(true);
    }

    public void MoveTo(Vector3 point)
    {
        moveTarget = point;
        navigationAllowed = false;
    }

    public void BackToRoute()
    {
        if (!navigationAllowed)
        {
            SetNavigationAllowed(true);
        }
    }

    /// <summary>
    /// True puts the unit back on its route from its nearest point, false holds it at its move target.
    /// </summary>
    public void SetNavigationAllowed(bool allowed)
    {
        navigationAllowed = allowed;
        if (allowed)
        {
            targetPoint = null;
            routeFinished = false;
        }
    }

    public void SlowDown()
    {
        slowDownTimeout = SlowDownTime;
    }

    public void LoseControlHadling()
    {
        loseControlTimeout = LoseControlTime;
    }

    public override Vector3 GetPositionOffsetAfter(float time)
    {
        Vector3 goal;
        if (loseControlTimeout > 0 || !GetGoal(out goal))
        {
            return Vector3.zero;
        }
        Vector3 toGoal = goal - Transform.position;
        return toGoal.normalized * Mathf.Min(toGoal.magnitude, CurrentSpeed * time);
    }

    void Update()
    {
        float step = CurrentSpeed * Time.deltaTime;
        slowDownTimeout -= Time.deltaTime;

        if (loseControlTimeout > 0)
        {
            // The vehicle spins off its way and looks for the route again afterwards.
            loseControlTimeout -= Time.deltaTime;
            Transform.Rotate(Vector3.up, LoseControlRotationSpeed * Time.deltaTime, Space.World);
            Transform.Translate(Transform.forward * step, Space.World);
            if (loseControlTimeout <= 0 && navigationAllowed)
            {
                targetPoint = null;
            }
            return;
        }

        if (navigationAllowed && targetPoint == null && route != null && !routeFinished)
        {
            route.SampleToPath(Transform.position, ref targetPoint, ref targetIndex);
            if (targetPoint == null)
            {
                // Nearest to the last point: that point is the one left to reach.
                targetIndex = route.path.Length - 1;
                targetPoint = route.path[targetIndex];
            }
        }

        Vector3 goal;
        if (!GetGoal(out goal))
        {
            return;
        }
        Vector3 toGoal = goal - Transform.position;
        if (toGoal.magnitude <= step)
        {
            Transform.position = goal;
            if (navigationAllowed)
            {
                NextPoint();
            }
            return;
        }
        Transform.position += toGoal.normalized * step;
        Vector3 up = navigationAllowed ? route.GetNormal(targetIndex) : Vector3.up;
        Transform.rotation = Quaternion.LookRotation(toGoal, up == Vector3.zero ? Vector3.up : up);
    }

    private bool GetGoal(out Vector3 goal)
    {
        goal = navigationAllowed ? (targetPoint != null ? targetPoint.WsCenter : Vector3.zero) : moveTarget;
        return !navigationAllowed || targetPoint != null;
    }

    private void NextPoint()
    {
        WarnEngage(targetPoint.WarningEngageSector);
        if (targetIndex < route.path.Length - 1)
        {
            targetIndex++;
            targetPoint = route.path[targetIndex];
        }
        else
        {
            targetPoint = null;
            routeFinished = true;
        }
    }

    /// <summary>
    /// A point marked with a sector warns the player once, until MissionManager clears the mark.
    /// </summary>
    private void WarnEngage(int sector)
    {
        if (sector >= 0 && MissionManager.showedEngageSectorWarning != sector)
        {
            MissionManager.showedEngageSectorWarning = sector;
            if (unit == null)
            {
                unit = GetComponent<UnitBase>();
            }
            WarningEngage.Show(unit);
        }
    }
}
