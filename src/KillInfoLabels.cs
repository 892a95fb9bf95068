/*
 * Floating reward text that appears at a world position, drifts away and fades out within 1.5
 * seconds. Init fills the text and resets the drift. Update reprojects the anchor each frame and
 * adds the offset. It hides the label on timeout, on stage completion, or when the menu state is
 * entered.
 */
using UnityEngine;

[AddComponentMenu("GuiBehaviour/GamePlay/KillInfoLabels")]
public class KillInfoLabels : UnityBehaviour
{
    private UILabel label;
    private string text = "[AAAA00]+ 10$ \n[4455AA] + 10 Exp.";
    private float elapsedTime;
    private Vector3 dir = Vector3.zero;
    private float speed = 100;
    private Vector3 wspos;
    private Vector3 offset;

	// Use this for initialization
	public void Init(int money, int exp, Vector2 dir, Vector3 WsPos)
	{
        if (label == null)
	        label = gameObject.GetComponent<UILabel>();
	    UnityBehaviour.Active(Transform, true, true);
	    
	    // Campaign text shows experience only. Otherwise money 25 and exp 10 give "[AAAA00]+ 25
	    // SL\n[4455AA] + 10 Exp.", where the bracketed codes are label colour tags.
	    if (MissionManager.IsCampaign)
	    	text = string.Format("[4455AA] + {1} Exp.", money, exp);
	    else
        	text = string.Format("[AAAA00]+ {0} SL\n[4455AA] + {1} Exp.", money, exp);
        this.dir = dir;
        elapsedTime = 0f;
        wspos = WsPos; 
        offset = Vector3.zero;
	    label.text = text;
        label.alpha = 1;
    }
	
	void checkGameState()
	{
	    if(GameStateManager.CurrentState == GameState.StageComplete || GameStateManager.CurrentState == GameState.Menu)
	    {
            UnityBehaviour.Active(Transform, false, true);
            elapsedTime = 0f;
            offset = Vector3.zero;
	    }
	}
	
	// Update is called once per frame
	void Update () 
	{
        Transform.localPosition = GameViewCamera.ScreenCoords(wspos);
        Transform.localPosition += offset;
        elapsedTime += Time.deltaTime;
        // Speed shrinks by 1% per frame, so the drift slows every frame.
        speed *= 0.99f;
        offset += dir * speed * Time.deltaTime;
        // Alpha falls by 1/1.5 per second and reaches zero at about the moment the 1.5-second
        // timeout hides the label.
        label.alpha -= Time.deltaTime / 1.5f;
        if (elapsedTime > 1.5f)
        {
            UnityBehaviour.Active(Transform, false, true);
            elapsedTime = 0f;
            offset = Vector3.zero;
        }
        checkGameState();
	}
}
