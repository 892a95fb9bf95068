// Stand-in for NGUI's NGUITools: a search up the parents, and a BoxCollider fitted to the widgets.
using UnityEngine;

public static class NGUITools
{
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
		{
			T found = t.GetComponent<T>();
			if (found != null)
				return found;
		}
		return null;
	}

	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		BoxCollider box = go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(go.transform);
		box.center = b.center;
		box.size = new Vector3(b.size.x, b.size.y, 0f);
		return box;
	}
}
