/*
 * Helicopter unit driven by a HelicopterAI component. Init gathers its weapons, animation and
 * death effect, then calls Reset. Die does not remove the unit at once: it starts a fall, and
 * Update lowers the helicopter until it touches geometry or drops below y -50, then plays the
 * explosion and calls the base Die. Collisions with layer 4 cost health and push the body upward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Helicopter : UnitBase
{
    public GameObject HelicopterExplosion;

    private CapsuleCollider mineCollider;
    private ParticleSystem DeathEffect;
    private HelicopterAI heliAi;

    private bool animateDeath = false;

    #region recover
    /// <summary>
    /// Shared by all helicopters. Die and OnDestroy clear it only when it points at this instance,
    /// and while it is null Init shows the helicopter hint.
    /// </summary>
    static public Helicopter showHelicopterWarning = null;
    #endregion

    /// <summary>
    /// Objectives are ignored; the call always reports success.
    /// </summary>
    public override bool SetObjective(GroundUnitObjective objective) {
        return true;
    }

    public override void Init(StageRank unitRank) {
        base.Init(unitRank);
        if (heliAi == null) {
            heliAi = gameObject.GetComponent<HelicopterAI>();
        }
        // The DeathEffect child is looked up on every Init but assigned only once, and stays
        // hidden until Die.
        Transform deathEffTr = Transform.FindChild("DeathEffect");
        if (deathEffTr != null && DeathEffect == null) {
            DeathEffect = deathEffTr.gameObject.GetComponent<ParticleSystem>();
            UnityBehaviour.Active(deathEffTr, false);
        }

        mineCollider = gameObject.GetComponent<CapsuleCollider>();
        weapons = gameObject.GetComponents<GroundUnitWeapon>();
        UnitAnimations = new Animation[1];
        UnitAnimations[0] = gameObject.animation;
        // The clip named by Move is used as the idle animation; if the model lacks it, no
        // animation starts.
        AnimationClip idleClip = UnitAnimations[0].GetClip(Move);
        if (idleClip != null) {
            UnitAnimations[0].Play(idleClip.name);
        }
        Objective = null;
        if (showHelicopterWarning == null) {
            BBHelper.Show(HelperEvents.BigEyes_Helicopters, false, 5, HelperType.Alba);
        }
        Reset(Transform.position);
    }

    /// <summary>
    /// Vortex ray damage is treated as a per-second rate and scaled by frame time, so 30 damage
    /// costs 0.5 health in a 60 fps frame; other projectiles deal their full Damage once.
    /// </summary>
    public override void Hit(ProjectileBase pr) {
        if (pr.ProjectileType == ProjectileType.VortexRay) {
            Health -= pr.Damage * Time.deltaTime;
        } else {
            Health -= pr.Damage;
        }
        base.Hit(pr);
    }

    /// <summary>
    /// Marks the unit dead and starts the fall, leaving reward and removal to the base Die, which
    /// Update calls on impact. The timeout argument is not used here.
    /// </summary>
    public override void Die(float timeout = 0)
    {
        died = true;
        if (heliAi != null)
        {
            heliAi.enabled = false;
        }
        animateDeath = true;
        if (DeathEffect != null) {
            DeathEffect.transform.localPosition = Vector3.zero;
            UnityBehaviour.Active(DeathEffect.gameObject, true);
            DeathEffect.Simulate(0);
            DeathEffect.Play();
        }
        if (weapons != null) {
            foreach (GroundUnitWeapon gr in weapons) {
                gr.enabled = false;
            }
        }

        if (UnitAnimations != null && UnitAnimations[0] != null) {
            UnitAnimations[0].Stop();

            AnimationClip deathClip = null;

            // Random.Range with int bounds excludes 3, so each of the three death clips has an
            // equal chance.
            switch (Random.Range(0, 3)) {
                case 0:
                    deathClip = UnitAnimations[0].GetClip(DeathM);
                    break;
                case 1:
                    deathClip = UnitAnimations[0].GetClip(Death1);
                    break;
                default:
                    deathClip = UnitAnimations[0].GetClip(Death2);
                    break;
            }
            
            UnitAnimations[0].Play(deathClip.name);
        }

        #region recover
        if (showHelicopterWarning == this) {
            showHelicopterWarning = null;
        }
        #endregion
    }

    public override IEnumerator AffectEMP(float Duration) {
        return null;
    }

    /// <summary>
    /// Aiming prediction: the AI supplies how far the helicopter will have moved after the given
    /// time.
    /// </summary>
    public override Vector3 GetPositionAfter(float time)
    {
        return AimPoint + heliAi.GetPositionOffsetAfter(time);
    }

    /// <summary>
    /// Puts the helicopter back in flight state at the given position. Children are snapped to the
    /// parent's origin, the AI is turned back on and the death effect is hidden.
    /// </summary>
    public void Reset(Vector3 position)
    {
        UnityBehaviour.Active(Transform, true);
        Transform.position = position;
        for (int i = 0; i < Transform.childCount; i++ )
        {
            Transform child = Transform.GetChild(i);
            child.localPosition = Vector3.zero;
            child.localRotation = Quaternion.identity;
        }

        if (heliAi != null )
        {
            heliAi.enabled = true;
        }

        animateDeath = false;
        if (DeathEffect != null)
        {
            UnityBehaviour.Active(DeathEffect.gameObject, false);
        }
    }

    void Start()
    {
        Init(StageRank.Rank1);
    }

    protected override void Update()
    {
        // Weapons fire only while the AI is in the attack state and the helicopter has not
        // died.
        foreach (GroundUnitWeapon weapon in weapons)
        {
            weapon.enabled = !died && heliAi.CurrentState == AttackState.Attack;
        }
        if (animateDeath)
        {
            // The wreck sinks at 50 units per second.
            Transform.position -= Vector3.up * Time.deltaTime * 50;
            // The helicopter's own collider is switched off around the overlap check so the sphere
            // does not detect the helicopter itself.
            if (mineCollider != null)
            {
                mineCollider.enabled = false;
            }
            // Impact is an overlap with the given layer mask within radius 2, or falling below y
            // -50.
            if (Physics.CheckSphere(Transform.position, 2, 525072) || Transform.position.y < -50)
            {
                if (HelicopterExplosion != null)
                {
                    ExplosionEffect currentSoldierExplosion = ExplosionEffect.Get(HelicopterExplosion);
                    currentSoldierExplosion.Init(Transform.position);
                    if (DeathEffect != null) {
                        DeathEffect.Stop();
                        DeathEffect.Clear();
                        UnityBehaviour.Active(DeathEffect.gameObject, false);
                    }
                }
                animateDeath = false;
                // Calls the base Die directly, since this class's Die only starts the fall; it pays
                // the reward and shows it.
                base.Die(0.0f);
            }
            if (mineCollider != null)
            {
                mineCollider.enabled = true;
            }
        }
        base.Update();
    }

    protected override void OnDestroy() {
        #region recover
        if (showHelicopterWarning == this) {
            showHelicopterWarning = null;
        }
        #endregion
        base.OnDestroy();
    }

    void OnCollisionEnter(Collision collision) {
        // Touching layer 4 costs 2 health and adds an upward velocity change of 10 per contact
        // point, so several contacts in one collision stack the push.
        if (!animateDeath && !IsDead && collision.gameObject.layer == 4) {
            Health -= 2;
            foreach (ContactPoint contact in collision) {
                Rigidbody.AddForce(Vector3.up * 10, ForceMode.VelocityChange);
            }
        }
    }

    void OnCollisionStay(Collision collision) {
        // While contact lasts, each contact point adds one unit up plus the contact normal,
        // steering the body away from the surface.
        if (!animateDeath && !IsDead && collision.gameObject.layer == 4) {
            foreach (ContactPoint contact in collision) {
                Rigidbody.AddForce(Vector3.up * 1 + contact.normal, ForceMode.VelocityChange);
            }
        }
    }
}
