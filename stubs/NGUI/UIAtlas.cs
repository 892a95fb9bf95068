// Stand-in for NGUI's UIAtlas: a list of sprite names; a prefab sets it through spriteNames ("a;b;c").
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[Serializable]
	public class Sprite
	{
		public string name;
	}

	public List<Sprite> spriteList = new List<Sprite>();

	public string spriteNames
	{
		set
		{
			spriteList.Clear();
			foreach (string n in value.Split(';'))
				if (n.Trim().Length > 0)
					spriteList.Add(new Sprite { name = n.Trim() });
		}
	}
}
