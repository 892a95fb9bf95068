// Stand-in for NGUI's UIGrid: Reposition lays the children out in cells of a grid.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical
	}

	public Arrangement arrangement;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted;
	public bool hideInactive = true;
	public bool repositionNow;

	public Transform GetChild(int index)
	{
		return transform.GetChild(index);
	}

	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform t in transform)
			if (!hideInactive || t.gameObject.activeSelf)
				list.Add(t);
		if (sorted)
			list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		for (int i = 0; i < list.Count; i++)
		{
			int line = maxPerLine > 0 ? i / maxPerLine : 0;
			int pos = maxPerLine > 0 ? i % maxPerLine : i;
			int col = arrangement == Arrangement.Horizontal ? pos : line;
			int row = arrangement == Arrangement.Horizontal ? line : pos;
			list[i].localPosition = new Vector3(col * cellWidth, -row * cellHeight, list[i].localPosition.z);
		}
	}

	void Start()
	{
		repositionNow = false;
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}
}
