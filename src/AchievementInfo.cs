using UnityEngine;

/// <summary>
/// The pop-up with an achievement's icon, name, description and rewards.
/// </summary>
[AddComponentMenu("Gui/Container/Achievement info")]
public class AchievementInfo : UnityBehaviour
{
	public UISprite Icon;
	public UILabel NameLabel;
	public UILabel DescriptionLabel;
	public UILabel SlLabel;
	public UILabel XpLabel;

	public void SetInfo(Achievement achievement)
	{
		// The description key doubles as the icon's sprite name, as on the achievement buttons.
		Icon.spriteName = achievement.Description;
		NameLabel.text = achievement.LocalizedName;
		DescriptionLabel.text = achievement.LocalizedDescription;
		SlLabel.text = achievement.sl.ToString();
		XpLabel.text = achievement.xp.ToString();
	}
}
