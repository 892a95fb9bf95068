// Stand-in for NGUI's UIScrollBar: only its transform is used.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
	public Transform cachedTransform
	{
		get { return transform; }
	}
}
