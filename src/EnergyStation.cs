using System;
using UnityEngine;

/// <summary>
/// Station that spins two decorative spheres and periodically restores shields of alive units
/// inside its sphere collider radius.
/// </summary>
public class EnergyStation : GroundUnitBuilding
{
    /// <summary>
    /// Rotate balls by spehers.
    /// </summary>
    public Transform sphere1, sphere2;
    
    /// <summary>
    /// It's axis, sphare1.
    /// </summary>
    Vector3 rotAxis1, rotAxis2;

    /// <summary>
    /// Variable me vector position.
    /// sqrColliderRadius - radius same sphere collider sqr.
    /// </summary>
    Vector3 myPos, myPosE;
    float sqrColRadius;

    /// <summary>
    /// Restore energy for soldiers
    /// restoreTimout - time between give him energy.
    /// </summary>
    public float restoreEnergy = 10f;
    public float restoreTimout = 1f;

    float currentTimeout = 1f;

    /// <summary>
    /// Inits object
    /// </summary>
    public override void Init()
    {
        rotAxis1 = RandVec3();
        rotAxis2 = RandVec3();

        SphereCollider col = GetComponent<SphereCollider>();
        if (col != null)
        {
            // Squared radius lets the range test compare squared distances without a square root;
            // radius 5 gives 25.
            sqrColRadius = col.radius * col.radius;
        }
        else
        {
            // Fallback of 400 is a range of 20 units when no sphere collider is present.
            sqrColRadius = 400f;
        }

        currentTimeout = restoreTimout;

        base.Init();
    }

    protected override void Update()
    {
        base.Update();

        sphere1.RotateAroundLocal(rotAxis1, Time.deltaTime);
        sphere2.RotateAroundLocal(rotAxis2, Time.deltaTime);

        currentTimeout -= Time.deltaTime;
        // Fires once per restoreTimout seconds; leftover time below zero is discarded, not carried
        // over.
        if (currentTimeout < 0)
        {
            RestoreShields();
            currentTimeout = restoreTimout;
        }
    }

    /// <summary>
    /// Randoms the vec3.
    /// </summary>
    /// <returns>The vec3.</returns>
    Vector3 RandVec3()
    {
        return new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
    }

    void RestoreShields()
    {
        // Only a finished, living station restores shields.
        if (!Died && Builded)
        {
            myPos = myPosE = Transform.position;

            foreach (UnitBase i in MissionManager.CurrentWave.AliveUnitsNow)
            {
                myPosE = myPos;
                myPosE -= i.Transform.position;

                // Strictly inside the radius; a unit exactly on the boundary gets nothing.
                if (sqrColRadius > myPosE.sqrMagnitude)
                {
                    i.RestoreShield(restoreEnergy);
                }
            }
        }
    }
}
