/*
 * Renders the game view camera once into a static RenderTexture that TakenScreen exposes,
 * optionally with the UI camera drawn on top. Take reallocates the texture only when none exists,
 * a rebuild is asked for, or the quality changes; e.g. Half on 1920x1080 gives 960x540.
 */
using UnityEngine;


public class ScreenShot : UnityBehaviour
{
	private static Quality currentQuality;
	private static RenderTexture screen;
	
	public static RenderTexture TakenScreen
	{
		get
		{
			return screen;
		}
	}
	
	
	
	public static void Take(Quality q, bool reinitTexture = false, int additionalCullingMask = 0)
	{
		if (screen == null || reinitTexture || q != currentQuality)
		{
			switch (q)
			{
				case Quality.Full:
					screen = new RenderTexture(Screen.width, Screen.height, 24);
					break;
				
				case Quality.Half:
					screen = new RenderTexture(Screen.width / 2, Screen.height / 2, 24);
					break;
				
				case Quality.Quater:
					screen = new RenderTexture(Screen.width / 4, Screen.height / 4, 24);
					break;
			}
			
			screen.anisoLevel = 1;
			currentQuality = q;
		}
		
		GrabScreen(additionalCullingMask);
	}
	
	private static void GrabScreen(int additionalCullingMask)
	{
		// The camera's near plane, mask and target are saved and restored around the single
		// render, so the regular view is left as it was.
		float lastNearClipPlane = GameViewCamera.Camera.nearClipPlane;
		int lastCullingMask = GameViewCamera.Camera.cullingMask;
		RenderTexture targetTexture = GameViewCamera.Camera.targetTexture;
		
		GameViewCamera.Camera.cullingMask |= (1982231 | additionalCullingMask);
		GameViewCamera.Camera.nearClipPlane = GameContent.Instance.CurrentLevel != Level.Level1 ? 10 : 0.3f;
		GameViewCamera.Camera.targetTexture = screen;
		GameViewCamera.Camera.RenderDontRestore();
		GameViewCamera.Camera.targetTexture = targetTexture;
		GameViewCamera.Camera.cullingMask = lastCullingMask;
		GameViewCamera.Camera.nearClipPlane = lastNearClipPlane;
		
		// The sign bit of additionalCullingMask also requests the UI pass, and that bit is ORed
		// into the game camera's mask above as well.
		if ((additionalCullingMask & int.MinValue) != 0)
		{
			UICamera.mainCamera.SetTargetBuffers(screen.colorBuffer, screen.depthBuffer);
			UICamera.mainCamera.RenderDontRestore();
			UICamera.mainCamera.SetTargetBuffers(Display.main.colorBuffer, Display.main.depthBuffer);
		}
	}
}
