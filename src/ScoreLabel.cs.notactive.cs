/*
 * Shows the current profile's money and updates the text only when the value changes.
 */
using UnityEngine;

public class ScoreLabel : UnityBehaviour
{
    public UILabel label;
    
    /// <summary>
    /// This starts at 0, so a balance of 0 doesn't set the text until the balance changes.
    /// </summary>
    int money;
    void Update()
    {
        if (Profile.Current != null && money != (Secure.SecureInt32)Profile.Current.Money)
        {
            money = (Secure.SecureInt32)Profile.Current.Money;
            label.text = money.ToString();
        }
    }
}
