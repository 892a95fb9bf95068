/*
 * Resets a login input to its localized placeholder whenever it is enabled and the user is not
 * logged in. The instance that uses the default password key registers itself statically, so
 * ClearPassInput can reset the password field from elsewhere.
 */
using UnityEngine;

using ServerConnection;

public class LoginInputsFlush : UnityBehaviour
{
	UIInput input;
	
	public string deafaultLocalizationString = "your_pass_here";
	public static LoginInputsFlush passInstance = null;

	private void Awake()
	{
		input = gameObject.GetComponent<UIInput>();
		if (input == null)
		{
			Debug.LogWarning("warning: no input assigned. Destroying");
			Destroy(this);					
		}

		if (deafaultLocalizationString == "your_pass_here")
		    passInstance = this;
	}
	
	private void OnEnable()
	{
		Flush();
	}

	private void Flush()
	{
		// flush previously saved password
		if (ServerCommunication.LogedIn != 1)
		{
			if (input != null)
			{
				input.defaultText = Localization.Get(deafaultLocalizationString);
				input.inputType = UIInput.InputType.Standard;
				input.label.text = input.defaultText;
			}
		}
	}

	private void OnDestoy()
	{
	    passInstance = null;
	}

    public static void ClearPassInput()
    {
        if (passInstance != null)
        {
            passInstance.Flush();
        }
    }
}
