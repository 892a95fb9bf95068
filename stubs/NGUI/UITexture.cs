// Stand-in for NGUI's UITexture: keeps its texture and material.
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Material material;
}
