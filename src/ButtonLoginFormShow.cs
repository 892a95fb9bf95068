/*
 * Slides the login form or the log-off form in and out, picking the form from the server login
 * state. Without a connection, a click only starts connection setup.
 */
using UnityEngine;


[AddComponentMenu("Gui/Button/Button Login Form Show")]
public class ButtonLoginFormShow : UnityBehaviour
{
	
	public Transform LoginForm;
	public Transform LogOffForm;
	/// <summary>
	/// True while Update is running the slide.
	/// </summary>
	private bool animationStart;
	private Vector3 positionStart;
	private Vector3 positionEnd;
	private float currTime;
	private Transform affectedTransform;
	/// <summary>
	/// True when the form was visible at click time and is sliding out; the form is deactivated
	/// when the slide ends.
	/// </summary>
	private bool movingUp = true;
	public UILocalize loginLabel; 
	void Awake() {
		UnityBehaviour.Active(LoginForm, false,true);
		UnityBehaviour.Active(LogOffForm, false,true);		
		
	}
	
	void OnClick()
	{
		if(ServerConnection.ServerCommunication.ConnetionOk) {
			// Any state other than 1 counts as logged out and shows the login form.
			if(ServerConnection.ServerCommunication.LogedIn!=1) {
				affectedTransform = LoginForm;
			} else {
				affectedTransform = LogOffForm;
			}
			
			movingUp = affectedTransform.gameObject.activeSelf;
			// A hidden form is activated before its bounds are measured.
			if(!movingUp) Active(affectedTransform, true, true);
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(Transform.parent, affectedTransform);
			if(movingUp) {
				positionStart = affectedTransform.localPosition;
				// A hiding form slides from its current position up by its own height; a showing
				// form starts that height above and comes down to zero. With a height of 200, the
				// form moves between (0,200,0) and (0,0,0).
				positionEnd =  (Vector3.up*bounds.size.y);
			} else {
				positionStart = (Vector3.up*bounds.size.y);
				positionEnd = Vector3.zero;
			}
			affectedTransform.localPosition = positionStart;
			animationStart=true;
			currTime = 0;
		} else {
			ServerConnection.ServerCommunication.InitializeConnection();
		}
	}

	void Update(){
		if(animationStart && affectedTransform != null) {
			// The factor 3 makes the slide last about one third of a second; currTime is the Lerp
			// parameter from 0 to 1.
			currTime+=Time.deltaTime*3f;
			affectedTransform.localPosition = Vector3.Lerp(positionStart, positionEnd, currTime);
			if(currTime>= 1){
				animationStart = false;
				// Snaps to the exact end position, because the last step can overshoot 1 and Lerp
				// clamps it.
				affectedTransform.localPosition = positionEnd;
				if(movingUp) {
					Active(affectedTransform, false, true);	
				}
			}
		}
	}
}
