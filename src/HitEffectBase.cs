/*
 * Places a hit effect, turns it on, and plays the hit sound. If the effect has a particle system,
 * it plays it and turns the effect off again after the particle duration. The projectile type and
 * hit layer are passed back to ProjectileHelper on destroy.
 */
using Assets.Scripts.Audio;
using UnityEngine;

/// <summary>
/// Базовый эффект попадания (взрыв, вода)
/// </summary>
public class HitEffectBase : UnityBehaviour
{
    private int layerHit;

    private float Duration;

    private ProjectileBase parent;
    
    /// <summary>
    /// Событие при ударе
    /// </summary>
    public AudioEvent hitEvent = AudioEvent.Silent;

    public virtual void Init(ProjectileBase parent, int layerHit, Vector3 position, Vector3 normal)
    {
        this.Transform.position = position;
        this.parent = parent;
        this.layerHit = layerHit;

        Active(Transform, true, true);

        //если есть партикл, то запускаем эффект
        if (particleSystem != null)
        {
            Duration = particleSystem.duration;
            particleSystem.Play(true);
            // Without a particle system, this scheduled deactivation is skipped.
            Active(Transform, false, Duration, true);
        }
        
        AudioManager.PlayAudioClipAtPosition(hitEvent, Transform.position, 500, false, 128);
    }

    protected virtual void OnDestroy()
    {
        // The parent is null if Init never ran, so ProjectileHelper is not called.
        if(parent != null)
            ProjectileHelper.HitEffectOnDestroy(parent.ProjectileType, layerHit, this);
    }

    protected virtual void OnDisable()
    {
        // Clearing here means a reused effect starts with no leftover particles.
        if (particleSystem != null)
            particleSystem.Clear(true);
    }
}
