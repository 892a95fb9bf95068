/*
 * Displays one stage bonus: a full or empty star sprite depending on whether it was earned, plus a
 * description key.
 */
using UnityEngine;

public class StageBonusDetailedInfo : UnityBehaviour
{
	public UISprite starSprite;
	public string NameStarSpriteFull;
	public string NameStarSpriteEmpty;
	public UILocalize Description;

	public void SetInfo(bool got, Bonus bonus)
	{
		if(got)
		{
			starSprite.spriteName = this.NameStarSpriteFull;
		}
		else
		{
			starSprite.spriteName = this.NameStarSpriteEmpty;
		}

		// A bonus member named Foo gives the key "stage_bonus_foo".
		Description.key = "stage_bonus_" + bonus.ToString().ToLower();
	}
}
