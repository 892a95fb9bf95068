/*
 * Serializable pair of a time and a float value.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class OverLifeFloatStruct
{
	public float time;
	
	public float value;
}
