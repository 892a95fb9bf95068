/*
 * Moves a water unit by wandering between random points inside a water rectangle. The rectangle
 * comes from the current level, indexed by the selected turret's sector. Each physics step turns
 * the unit toward its target with SmoothDamp and pushes it by rigidbody force. Speed drops with
 * turning, and more sharply outside the rectangle. A new target is picked on arrival.
 * FriendlyFire(true) stops all movement until it is called with false.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaterUnitMovement : MovementAI
{
    
    private static readonly Dictionary<Level, List<Bounds>> WaterBounds = new Dictionary<Level, List<Bounds>>
    {
        {Level.Level0, new List<Bounds>
        {
            new Bounds(), new Bounds(),
            new Bounds(), new Bounds()
        }},
        {Level.Level1, new List<Bounds>
        {
            new Bounds(new Vector3(531.3f, 0f, -473f), new Vector3(515f, 1f, 240f)),
            new Bounds(new Vector3(179f, 0f, -473f), new Vector3(515f, 1f, 240f)),
            new Bounds(new Vector3(-121f, 0f, -473f), new Vector3(515f, 1f, 240f)),
            new Bounds(new Vector3(-297f, 0f, -473f), new Vector3(515f, 1f, 240f))
        }}
    };

    private List<Bounds> currentBounds;
    
    /// <summary>
    /// Reads the selected turret's sector on each access, so changing sectors moves later targets
    /// and the speed penalty area at once.
    /// </summary>
    private Bounds CurrentBound { get { return currentBounds[TurretHelper.SelectedTurret.Sector]; } }
    
    /// <summary>
    /// SmoothDamp's running rate of change of the heading; it also feeds the force and the turning
    /// penalty.
    /// </summary>
    private Vector3 velocity;
    
    private Vector3 movingTarget = Vector3.zero;

    private bool movementAllowed = true;

    public float MaxSpeed = 30f;
    public float CurrentSpeed = 10f;

    public void FriendlyFire(bool state)
    {
        movementAllowed = !state;
    }

    private void Start()
    {
        currentBounds = WaterBounds[GameContent.Instance.CurrentLevel];
        UpdateMovementTarget();
    }

    private void Update()
    {
    }

    private void FixedUpdate()
    {
        if (movementAllowed)
        {
            MoveToTarget();
        }
    }

    private void MoveToTarget()
    {
        Transform.forward = Vector3.SmoothDamp(Transform.forward, (movingTarget - Transform.position).normalized,
            ref velocity, 0.2f, 0.5f, Time.deltaTime);
        // Force grows with both the heading change and CurrentSpeed, applied as a direct velocity
        // change scaled by the step time.
        Rigidbody.AddForce((velocity + Transform.forward) * Time.deltaTime * CurrentSpeed, ForceMode.VelocityChange);
        // Turning costs speed, for example a velocity sqrMagnitude of 2 removes 0.2 inside the
        // rectangle but 1.0 outside it.
        CurrentSpeed -= velocity.sqrMagnitude*0.1f * (CurrentBound.Contains(Transform.position) ? 1f : 5f);
        // Speed regains 2 per second and is held between 1 and MaxSpeed.
        CurrentSpeed = Mathf.Clamp(CurrentSpeed + 2f * Time.deltaTime, 1f, MaxSpeed);

        // Within 10 units of the target (squared distance under 100) a new random point is chosen.
        if ((Transform.position - movingTarget).sqrMagnitude < 100f)
        {
            UpdateMovementTarget();
        }
    }

    private void UpdateMovementTarget()
    {
        // Min and Max keep the random range ordered whichever corner values are larger.
        movingTarget.x = UnityEngine.Random.Range(Mathf.Min(CurrentBound.min.x, CurrentBound.max.x), Mathf.Max(CurrentBound.min.x, CurrentBound.max.x));
        movingTarget.y = 0f;
        movingTarget.z = UnityEngine.Random.Range(Mathf.Min(CurrentBound.min.z, CurrentBound.max.z), Mathf.Max(CurrentBound.min.z, CurrentBound.max.z));
    }

    /// <summary>
    /// Predicts movement as a straight line at current speed, for example 2 s at speed 10 gives 20
    /// units along the current heading.
    /// </summary>
    public override Vector3 GetPositionOffsetAfter(float time)
    {
        return Transform.forward*time*CurrentSpeed;
    }
}
