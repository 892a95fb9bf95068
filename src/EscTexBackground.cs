/*
 * Shows a screenshot-backed background while the game is paused and switches itself on or off
 * whenever the game state changes. Awake subscribes and starts hidden. The handler grabs the
 * screen and publishes it as a global shader texture. Update advances two effect values, and
 * OnDestroy unsubscribes.
 */
using UnityEngine;

[AddComponentMenu("Gui/Effects/EscTexBackground")]
public class EscTexBackground : UnityBehaviour
{
	private UITexture texture;
	private Material rMaterial;
	private float lpMix = 0;
    private float lpDist = -0.01f;
	private bool withoutDistortion;

	void Awake()
	{
		GameStateManager.OnGameStateChanged += GameStateManager_OnGameStateChanged;
		
		UnityBehaviour.Active(Transform, false, true);
		
		texture = this.gameObject.GetComponent<UITexture>();
		if(texture != null)
		{
			rMaterial = texture.material;
		}
	}

    void GameStateManager_OnGameStateChanged()
    {
        // OnPause takes a half-quality shot and keeps the effect values animating. ActivePause
        // takes a full-quality shot and sets withoutDistortion, which stops Update from changing
        // lpMix and lpDist.
        if (GameStateManager.CurrentState == GameState.OnPause || GameStateManager.CurrentState == GameState.ActivePause)
        {
	        withoutDistortion = false;
	        if(GameStateManager.CurrentState == GameState.ActivePause)
	        {
	            withoutDistortion = true;
	            ScreenShot.Take(Quality.Full, false, int.MinValue);
	        }
	        else
	        {
	            ScreenShot.Take(Quality.Half);
	        }
	        // The texture is set globally, so any shader that reads _GrabedMainCamera samples this
	        // shot.
	        Shader.SetGlobalTexture("_GrabedMainCamera", ScreenShot.TakenScreen);
            UnityBehaviour.Active(Transform, true, true);
	        texture.width = Screen.width;
	        texture.height = Screen.height;
	        
	        lpMix = 0.0f;
	        lpDist = 0.0f;
        }
	    else
	    {
            UnityBehaviour.Active(Transform, false, true);
	    }
    }

	void Update()
	{
		if(!withoutDistortion)
		{
		    float delta = TimeManager.DeltaTime(this);
		    lpMix += 0.4f * delta;
		    lpDist -= 0.01f * delta;
		}
	}

	void OnDestroy()
	{
		GameStateManager.OnGameStateChanged -= GameStateManager_OnGameStateChanged;
	}
}
