/*
 * Marks where a mortar round will land. Set places and shows the marker and ties it to a
 * MortarTimer. Shoot releases the timer and starts a countdown after a delay, and Update hides the
 * marker once the countdown runs out.
 */
using UnityEngine;

public class MortarHitIndicator : UnityBehaviour
{
	private MortarTimer assignedTimer;

	public bool TimerStart { get; private set;}

	public float HitTime { get; private set;}

	public float ElapsedTime{ get; private set;}
	
	public void Awake()
	{
		Reset();
	}
	
	public void Set(Vector3 position, float hitTime)
	{
		TimerStart = false;
		Transform.position = position;
		HitTime = hitTime;
		
		if (!IsActive)
		{
			UnityBehaviour.Active(Transform);
		}
		
		if (assignedTimer == null)
		{
			// Gets a timer when none is held and re-links the held timer otherwise.
			assignedTimer = MortarTimer.Assign(this);
		}
		else
		{
			assignedTimer.Link(this);
		}
	}
	
	public void Reset()
	{
		TimerStart = false;
	}

    public void Update()
    {
        // Spins at 2 radians per second, converted to degrees for Rotate.
        Transform.Rotate(Vector3.up, 2 * Time.deltaTime * Mathf.Rad2Deg);

        if (TimerStart)
        {
            ElapsedTime -= Time.deltaTime;
            if (ElapsedTime < 0)
            {
                Hide();
            }
        }
    }
    
	public void Shoot(float delay)
	{
		if (assignedTimer != null)
		{
			assignedTimer.UnLink();
			assignedTimer = null;
			// The delay is divided by the time scale clamped to 1–4. A delay of 2 at time scale 2
			// waits 1 second; at any time scale below 1 the delay stays unchanged.
			Invoke("StartTimer", delay / Mathf.Clamp(Time.timeScale, 1, 4));
		}
	}
	
	public void Hide()
	{
		TimerStart = false;
		UnityBehaviour.Active(Transform, false);
		
		if (assignedTimer != null)
		{	
			assignedTimer.UnLink();
			assignedTimer = null;
		}
	}
	
	void StartTimer()
	{
		TimerStart = true;
		ElapsedTime = HitTime;
	}
	
	void OnDestroy()
	{
		// Cancels a pending StartTimer and tells WeaponMortar that this marker is gone.
		CancelInvoke();
		WeaponMortar.HitIndicatorDestroyed(this);
	}
}
