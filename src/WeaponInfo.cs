/*
 * Holds the stats for one weapon at one upgrade level: damage, seconds between shots, magazine
 * size, reload seconds, scatter cone in degrees and install seconds, all set through the
 * constructor and exposed read-only. Scatter returns a new random offset on every read, and
 * SinScatterAngle caches the sine of half the scatter angle the first time it is read.
 */
using System;
using UnityEngine;

public class WeaponInfo
{
	private float damage = 1f;

	private float shootingRate = 0.4f;

	private int ammo = 45;

	private float reloadTime = 1.5f;

	private float scatterAngleDeg = 5f;

	private float installTime = 0.5f;

	/// <summary>
	/// 10 is outside the range of sine, so it marks the value as not yet computed.
	/// </summary>
	private float sinScatter = 10f;

	public WeaponInfo(float damage, float shootingRate, int ammo, float reloadTime, float scatterAngleDeg, float installTime)
	{
		this.damage = damage;
		this.shootingRate = shootingRate;
		this.ammo = ammo;
		this.reloadTime = reloadTime;
		this.scatterAngleDeg = scatterAngleDeg;
		this.installTime = installTime;
	}

	public float Damage
	{
		get
		{
			return this.damage;
		}
	}

	public float ShootingRate
	{
		get
		{
			return this.shootingRate;
		}
	}

	public int Ammo
	{
		get
		{
			return this.ammo;
		}
	}

	public float ReloadTime
	{
		get
		{
			return this.reloadTime;
		}
	}

	public float ScatterAngleDeg
	{
		get
		{
			return this.scatterAngleDeg;
		}
	}

	public float SinScatterAngle
	{
		get
		{
			if (this.sinScatter == 10f)
			{
				// Example: a 5° scatter gives sin(2.5°) ≈ 0.0436.
				this.sinScatter = Mathf.Sin(0.017453292f * this.scatterAngleDeg / 2f);
			}
			return this.sinScatter;
		}
	}

	public Vector3 Scatter
	{
		get
		{
			// A random point in the unit sphere scaled by the angle in radians. Example: 5° gives
			// a length of up to about 0.0873.
			return UnityEngine.Random.insideUnitSphere * 0.017453292f * this.ScatterAngleDeg;
		}
	}

	public float InstallTime
	{
		get
		{
			return this.installTime;
		}
	}
}
