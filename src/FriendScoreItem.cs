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

	public override void Init()
	{
	}

	public void SetData(Texture picture, string name, string score, bool isUser, string position)
	{
		Picture.mainTexture = picture;
		NameLabel.text = name;
		ScoreLabel.text = score;
		PositionLabel.text = position;
		if (UserMark != null)
			Active(UserMark, isUser);
	}
}
