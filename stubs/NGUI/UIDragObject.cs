// Stand-in for NGUI's UIDragObject: a drag on its object moves the target by the delta times scale.
using UnityEngine;

public class UIDragObject : MonoBehaviour
{
	public Transform target;
	public Vector3 scale = Vector3.one;

	void OnDrag(Vector2 delta)
	{
		if (enabled && target != null)
			target.localPosition += new Vector3(delta.x * scale.x, delta.y * scale.y, 0f);
	}
}
