// Stand-in for NGUI's NGUIMath: bounds of the widgets in a subtree, in world or a transform's space.
using UnityEngine;

public static class NGUIMath
{
	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
	{
		return Enclose(trans, null);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		return Enclose(trans, trans);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
	{
		return Enclose(child, root);
	}

	static Bounds Enclose(Transform content, Transform relativeTo)
	{
		Vector3 min = Vector3.zero, max = Vector3.zero;
		bool any = false;
		foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
			for (int i = 0; i < 4; i++)
			{
				// Corners lie around the origin as if the pivot were central; NGUI uses each
				// widget's pivot.
				Vector3 p = w.transform.TransformPoint(new Vector3((i % 2 - 0.5f) * w.width, (i / 2 - 0.5f) * w.height, 0f));
				if (relativeTo != null)
					p = relativeTo.InverseTransformPoint(p);
				min = any ? new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z)) : p;
				max = any ? new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z)) : p;
				any = true;
			}
		return new Bounds((min + max) * 0.5f, max - min);
	}
}
