using System;
using System.Collections.Generic;
using Assets.Scripts.Audio;
using UnityEngine;
using Random = UnityEngine.Random;
using ExtensionMethods;

[RequireComponent(typeof(ParticleSystem))]
/// <summary>
/// Создает эффект взрыва и наносит урон юнитам в указанном районе
/// </summary>
public class ExplosionEffect : UnityBehaviour 
{
	/// <summary>
	/// Наносит ли урон юнитам в указанном районе
	/// </summary>
	public bool hitUnitsWithCollider;
	
	/// <summary>
	/// Проигрывать ли звук
	/// </summary>
	public bool playSound = true;
	
	/// <summary>
	/// Наносимый урон юнитам (если они в пределах действия эффекта
	/// </summary>
	public float damage = 50;
	
	/// <summary>
	/// Время жизни эффекта
	/// </summary>
	public float LifeTime { get; private set; }

	/// <summary>
	/// Радиус действия эффекта
	/// </summary>
	public float radius = 20;
	
	/// <summary>
	/// Fetched lazily on the first Init; StopnClear before any Init would hit a null reference.
	/// </summary>
	private ParticleSystem effParticleSystem;
	
	public void Init(Vector3 position)
	{
		Transform.position = position;

		// The object is activated before playing, then scheduled to deactivate after LifeTime so
		// the pool can reuse it.
		Active(Transform, true, true);

		if (effParticleSystem == null)
		{
			effParticleSystem = GetComponent<ParticleSystem>();
			// LifeTime is read only once, together with the component lookup.
			LifeTime = effParticleSystem.duration;
		}
		if (playSound)
		{	
			AudioManager.PlayAudioClipAtPosition(AudioEvent.ExplosionObject, Transform.position, 1000, false, 11);
		}
		effParticleSystem.Play();

		Active(Transform, false, LifeTime, true);

		//если нужно наносить урон
		if (hitUnitsWithCollider)
		{
			//берем всё с колайдерами в радиусе
			Collider[] cachedColliders = Physics.OverlapSphere(Transform.position, radius, (1 << 11)
                                                                                         | (1 << 13));
			// Only layers 11 and 13 are queried; a collider with both components is hit only as a
			// ground unit.
			foreach (Collider collider in cachedColliders)
			{
				//не проверяем tag, для сокращения проверок проверяем сразу каждый компонент

                //проверяем наземный юнит
			    GroundUnitBase gUnit = collider.gameObject.GetComponent<GroundUnitBase>();
			    if (gUnit != null)
			    {
                    gUnit.Hit(damage);
			    }
                else
                {
                    //проверяем глушитель
                    Jammer j = collider.gameObject.GetComponent<Jammer>();
                    if (j != null)
                    {
                        j.Hit(damage);
                    }
                }
			}
		}
	}

	public void StopnClear()
	{
		effParticleSystem.Stop();
		effParticleSystem.Clear();
	}

    /// <summary>
    /// A pool for each explosion prefab; Get returns a free entry made from the same
    /// defaultObject.
    /// </summary>
    private static Dictionary<GameObject, HashSet<ExplosionEffect>> cachedByPrefab = new Dictionary<GameObject, HashSet<ExplosionEffect>>();
    public static ExplosionEffect Get(GameObject defaultObject)
    {
        HashSet<ExplosionEffect> pool;
        if (!cachedByPrefab.TryGetValue(defaultObject, out pool))
        {
            pool = new HashSet<ExplosionEffect>();
            cachedByPrefab.Add(defaultObject, pool);
        }
        var expl = pool.FirstFree();
        // A new instance is created and pooled only when no free one exists.
        if (expl == null)
        {
            expl = InstantiateAttach<ExplosionEffect>(null, defaultObject, Vector3.zero, Quaternion.identity, false);
            pool.Add(expl);
        }
        return expl;
    }

    /// <summary>
    /// Destroyed instances leave the pool so Get never hands out a dead object.
    /// </summary>
    private void OnDestroy()
    {
        Remove(this);
    }

    private static void Remove(ExplosionEffect eff)
    {
        foreach (var pool in cachedByPrefab.Values)
        {
            pool.Remove(eff);
        }
    }
}
