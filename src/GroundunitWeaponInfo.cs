/*
 * Serializable stat record for one ground-unit weapon, with lazily cached squared range limits for
 * distance checks.
 */
using System;
using UnityEngine;

[Serializable]
public class GroundunitWeaponInfo {
   public float WeaponDamage;
   public float ShootingRate;
   public float MaxShootingDistance;
   public float MinShootingDistance = 3;

   public bool NeedCheckLineOfSight;
   public float AccuracyNear;
   public float AccuracyMiddle;
   public float AccuracyFar;

   /// <summary>
   /// -1 marks the square as not yet computed. It is filled on first read, so changing
   /// MaxShootingDistance afterwards does not change the cached value.
   /// </summary>
   private float sqrMaxShootingDistance = -1;
   public float SqrMaxShootingDistance {
       get {
           if (sqrMaxShootingDistance == -1) {
               sqrMaxShootingDistance = MaxShootingDistance * MaxShootingDistance;
           }
           return sqrMaxShootingDistance;
       }
   }

   private float sqrMinShootingDistance = -1;

   public float SqrMinShootingDistance
   {
       get
       {
           if (sqrMinShootingDistance == -1)
           {
               // With the default minimum of 3 this yields 9.
               sqrMinShootingDistance = MinShootingDistance * MinShootingDistance;
           }
           return sqrMinShootingDistance;
       }
   }
}
