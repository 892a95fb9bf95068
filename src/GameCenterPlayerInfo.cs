/// <summary>
/// Fills the avatar, name, rank icon and rank title from the current profile once on Start; the
/// integer rank builds both the sprite name and the localization key, e.g. rank 3 gives "Rank_3".
/// </summary>
public class GameCenterPlayerInfo : UnityBehaviour
{
    public AvatarContainer Avatar;
	public UILabel Name;
	public UISprite RankIcon;
	public UILabel RankTitle;

	private void SetPlayerInfo()
	{
	    Avatar.SetAvatar(Profile.Current.Avatar);
		Name.text = Profile.Current.GameCenterProfileName;
		RankIcon.spriteName = "Rank_" + ((int)Profile.Current.Rank);
		RankTitle.text = Localization.Get("Rank_" + ((int)Profile.Current.Rank));
	}

	private void Start()
	{
		SetPlayerInfo();
	}

	private void Update()
	{
	}
}
