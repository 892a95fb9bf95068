// Stand-in for NGUI's UIWidget: the colour, depth and size (width x height around its centre) of a widget.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public Vector2 localSize
	{
		get { return new Vector2(width, height); }
	}

	public Transform cachedTransform
	{
		get { return transform; }
	}
}
