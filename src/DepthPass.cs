/*
 * Renders the layers in ReplacementBitMask through a replacement shader into a shared
 * RenderTexture, which shaders see as _DepthTex. On the main camera this is an extra pass each
 * frame: OnPreCull swaps the culling mask, then OnPreRender renders into the texture and restores
 * mask, target and clear flags. On any other camera, the camera follows the main camera as a child
 * and renders straight into the texture. In that case Update copies the main camera's clip planes
 * and field of view each frame. Global shader keywords tell shaders which mode is running.
 */
using UnityEngine;

public class DepthPass : UnityBehaviour
{
	public float DepthTextureSizeFactor = 0.75f;
	private Assets.Scripts.Utils.LayerBitMask ReplacementBitMask = Assets.Scripts.Utils.LayerBitMask.Water
																  | Assets.Scripts.Utils.LayerBitMask.Turret
																  | Assets.Scripts.Utils.LayerBitMask.Helicopter;
	public Shader replacementShader;
	
	private Camera thisCam;
	private Transform mainCameraTrans;
	
	public static RenderTexture DepthTexture;


	private bool OneCameraMode;
	private bool RenderDepthStart;
	private int InitCullungMask;
	
	private CameraClearFlags InitCameraClearFlags;


	private void Init()
	{
		// At 0.75, a 1920x1080 screen gives a 1440x810 half-float texture; each Init replaces the
		// static texture.
		DepthTexture = new RenderTexture((int)(Screen.width * DepthTextureSizeFactor), (int)(Screen.height * DepthTextureSizeFactor), 32, RenderTextureFormat.ARGBHalf);
		DepthTexture.useMipMap = false;
		DepthTexture.filterMode = FilterMode.Bilinear;
		
		mainCameraTrans = Camera.main.transform;
		thisCam = gameObject.camera;
		
		if (thisCam != null)
		{
			if (camera == Camera.main)
			{
				InitCullungMask = thisCam.cullingMask;
				InitCameraClearFlags = thisCam.clearFlags;
				
				OneCameraMode = true;
				
				Shader.EnableKeyword("ONE_CAMERA_MODE_ON");
				Shader.DisableKeyword("ONE_CAMERA_MODE_OFF");
			}
			else
			{
				thisCam.nearClipPlane = Camera.main.nearClipPlane;
				thisCam.farClipPlane = Camera.main.farClipPlane;
				thisCam.cullingMask = (int)ReplacementBitMask;
				thisCam.targetTexture = DepthTexture;
				
				// Parenting with zeroed local offsets keeps this camera's view the same as the
				// main camera's.
				Transform.parent = mainCameraTrans;
				Transform.localRotation = Quaternion.identity;
				Transform.localPosition = Vector3.zero;
				Transform.localScale = new Vector3(1f, 1f, 1f);
				
				thisCam.SetReplacementShader(replacementShader, "RenderType");
				
				Shader.EnableKeyword("ONE_CAMERA_MODE_OFF");
				Shader.DisableKeyword("ONE_CAMERA_MODE_ON");
			}

			DepthTexture.Create();
			
			Shader.SetGlobalTexture("_DepthTex", DepthTexture);
		}
		else
		{
			Debug.LogError("There is no camera on object \"" + gameObject.name + "\" which is containing this script");
			Destroy(this);
		}
	}
	
	private void Start()
	{
		Init();
	}
	
	private void OnPreCull()
	{
		if (OneCameraMode && !RenderDepthStart)
			thisCam.cullingMask = (int)ReplacementBitMask;
	}
	
	private void OnPreRender()
	{
		// Comparing the mask confirms that OnPreCull swapped it this frame, and RenderDepthStart
		// stops any callbacks raised during the manual render from starting another one.
		if (OneCameraMode && !RenderDepthStart && thisCam.cullingMask == (int)ReplacementBitMask)
		{
			RenderDepthStart = true;
			
			thisCam.targetTexture = DepthTexture;
			thisCam.clearFlags = CameraClearFlags.Depth;
			thisCam.DoClear();
			thisCam.RenderWithShader(replacementShader, "RenderType");
			thisCam.targetTexture = null;
			thisCam.cullingMask = InitCullungMask;
			thisCam.clearFlags = InitCameraClearFlags;
			
			RenderDepthStart = false;
		}
	}
	
	
	private void Update()
	{
		if (!OneCameraMode)
		{
			thisCam.nearClipPlane = Camera.main.nearClipPlane;
			thisCam.farClipPlane = Camera.main.farClipPlane;
			thisCam.fieldOfView = Camera.main.fieldOfView;
		}
	}
}
