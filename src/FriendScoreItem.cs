using UnityEngine;

/// <summary>
/// One row of the friends' scores: place, picture, name and score; the player's own row is marked.
/// </summary>
[AddComponentMenu("Gui/Container/Friend score item")]
public class FriendScoreItem : ContainerElementBase
{
	public UITexture Picture;
	public UILabel NameLabel;
	public UILabel ScoreLabel;
	public UILabel PositionLabel;
	public GameObject UserMark;

	private bool isUser;

	public override void Init()
	{
	}

	public void SetData(Texture picture, string name, string score, bool isUser, string position)
	{
		Picture.mainTexture = picture;
		NameLabel.text = name;
		ScoreLabel.text = score;
		PositionLabel.text = position;
		this.isUser = isUser;
	}

	// The grid switches the row on with all its children: the mark is set each time the row shows.
	void OnEnable()
	{
		if (UserMark != null)
			Active(UserMark, isUser);
	}
}
