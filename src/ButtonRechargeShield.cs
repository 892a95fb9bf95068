/*
 * Shows a pulsing recharge button while the installed shield's state is below 0.3 and recharges
 * the shield when clicked.
 */
using UnityEngine;

[AddComponentMenu("Gui/Button/Button RechargeShield")]
public class ButtonRechargeShield : UnityBehaviour
{
	public UISprite bgSprite;
	public UISprite iconSprite;
	
	/// <summary>
	/// Working copy of the background color, taken in Awake; Update changes it and writes it back
	/// to the sprite.
	/// </summary>
	Color effColor;
	Collider col;
	
	float minColVal = 0.7f;
	/// <summary>
	/// Direction of the pulse: -1 fades the alpha out, 1 fades it in.
	/// </summary>
	int sign = -1;
	
	void Awake(){
		effColor = bgSprite.color;
		col = collider;
	}
	
	void OnClick(){
		Profile p = Profile.Current;
		
		if(p.InstalledShield != null)
		{
			// In a campaign the recharge is free; elsewhere only an Energy shield can be
			// recharged, and it costs money.
			if(MissionManager.IsCampaign)
			{
				p.InstalledShield.Recharge();
			}else if(p.HasShiled(ShieldType.Energy)) {
			
				int chargePrise = PriceManager.GetChargeCost(ShieldType.Energy, p.GetShieldLvl(ShieldType.Energy));
				// Money must stay above zero after paying: with a cost of 100, 150 money recharges
				// and 100 money does not.
				if(p.Money - chargePrise > 0)
				{
					p.InstalledShield.Recharge();
					p.SubMoney(chargePrise);
					AchievementHelper.OnUseShield();
				}
			}
		}
	}
	
	void Update(){
		if(Profile.Current.InstalledShield != null && Profile.Current.InstalledShield.CurrentState<0.3f)
		{
			// Below 0.3 the sprites and the collider are enabled every frame, so the button is
			// clickable only while the shield is low.
			UnityBehaviour.Active(bgSprite.cachedTransform, true, true);
			UnityBehaviour.Active(iconSprite.cachedTransform, true, true);
			col.enabled = true;
			
			// Alpha moves by deltaTime per second in the current direction, and blue moves by a
			// tenth of that.
			float delta = Time.deltaTime*sign;
			effColor.b += delta * 0.1f;
			effColor.a += delta;
			
			// The direction flips below 0.7 and above 1, so alpha swings between about 0.7 and 1,
			// one leg taking about 0.3 seconds.
			if(effColor.a < minColVal)
			{
				sign = 1;
			} else
			if(effColor.a > 1)
			{
				sign = -1;
			}
			
			bgSprite.color = effColor;
		} else {
			
			// Hides the button only if it is active, so the hide calls happen once when the state
			// rises to 0.3 or above, or when no shield is installed.
			if(bgSprite.gameObject.activeSelf)
			{
				UnityBehaviour.Active(bgSprite.cachedTransform, false, true);
				UnityBehaviour.Active(iconSprite.cachedTransform, false, true);
				col.enabled = false;
			}
		}
	}	
}
