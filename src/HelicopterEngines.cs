/*
 * Lets only one helicopter play a given rotor clip at a time, choosing the instance closest to the
 * camera. A static map, keyed by clip, records the current owner and its last squared distance.
 * Each frame the owner refreshes that distance and enables its own source when it is in range. Any
 * other instance that is closer stops the owner's source and takes over.
 */
using System.Collections.Generic;
using UnityEngine;

internal class EngineSoundInfo{
    public HelicopterEngines Owner;
    public float distance;

    public EngineSoundInfo(HelicopterEngines owner, float dist)
    {
        distance = dist;
        Owner = owner;
    }
}

/// <summary>
/// Distances are squared camera distances, compared against the squared maxDistance of the
/// AudioSource.
/// </summary>
public class HelicopterEngines:UnityBehaviour
{
    static Dictionary<AudioClip, EngineSoundInfo> ClipDistance = new Dictionary<AudioClip, EngineSoundInfo>();

    AudioSource rotorSound;

	void Start () {
        rotorSound = gameObject.GetComponent<AudioSource>();
        if (rotorSound == null)
        {
            enabled = false;
            return;
        }
        // An entry whose owner compares equal to null is replaced, so the first helicopter to
        // start after that claims the clip.
        if (!ClipDistance.ContainsKey(rotorSound.clip))
        {
            ClipDistance.Add(rotorSound.clip, new EngineSoundInfo(this, 0));
        }
        else
        {
            if (ClipDistance[rotorSound.clip].Owner == null)
            {
                ClipDistance.Remove(rotorSound.clip);
                ClipDistance.Add(rotorSound.clip, new EngineSoundInfo(this, 0));
            }
        }
        sqrMaxDistance = rotorSound.maxDistance * rotorSound.maxDistance;
	}

    void Update()
    {
        UpdateSound();
    }

    void StopSound()
    {
        if (rotorSound != null)
        {
            rotorSound.enabled = false;
        }
        else
           Debug.LogWarning("Warning can't stop sound cause audio Source == null, check code? bugs in there");
    }
    void PlaySound()
    {
        rotorSound.enabled = true;
    }

    /// <summary>
    /// Stays at float.MaxValue until Start computes it, so any distance counts as in range before
    /// then.
    /// </summary>
    float sqrMaxDistance = float.MaxValue;

    void UpdateSound()
    {
        if (rotorSound != null)
        {
            float distance = GameViewCamera.SqrDistanceToMe(Transform);
            if (ClipDistance[rotorSound.clip].Owner == this)
            {
                ClipDistance[rotorSound.clip].distance = distance;

                if (distance < sqrMaxDistance)
                {
                    ClipDistance[rotorSound.clip].Owner.PlaySound();
                }
            }
            else
            {
                // For example, with the owner recorded at 400 and this instance at 100, the owner
                // is stopped and this instance becomes the owner. It starts playing in its own
                // next update, if it is in range.
                if (ClipDistance[rotorSound.clip].distance > distance)
                {
                    ClipDistance[rotorSound.clip].Owner.StopSound();
                    ClipDistance[rotorSound.clip].Owner = this;
                }
            }
         
        }
    }
}
