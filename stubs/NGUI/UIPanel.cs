// Stand-in for NGUI's UIPanel: keeps its clip region (clipRange in NGUI 2, baseClipRegion in NGUI 3).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;

	public Vector4 baseClipRegion
	{
		get { return clipRange; }
		set { clipRange = value; }
	}
}
