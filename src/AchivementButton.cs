/*
 * Shows one achievement as a tile in a draggable grid. SetAchievement picks the background and
 * icon sprites, a click opens the achievement's info panel, and press and drag state go to the
 * enclosing grid through GridSlidable's static members.
 */
using UnityEngine;

public class AchivementButton : ContainerElementBase {

	public UISlicedSprite bg;
	public UISprite icon;
	/// <summary>
	/// Channels are written as 0–255 values divided by 255 because Unity's Color takes 0–1 floats.
	/// </summary>
	public static Color DoneColor = new Color(178.0f/255.0f, 221.0f/255.0f, 126.0f/255.0f);

	private Achievement achievement;
	private UIDragObject drag;

	public override void Init ()
	{
	}

	public void SetAchievement(Achievement achievement, bool done = false)
	{
		this.achievement = achievement;
		bg.spriteName = done ? "achievementGreenBack" : "achievementBlueBack";
		// The icon sprite is chosen by the achievement's Description string, so each Description
		// must match a sprite name in the atlas.
		icon.spriteName = achievement.Description; 
		if (done)
		{
			icon.color = DoneColor;
		}
	}

	protected override void OnClick()
	{
		GuiManager.ShowAchievementInfo(achievement);
	}

	private void OnEnable()
	{
		FindDragTarget();
	}

	private void Start()
	{
		FindDragTarget();
	}

	/// <summary>
	/// Runs from both OnEnable and Start. The component lookup happens once, but the target and
	/// enabled flag are set again each time, so a change to GridSlidable.DragEnabled takes effect
	/// on the next enable.
	/// </summary>
	private void FindDragTarget()
	{
		if (drag == null)
		{
			drag = GetComponent<UIDragObject>();
		}

		if (drag != null)
		{
			// Dragging the tile moves its parent, so the whole grid scrolls rather than the single
			// tile.
			drag.target = this.transform.parent;
			drag.enabled = GridSlidable.DragEnabled; 
		}
	}

	protected override void OnPress(bool pressed)
	{
		base.OnPress(pressed);
		GridSlidable.isPressed = pressed;
	}
}
