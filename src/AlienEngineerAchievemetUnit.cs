using System;
using UnityEngine;

public class AlienEngineerAchievemetUnit : AlienUnit
{
    /// <summary>
    /// Engineer die effect.
    /// </summary>
    public GameObject DieEffect;

    /// <summary>
    /// The animation name.
    /// </summary>
    private static readonly string animationName = "UFO_engineer_achivement";

    /// <summary>
    /// The alien structure delay before destroy.
    /// </summary>
    private int delay = 15;

    /// <summary>
    /// Start this instance.
    /// </summary>
    public void Start()
    {
        // On the first level the unit survives with about a 2% chance and then disappears as soon
        // as its animation ends; elsewhere it is hidden and shown again after the delay.
        if(GameContent.Instance.CurrentLevel == Level.Level1){
            if(UnityEngine.Random.value > 0.02f){
                Destroy(gameObject);
            }
            // A zero delay makes the lifetime below equal to the animation clip length alone.
            delay = 0;
        }else
        {
            UnityBehaviour.Active(Transform, false, true);
            // The unit reappears after delay seconds, so the lifetime below adds the same delay to
            // the clip length.
            UnityBehaviour.Active(Transform, true, delay, true);
        }
        

        // Destroying this unit after animation is complete
        Destroy(gameObject, animation.GetClip(animationName).length + delay);
    }

    public override void Init(StageRank unitRank)
    {
        base.Init(unitRank);
        // One hit point means any projectile with positive damage kills it.
        currentHealth = 1;
    }

    public override void Hit(ProjectileBase pr)
    {
        Health -= pr.Damage;
    }

    /// <summary>
    /// Raw damage is ignored, so only projectile hits can hurt this unit.
    /// </summary>
    public override void Hit(float damage)
    {
    }
    
    /// <summary>
    /// Updates the behavior each frame
    /// </summary>
    protected override void Update()
    {
        if (IsDead)
        {
            animation.Stop();
            // Once dead the model stops animating and sinks at 25 units per second until
            // destroyed.
            Transform.Translate(Vector3.down * 25 * Time.deltaTime);
        }
    }

    /// <summary>
    /// Dies using the specified timeout.
    /// </summary>
    /// <param name="timeout">Timeout.</param>
    public override void Die(float timeout)
    {
        // Executing unit death event
        died = true;        
        // The achievement is granted on every death of this unit.
        Profile.Current.AddAchievement(AchievementName.Ufologist, 0);
        
        if (DieEffect != null)
        {
            var expl = GetFreeOrInstantiateNew(UnitType, DieEffect);

            if (expl != null)
            {
                expl.Init(Transform.position);

                // The timeout is overwritten here but the object is destroyed right away below
                // regardless.
                timeout = expl.LifeTime;
            }
        }

        LifeBarIndicator.Die(this);
        Destroy(gameObject);
    }

}
