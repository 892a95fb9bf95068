/*
 * Flies a helicopter in a repeating attack run against the currently selected turret. In toSafe it
 * heads for a point 400 units out from the turret along the turret's horizontal facing, with
 * random jitter, 50 units up. Once farther than 400 it switches to toTarget and heads at the
 * turret, and within 200 it switches to Attack, strafing and slowing. Coming within 50
 * horizontally sends it back to toSafe. Each frame Update raycasts the ground, refreshes the
 * direction vectors, then updates state, speed, position and heading in that order.
 */
using UnityEngine;

public class HelicopterAI : MovementAI
{
    #region variables
    public float MaxSpeed = 50;
    public float CurrentSpeed;
    public float HeliAcceleration = 5;
    public float HeliDecelerationSpeed = 15;
    private Vector3 vel = Vector3.zero;
    private Vector3 TargetVector;
    private float safeDistance = 400;
    /// <summary>
    /// Squares of 400, 200 and 50 units, so distance checks can compare sqrMagnitude without a
    /// square root.
    /// </summary>
    private float safeDistanceSqr = 160000;
    private float attackDistanceSqr = 40000;
    private float toSafeSqrDistance = 2500;
    private AttackState currentState = AttackState.toSafe;
    private Vector3 toTurretVector;
    private Vector3 randStrafeVec; 
    private RaycastHit rHit;
    private Vector3 targetPoint;
    private bool needGetTargetPoint = true;
    private Transform turretTarget;

    public AttackState CurrentState
    {
        get { return currentState; }
    }
    #endregion

    /// <summary>
    /// Linear prediction along the current heading; for example speed 30 and afterTime 2 give 60
    /// units forward.
    /// </summary>
    public override Vector3 GetPositionOffsetAfter(float afterTime)
    {
        return Transform.forward * afterTime * CurrentSpeed;
    }

    private void SlowDown(float factor=1)
    {
        CurrentSpeed -= HeliDecelerationSpeed * factor * Time.deltaTime;
    }
    private void Accelerate(float factor = 1)
    {
        CurrentSpeed += HeliAcceleration * factor * Time.deltaTime;
    }

    void Update()
    {
        // Switching to a different turret restarts the cycle from toSafe with a fresh waypoint.
        if (turretTarget == null || turretTarget != TurretHelper.SelectedTurret.Transform)
        {
            turretTarget = TurretHelper.SelectedTurret.Transform;
            currentState = AttackState.toSafe;
            needGetTargetPoint = true;
        }
        // Casts down from 250 above the helicopter for 500 units against layer mask 16;
        // UpdatePosition reads the hit point as ground height.
        Physics.Raycast(Transform.position + Vector3.up * 250, Vector3.down, out rHit, 500, 16);
        TargetVector = targetPoint - Transform.position;
        toTurretVector = turretTarget.position - Transform.position;
        
        UpdateStates();
        UpdateSpeed();
        UpdatePosition();
        UpdateForward();
    }

    private void UpdateForward()
    {
        Vector3 toTarget = targetPoint - Transform.position;
        // A tiny fixed y keeps the heading nearly level and avoids a zero vector when the target
        // is straight above or below.
        toTarget.y = 0.01f;
        // Smooth time grows with speed, from 1.2 s at the minimum speed of 10 to 2 s at MaxSpeed
        // 50, so faster flight turns more slowly; vel persists between frames for SmoothDamp.
        Transform.forward = Vector3.SmoothDamp(Transform.forward, toTarget.normalized, ref vel, 1 + CurrentSpeed / MaxSpeed,  MaxSpeed);
    }

    private void UpdateStates()
    {
        switch (currentState)
        {
            case AttackState.toSafe:
                if (needGetTargetPoint)
                {
                    // The retreat waypoint is picked once per toSafe phase and then kept until
                    // needGetTargetPoint is set again.
                    Vector3 safeNormal = TurretHelper.SelectedTurret.HorizontalRotation.forward;
                    safeNormal.y = 0;
                    safeNormal += new Vector3(Random.Range(-0.5f, 0.5f), 0f, Random.Range(-0.5f, 0.5f));
                    targetPoint = TurretHelper.SelectedTurret.Transform.position + safeNormal.normalized * safeDistance + Vector3.up * 50;
                    needGetTargetPoint = false;
                }
                Accelerate();
                break;
            case AttackState.toTarget:
                if (needGetTargetPoint)
                {
                    UpdateTarget();
                    needGetTargetPoint = false;
                }
                if (LeftRightAngleToTarget() < 30)
                {
                    RotateUD();
                }
                Accelerate();
                break;
            case AttackState.Attack:
                // Strafing happens only while facing within 5 degrees of the waypoint, using a
                // random horizontal vector with components from -10 to 10.
                if (LeftRightAngleToTarget() < 5)
                {
                    Rigidbody.AddForce(randStrafeVec * Time.deltaTime, ForceMode.VelocityChange);
                }
                SlowDown(0.1f);
                break;
        }

        // Attack can only start from toTarget, so a helicopter retreating through the attack
        // radius keeps retreating.
        if (toTurretVector.sqrMagnitude < attackDistanceSqr && currentState == AttackState.toTarget)
        {
            currentState = AttackState.Attack;
            randStrafeVec = new Vector3(Random.value * 2 - 1, 0, Random.value * 2 - 1) * 10;
        }

        Vector3 toTurretVectorHorisontal = toTurretVector;
        toTurretVectorHorisontal.y = 0;
        // Horizontal distance is used so flying over the turret at height still counts as passing
        // it.
        if (toTurretVectorHorisontal.sqrMagnitude < toSafeSqrDistance && currentState != AttackState.toSafe)
        {
            currentState = AttackState.toSafe;
            SlowDown(2); 
            needGetTargetPoint = true;
        }
        if (toTurretVector.sqrMagnitude > safeDistanceSqr && currentState == AttackState.toSafe)
        {
            currentState = AttackState.toTarget;
            needGetTargetPoint = true;
        }
    }

    private void UpdateTarget()
    {
        if (needGetTargetPoint && TurretHelper.SelectedTurret != null)
        {
            targetPoint = TurretHelper.SelectedTurret.Transform.position;
        }
    }

    private void UpdateSpeed()
    {
        // Speed is held between 10 and MaxSpeed here, but UpdatePosition accelerates afterwards,
        // so CurrentSpeed can sit slightly above MaxSpeed until the next frame.
        CurrentSpeed = Mathf.Clamp(CurrentSpeed, 10, MaxSpeed);
    }

    private void UpdatePosition()
    {
        Vector3 forwardSpeed = Transform.forward * Time.deltaTime * CurrentSpeed;

        float heightAboveTerrain = Transform.position.y + forwardSpeed.y - rHit.point.y;
        // Below 20 units above ground it climbs 0.2 per frame; above 50 it descends by height/250
        // per frame, for example 100 units gives -0.4.
        if (heightAboveTerrain < 20)
        {
            forwardSpeed.y += 0.2f;
        }
        else if(heightAboveTerrain > 50)
        {
            forwardSpeed.y = -(heightAboveTerrain / 250f);
        }

        Transform.Translate(forwardSpeed, Space.World);
        Accelerate(0.5f);
    }

    /// <summary>
    /// Yaw of the heading and of TargetVector from Atan2(x, z), with the absolute difference folded
    /// into 0 to 180; for example 170 and -170 give 340, folded to 20.
    /// </summary>
    float LeftRightAngleToTarget()
    {
        float angel = Mathf.Atan2(Transform.forward.x, Transform.forward.z) * Mathf.Rad2Deg;
        float targetAngel = Mathf.Atan2(TargetVector.normalized.x, TargetVector.normalized.z) * Mathf.Rad2Deg;

        if (angel > targetAngel)
        {
            angel -= targetAngel;
        }
        else
        {
            angel = targetAngel - angel;
        }
        if (angel > 180)
        {
            angel = 360 - angel;
        }

        return angel;

    }
    /// <summary>
    /// Compares angles in the y-z plane only, measured toward the turret rather than toward
    /// targetPoint.
    /// </summary>
    float UpDownAngleToTarget()
    {
        float angel = Mathf.Atan2(Transform.forward.y, Transform.forward.z) * Mathf.Rad2Deg;
        float targetAngel = Mathf.Atan2(toTurretVector.normalized.y, toTurretVector.normalized.z) * Mathf.Rad2Deg;

        if (angel > targetAngel)
        {
            angel -= targetAngel;
        }
        else
        {
            angel = targetAngel - angel;
        }
        if (angel > 180)
        {
            angel = 360 - angel;
        }

        return angel;

    }
    private void RotateUD()
    {
        if (UpDownAngleToTarget() > 5)
        {
            SlowDown(1);
            // A fresh zero velocity and a 0.1 s smooth time make this a fast, stateless pitch
            // correction toward the waypoint.
            Vector3 vel = Vector3.zero;
            Vector3 toTarget = (targetPoint - Transform.position).normalized;
            Transform.forward = Vector3.SmoothDamp(Transform.forward, toTarget.normalized, ref vel, 0.1f, MaxSpeed);
        }
    }
}
